/*
 * A Xamarin.Forms page that only builds its XAML layout; its appearing and search-bar focus
 * handlers have empty bodies.
 */
using System;
using Xamarin.Forms;

namespace NorteZa.UtilityModule.View
{
    public partial class MyTemplatesEmptyPage : ContentPage
    {
        public MyTemplatesEmptyPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Being virtual, this handler can be overridden by a derived page.
        /// </summary>
        protected virtual void CurrentPageOnAppearing(object sender, EventArgs eventArgs)
        {

        }

        private void SearchBar_Focused(object sender, FocusEventArgs e)
        {
        }
    }
}
