// Missing app class (NorteZa.Helpers.Behaviours.EventToCommandBehavior), written from its XAML
// users (StorePickupPage, DateTimeSelectionPage, ContactlessDeliveryOptionPage, PriceFilterPage,
// AvailabilityCheckerAddNewStoreView): runs Command when the attached view raises EventName.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.Helpers.Behaviours
{
    /// <summary>
    /// Attaches to one view and looks up the event named by EventName on the view's runtime type
    /// through reflection. It then hooks a delegate to OnEvent, which runs Command.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior), null);

        /// <summary>
        /// Kept only so that binding-context changes on the view can be copied over. It is cleared
        /// on detach.
        /// </summary>
        private View associatedObject;
        private Delegate handler;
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

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            associatedObject = bindable;
            // The behaviour shares the view's binding context, so its Command binding resolves
            // against the page's view model.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            // EventName is read only here, so it must be set before the behaviour is added to the
            // view. A blank or unknown name leaves the behaviour inert with no error.
            eventInfo = string.IsNullOrEmpty(EventName) ? null : bindable.GetType().GetRuntimeEvent(EventName);
            if (eventInfo == null)
            {
                return;
            }
            // OnEvent takes (object, object), so it can be bound to handler types whose parameters
            // are reference types, such as EventHandler<TextChangedEventArgs>. CreateDelegate
            // throws for a signature it cannot fit.
            MethodInfo method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            handler = method.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // Removes the same delegate instance that was added, so the view stops holding this
            // behaviour.
            if (eventInfo != null && handler != null)
            {
                eventInfo.RemoveEventHandler(bindable, handler);
            }
            bindable.BindingContextChanged -= OnBindingContextChanged;
            associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            // Keeps Command bound to the same view model when the view's context is replaced.
            BindingContext = associatedObject?.BindingContext;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            // An explicit CommandParameter wins; otherwise the event's own args go to the command,
            // e.g. TextChangedEventArgs for TextChanged. When CanExecute is false, the event is
            // dropped.
            object parameter = CommandParameter ?? eventArgs;
            if (Command != null && Command.CanExecute(parameter))
            {
                Command.Execute(parameter);
            }
        }
    }
}
