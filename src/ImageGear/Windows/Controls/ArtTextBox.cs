/*
 * A TextBox that, when constructed with false, removes its context menu and blocks Copy, Paste and
 * Cut once loaded. It does this by binding each command to handlers that report it as unavailable
 * and swallow any execution.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ImageGear.Windows.Controls
{
    class ArtTextBox : TextBox
    {
        bool isReadOnly;

        public ArtTextBox(bool isReadOnly)
        {
            this.isReadOnly = isReadOnly;
            this.Loaded += new RoutedEventHandler(ArtTextBox_Loaded);
        }

        protected void ArtTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (isReadOnly == false)
            {
                ContextMenu = null;

                CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CommandBinding_Executed, CommandBinding_CanNotExecute));
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, CommandBinding_Executed, CommandBinding_CanNotExecute));
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CommandBinding_Executed, CommandBinding_CanNotExecute));
            }
        }

        protected void CommandBinding_CanNotExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Setting CanExecute to false and marking the query handled keeps it from routing
            // further up the element tree.
            e.CanExecute = false;
            e.Handled = true;
        }

        protected void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Execution is swallowed as well, so a direct invocation of the command does nothing.
            e.Handled = true;
        }
    }
}
