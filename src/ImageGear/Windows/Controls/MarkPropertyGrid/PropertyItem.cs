/*
 * Wraps one reflected property of an owner object for the grid editors. It caches a value, writes
 * new values to the owner through reflection, and reports each outcome either as a PropertyChanged
 * for "Value" or as a ValueError carrying the setter's exception. Editors subscribe to both events
 * and read CanWrite, the range and the display attributes from here. The cache is not re-read from
 * the owner, so it changes only through this class's setter.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    /// <summary>
    /// One reflected property of the object shown in the grid. Setting Value writes through to
    /// the owner.
    /// </summary>
    internal class PropertyItem : INotifyPropertyChanged
    {
        private object _owner;
        private object _value;
        private PropertyInfo _info;
        private bool _isReadOnly;

        public PropertyItem(object owner, object value, PropertyInfo info, bool isReadOnly)
        {
            _owner = owner;
            _value = value;
            _info = info;
            _isReadOnly = isReadOnly;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<ExceptionEventArgs> ValueError;

        public PropertyInfo PropertyInfo
        {
            get { return _info; }
        }

        public string Name
        {
            get { return _info.Name; }
        }

        public string DisplayName
        {
            get
            {
                var attribute = GetAttribute<DisplayNameAttribute>(_info);
                return attribute != null ? attribute.DisplayName : _info.Name;
            }
        }

        public string Category
        {
            get
            {
                var attribute = GetAttribute<CategoryAttribute>(_info);
                return attribute != null ? attribute.Category : "NoCategory";
            }
        }

        public object Value
        {
            get { return _value; }
            set
            {
                try
                {
                    // An exception thrown inside the setter arrives wrapped in
                    // TargetInvocationException and is unwrapped below, so editors show the
                    // setter's own message.
                    _info.SetValue(_owner, value, null);
                }
                catch (Exception ex)
                {
                    // The old value stays; listeners learn of the failure instead.
                    var error = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                    if (ValueError != null)
                        ValueError(this, new ExceptionEventArgs(error));
                    // A failure raises no PropertyChanged; with no ValueError subscriber it goes
                    // unreported.
                    return;
                }

                // The cache changes only after the owner accepted the value, and before the event,
                // so handlers reading Value get the new one.
                _value = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(StringResources.P_PROPERTY_VALUE));
            }
        }

        public bool CanWrite
        {
            // GetSetMethod() finds only a public setter, so a property with a private setter
            // counts as read-only.
            get { return !_isReadOnly && _info.GetSetMethod() != null; }
        }

        public double MinValue
        {
            get
            {
                var attribute = GetAttribute<MinMaxValueAttribute>(_info);
                return attribute != null ? attribute.MinValue : 0;
            }
        }

        public double MaxValue
        {
            get
            {
                var attribute = GetAttribute<MinMaxValueAttribute>(_info);
                return attribute != null ? attribute.MaxValue : 0;
            }
        }

        public static T GetAttribute<T>(PropertyInfo info) where T : Attribute
        {
            // Returns null when no such attribute is found; inherit true also counts attributes on
            // an overridden base property.
            return (T)Attribute.GetCustomAttribute(info, typeof(T), true);
        }
    }
}
