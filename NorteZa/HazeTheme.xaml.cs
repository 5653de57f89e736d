/*
 * A resource dictionary whose entries are defined in its paired XAML markup.
 */
using Xamarin.Forms;

using UXDivers.Grial;

using Rg.Plugins.Popup.Controls;
using FFImageLoading.Forms;
using CarouselView.FormsPlugin.Abstractions;
using UXDivers.Grial;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Lottie.Forms;
using FFImageLoading.Forms;

namespace NorteZa
{
    public partial class HazeTheme : ResourceDictionary
    {
        /// <summary>
        /// InitializeComponent loads those XAML entries; without this call the dictionary stays
        /// empty.
        /// </summary>
        public HazeTheme() => this.InitializeComponent();
    }
}
