/*
 * Partial ContentView code-behind whose layout comes from its paired XAML.
 */
using System.Diagnostics.CodeAnalysis;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa {
	public partial class MainMenuItemTemplate : ContentView {
		public MainMenuItemTemplate () 
		{
			// Builds the child views declared in the XAML markup.
			InitializeComponent ();
		}
	}
}
