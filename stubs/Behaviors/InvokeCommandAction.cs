// Stand-in for Behaviors.InvokeCommandAction: runs its command with the event args as parameter.
using System.Windows.Input;
using Xamarin.Forms;

namespace Behaviors
{
    public class InvokeCommandAction : BindableObject
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create("Command", typeof(ICommand), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public bool Execute(object sender, object parameter)
        {
            if (Command == null || !Command.CanExecute(parameter))
                return false;
            Command.Execute(parameter);
            return true;
        }
    }
}
