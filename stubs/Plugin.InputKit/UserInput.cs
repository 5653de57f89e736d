// Stand-in for Plugin.InputKit: helpers the controls use to apply a tap, in the
// Plugin.InputKit.Shared.Helpers namespace the app names.
using System.Windows.Input;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Helpers
{
    public static class UserInput
    {
        /// <summary>
        /// Sets a value as user input does: a two-way binding receives it and a one-way binding
        /// stays in place.
        /// </summary>
        public static void Set(Element element, BindableProperty property, object value)
        {
            ((IElementController)element).SetValueFromRenderer(property, value);
        }

        /// <summary>
        /// Runs command with parameter when there is one and it can run.
        /// </summary>
        public static void Run(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
