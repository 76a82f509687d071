namespace ImageGear.Windows.Controls
{
    using System;

    using ImageGear.ART;

    #region ImGearMarkCreatingEventArgs

    /// <summary>Represents the arguments of the event raised when the <see cref="ImGearARTMark">
    /// ART mark</see> is being created.</summary>
    public class ImGearMarkCreatingEventArgs : EventArgs
    {
        /// <summary>
        /// Mark is a settable property, so a handler can swap in a different mark object before
        /// creation goes on.
        /// </summary>
        private ImGearARTMark mark;
        /// <summary>
        /// This defaults to false, so creation goes ahead unless a handler sets Cancel to true.
        /// </summary>
        private bool cancel;

        //----------------------------------------------------------------------------------------------------
        /// <overload>Constructs an instance of this class and initializes it with default values.</overload>
        /// <summary>Constructs an instance that describes the mark being created.</summary>
        /// <param name="mark">The <see cref="ImGearARTMark"/> being created.</param>
        //----------------------------------------------------------------------------------------------------
        public ImGearMarkCreatingEventArgs(ImGearARTMark mark)
        {
            // A null mark is stored as it is; nothing is checked here.
            this.mark = mark;
        }

        /// <summary>Gets or sets the <see cref="ImGearARTMark">ART mark</see> being created.</summary>
        public ImGearARTMark Mark
        {
            get { return mark; }

            set { mark = value; }
        }

        /// <summary>Gets or sets a flag that determines whether to cancel the mark creation process.</summary>
        public bool Cancel
        {
            get { return cancel; }

            set { cancel = value; }
        }
    }

    #endregion
}
