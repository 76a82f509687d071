using System;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    /// <summary>
    /// Names the editor type (full name) that EditorService makes for the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    internal class EditorAttribute : Attribute
    {
        public EditorAttribute(string typeName)
        {
            TypeName = typeName;
        }

        public string TypeName { get; private set; }
    }
}
