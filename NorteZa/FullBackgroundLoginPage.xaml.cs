/*
 * Content page built from its XAML layout, whose close handler removes the topmost page from the
 * modal navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace NorteZa
{
	public partial class FullBackgroundLoginPage : ContentPage
	{
		public FullBackgroundLoginPage ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Event handlers must return void, so the pop is awaited here but the caller cannot
		/// observe its completion or errors.
		/// </summary>
		async void OnCloseButtonClicked (object sender, EventArgs args)
		{
			await Navigation.PopModalAsync ();
		}
	}
}
