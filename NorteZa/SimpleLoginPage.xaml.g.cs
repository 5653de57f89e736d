namespace NorteZa {
    
    
    public partial class SimpleLoginPage : global::Xamarin.Forms.ContentPage {
        
        public SimpleLoginPage() {
            this.InitializeComponent();
        }
        
        private async void OnCloseButtonClicked(object sender, System.EventArgs args)
        {
            await Navigation.PopModalAsync();
        }
    }
}
