/*
 * Code-behind for a walkthrough step view; its constructor only builds the layout declared in the
 * paired XAML file.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Xamanimation;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;

namespace NorteZa
{
	// Walkthrough onboarding step with a gradient background
	public partial class WalkthroughGradientStepTemplate : WalkthroughBaseStepItemTemplate
	{
		public WalkthroughGradientStepTemplate ()
		{
			// Creates the XAML-declared elements; code using named elements from the XAML must run
			// after this call.
			InitializeComponent ();
		}
	}
}
