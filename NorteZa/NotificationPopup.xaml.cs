/*
 * Shows a bindable message and dismisses itself after a delay. Once the appearing animation ends,
 * it waits TimeValue milliseconds and removes itself from the popup stack if it is still there,
 * while OnClose lets the user close it sooner.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>
    /// PopupPage showing a message that can be customized inside a grid.
    /// It is auto dismissed after TimeValue milliseconds (default: 200 ms).
    /// </summary>
    public partial class NotificationPopup 
    {
        #region BindableProperties

        public static readonly BindableProperty MessageProperty =
            BindableProperty.Create(nameof(Message), typeof(string), typeof(NotificationPopup), string.Empty, BindingMode.OneWay);

        public string Message
        {
            set => SetValue(MessageProperty, value);
            get => (string)GetValue(MessageProperty);
        }

        /// <summary>
        /// Delay in milliseconds before auto-dismissal, passed to Task.Delay: -1 waits
        /// indefinitely, and other negative values make Task.Delay throw.
        /// </summary>
        public int TimeValue { get; set; }

        #endregion

        #region Constructors

        public NotificationPopup(int myParam =200)
        {
            TimeValue = myParam;
            InitializeComponent();
        }
        #endregion

        #region Events

        /// <summary>
        /// Closes the popup
        /// </summary>
        void OnClose(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAsync();
        }
        #endregion
        protected override async Task OnAppearingAnimationEndAsync()
        {
            base.OnAppearing();
            await Task.Delay(TimeValue);
            // The check skips removal when the popup has already been closed during the delay, for
            // example through OnClose.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
