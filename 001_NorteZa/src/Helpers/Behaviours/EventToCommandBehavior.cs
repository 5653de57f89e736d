using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.Helpers.Behaviours
{
    /// <summary>
    /// Runs Command when the attached view raises the event named EventName (e.g. an SfComboBox's
    /// SelectionChanged); the command receives the event's arguments. The behaviour takes the
    /// view's binding context, so Command can bind to the page's view model.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        private View associatedObject;
        private Delegate eventHandler;
        private EventInfo eventInfo;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;

            eventInfo = string.IsNullOrEmpty(EventName) ? null : bindable.GetType().GetRuntimeEvent(EventName);
            if (eventInfo != null)
            {
                MethodInfo method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
                eventHandler = method.CreateDelegate(eventInfo.EventHandlerType, this);
                eventInfo.AddEventHandler(bindable, eventHandler);
            }
        }

        protected override void OnDetachingFrom(View bindable)
        {
            if (eventInfo != null && eventHandler != null)
            {
                eventInfo.RemoveEventHandler(bindable, eventHandler);
            }
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = associatedObject?.BindingContext;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            if (Command != null && Command.CanExecute(eventArgs))
            {
                Command.Execute(eventArgs);
            }
        }
    }
}
