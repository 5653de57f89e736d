/*
 * Builds the campaign page and gives four bindable layouts their own item templates, so each list
 * renders its items differently.
 */
using NorteZa.HomeModule.CampaignPage.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorteZa.HomeModule.CampaignPage.Model;

namespace NorteZa.HomeModule.CampaignPage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampaignPage : ContentPage
    {   
        public CampaignPage()
        {
            // Must run first, because it creates the named layouts that the following calls pass
            // in.
            InitializeComponent();
            BindableLayout.SetItemTemplate(CategoryStack, CreateCategoryTemplate());
            BindableLayout.SetItemTemplate(BrandStack, CreateBrandItemTemplate());
            // The lambda runs per created item, building a fresh template object that receives
            // this page.
            BindableLayout.SetItemTemplate(FeaturedStack, new DataTemplate(() => new FeaturedItemTemplate(this).LoadDataTemplate()));
            BindableLayout.SetItemTemplate(BestSellersStack, new DataTemplate(() => new CampaignItemTemplate(this).LoadDataTemplate()));
        }
    }
}
