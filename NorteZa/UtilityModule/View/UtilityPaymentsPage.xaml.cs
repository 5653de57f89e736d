/*
 * Code-behind for a XAML content page compiled at build time, whose constructor builds the page
 * from its markup.
 */
using System;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UtilityModule.View {
[XamlCompilation (XamlCompilationOptions.Compile)]
public partial class UtilityPaymentsPage : ContentPage {

	public UtilityPaymentsPage() {
		InitializeComponent();
	}

	/// <summary>
	/// Virtual, so a derived page can override it with its own appearing behaviour.
	/// </summary>
	protected virtual void CurrentPageOnAppearing(object sender, EventArgs eventArgs) {}

	void SearchBar_Focused(object sender, FocusEventArgs e) {}

}
}
