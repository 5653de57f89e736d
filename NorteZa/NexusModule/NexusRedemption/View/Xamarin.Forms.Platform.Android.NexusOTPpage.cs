/*
 * Moves focus through six single-character code boxes, each of the first five passing focus on
 * once it holds one character, and sends the hardware back button to the bound view model.
 */
using NorteZa.NexusModule.NexusRedemption.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.NexusModule.NexusRedemption.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NexusOTPpage : global::Xamarin.Forms.ContentPage
	{
		public NexusOTPpage ()
		{
			InitializeComponent ();
		}

		void OTPfirstDtl_TextChnaged (object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			// Only a length of exactly one moves focus, so clearing a box or pasting several
			// characters keeps focus here.
			if(OTPfirstDtl.Text.Length==1)
				OTPsecondDtl.Focus();

		}

		void OTPSecondDtl_TextChnaged (object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			if(OTPsecondDtl.Text.Length==1)
				OTPThirdDtl.Focus();
		}

		void OTPThreeDtl_TextChnaged (object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			if(OTPThirdDtl.Text.Length==1)
				OTPFourDtl.Focus();
		}

		void OTPFourDtl_TextChnaged (object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			if(OTPFourDtl.Text.Length==1)
				OTPFiveDtl.Focus();
		}

		void OTPFiveDtl_TextChnaged (object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			if(OTPFiveDtl.Text.Length==1)
				OTPSixDtl.Focus();
		}
		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// Queued on the main thread so focus is requested after the page appears.
			Device.BeginInvokeOnMainThread (() => OTPfirstDtl.Focus ());

		}

		protected override void OnDisappearing ()
		{
			base.OnDisappearing ();
			Device.BeginInvokeOnMainThread (() => verifySignInOTP.Unfocus ());
		}

		protected override bool OnBackButtonPressed()
		{
			// The cast throws unless BindingContext is a NexusOTPViewModel.
			var vm = (NexusOTPViewModel)BindingContext;
			Device.BeginInvokeOnMainThread(async () => await vm.BackClicked());
			// True marks the press handled, so the page does not pop by itself.
			return true;
		}
	}
}
