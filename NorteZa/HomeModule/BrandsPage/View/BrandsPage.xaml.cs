/*
 * Xamarin.Forms page that passes each of its Appearing events to the BrandsPageViewModel set as
 * its BindingContext.
 */
using NorteZa.HomeModule.BrandsPage.ViewModel;
using System;
using Xamarin.Forms;

namespace NorteZa.HomeModule.BrandsPage.View
{
    public partial class BrandsPage : ContentPage
    {
        public BrandsPage()
        {
            InitializeComponent();
            Appearing += CurrentPageOnAppearing;
        }

        /// <summary>
        /// BindingContext must already hold a BrandsPageViewModel when the page appears.
        /// </summary>
        protected virtual void CurrentPageOnAppearing(object sender, EventArgs eventArgs)
        {
            (this.BindingContext as BrandsPageViewModel).AppearingCurrentPage(eventArgs);
        }

    }
}
