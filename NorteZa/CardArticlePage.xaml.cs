/*
 * Builds the card article page from its XAML and binds a detail view model to it.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa {

  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class CardArticlePage {
    public CardArticlePage() {
      InitializeComponent();
      // GetType gives the runtime type, so this passes "CardArticlePage.xaml" here.
      BindingContext = new ComplexArticleDetailViewModel($"{ GetType().Name }.xaml");
    }
    public void OnPrimaryActionButtonClicked(object sender, EventArgs e) { }

  }
}
