// Stand-in for Plugin.InputKit: a check box laid out as a StackLayout (its XAML children, such as
// a label, sit beside the box). A tap toggles IsChecked and runs CheckChangedCommand with
// CommandParameter. Nothing is drawn.
using System.Windows.Input;
using Plugin.InputKit.Shared.Helpers;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class CheckBox : StackLayout
    {
        /// <summary>
        /// InputKit's CheckType also has values such as Box, Cross and Star; only Check exists
        /// here.
        /// </summary>
        public enum CheckType
        {
            Check
        }

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay);

        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(CheckType), typeof(CheckBox), CheckType.Check);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(CheckBox), Color.Default);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CheckBox), Color.Default);

        public static readonly BindableProperty BoxBackgroundColorProperty =
            BindableProperty.Create(nameof(BoxBackgroundColor), typeof(Color), typeof(CheckBox), Color.Default);

        public static readonly BindableProperty CheckChangedCommandProperty =
            BindableProperty.Create(nameof(CheckChangedCommand), typeof(ICommand), typeof(CheckBox));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CheckBox));

        public CheckBox()
        {
            Orientation = StackOrientation.Horizontal;
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public CheckType Type
        {
            get => (CheckType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Color BoxBackgroundColor
        {
            get => (Color)GetValue(BoxBackgroundColorProperty);
            set => SetValue(BoxBackgroundColorProperty, value);
        }

        public ICommand CheckChangedCommand
        {
            get => (ICommand)GetValue(CheckChangedCommandProperty);
            set => SetValue(CheckChangedCommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// A tap on a disabled box does nothing. Otherwise it flips IsChecked through
        /// UserInput.Set, so a two-way binding gets the new value, and then runs the command.
        /// Unlike InputKit, this stub has no CheckChanged event.
        /// </summary>
        private void OnTapped()
        {
            if (!IsEnabled)
            {
                return;
            }
            UserInput.Set(this, IsCheckedProperty, !IsChecked);
            UserInput.Run(CheckChangedCommand, CommandParameter);
        }
    }
}
