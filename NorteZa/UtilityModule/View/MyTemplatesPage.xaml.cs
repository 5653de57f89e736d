/*
 * Defines a Xamarin.Forms content page whose layout is declared in XAML, compiled at build time
 * and built in the constructor.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UtilityModule.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTemplatesPage : ContentPage
    {
        public MyTemplatesPage()
        {
            // Builds the XAML-declared controls, so code that uses named elements must run after
            // this call.
            InitializeComponent();
        }

        protected virtual void CurrentPageOnAppearing(object sender,
                                                      EventArgs eventArgs)
        {
        }

        void SearchBar_Focused(object sender, FocusEventArgs e)
        {
        }
    }
}
