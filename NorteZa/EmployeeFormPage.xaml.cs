/*
 * Defines a Xamarin.Forms content page whose controls are declared in XAML.
 */
using Xamarin.Forms;

namespace NorteZa
{
	public partial class EmployeeFormPage : ContentPage
	{
		public EmployeeFormPage()
		{
			// Loads the XAML layout; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
