/*
 * Keeps one shared, XAML-compiled menu view that is built on first access, while its public
 * constructor loads the XAML for every instance.
 */
using System;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Converters.TypeConverters;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms.Xaml;

namespace NorteZa.Menu.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterMenuSliderView
    {

        /// <summary>
        /// Only one thread runs this factory, and any callers arriving at the same time wait and
        /// get that same view.
        /// </summary>
        private static readonly Lazy<MasterMenuSliderView> masterViewLazy = new Lazy<MasterMenuSliderView>(() =>
        {
            return new MasterMenuSliderView();
        }, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);


        public static MasterMenuSliderView Instance => masterViewLazy.Value;

        public MasterMenuSliderView()
        {
            InitializeComponent();
        }
    }
}
