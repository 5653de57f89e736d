using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.Feedback.View
{
    /// <summary>
    /// FeedbackView view Interaction Logic
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FeedbackView : ContentPage
	{
        /// <summary>
        /// FeedbackView view instance.
        /// </summary>
        public FeedbackView ()
		{
			// Loads the XAML tree; bindings and x:Reference lookups need this before any control
			// is touched.
			InitializeComponent ();

			// Hides the navigation back button, so leaving this page must come from app code.
			NavigationPage.SetBackButtonEnabled(this, false);
		}
	}
}
