using System;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    /// <summary>
    /// Carries the exception a property setter threw.
    /// </summary>
    internal class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            EventException = exception;
        }

        public Exception EventException { get; private set; }
    }
}
