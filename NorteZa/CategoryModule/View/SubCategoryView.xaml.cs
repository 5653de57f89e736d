/*
 * Page whose constructor loads compiled XAML, reporting load failures to App Center.
 */
using System;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.CategoryModule.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubCategoryView : ContentPage
	{
        public SubCategoryView()
		{
			try
			{
				InitializeComponent();
			}
			catch (Exception e) { 
				// Reported then swallowed, so construction still succeeds with the markup possibly
				// unloaded.
				Crashes.TrackError(e);
			}
		}
	}
}
