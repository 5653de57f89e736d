// Stand-in for UXDivers.Grial: EmailValidatorBehavior, which checks an Entry's text and exposes IsValid.
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>IsValid is true for an empty entry (nothing typed yet) or text shaped like name@domain.tld.</summary>
    public class EmailValidatorBehavior : Behavior<Entry>
    {
        static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        static readonly BindablePropertyKey IsValidPropertyKey =
            BindableProperty.CreateReadOnly(nameof(IsValid), typeof(bool), typeof(EmailValidatorBehavior), true);

        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            private set => SetValue(IsValidPropertyKey, value);
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var text = e.NewTextValue;
            IsValid = string.IsNullOrEmpty(text) || EmailPattern.IsMatch(text.Trim());
        }
    }
}
