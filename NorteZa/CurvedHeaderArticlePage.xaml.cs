/*
 * Loads the page's XAML layout, then binds it to an article view model built from the page's own
 * XAML file name.
 */
using System;
using UXDivers.Grial;
using Xamarin.Forms;

namespace NorteZa
{
    public partial class CurvedHeaderArticlePage : ContentPage
    {
        public CurvedHeaderArticlePage()
        {
            InitializeComponent();
            // For this class the argument is "CurvedHeaderArticlePage.xaml".
            BindingContext = new ComplexArticleDetailViewModel(
                GetType().Name + ".xaml"
            );
        }
        public void OnPrimaryActionButtonClicked(object sender, EventArgs e)
        {

        }
    }
}
