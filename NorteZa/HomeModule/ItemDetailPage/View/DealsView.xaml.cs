/*
 * Shows a deals badge whose image and amount follow two bindable properties. Setting DealType
 * swaps the ImageName resource between two image files, DealsAmount reaches lblAmount through a
 * binding, and each measure pass rescales three font-size resources from the offered height.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.ItemDetailPage.View
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DealsView : global::Xamarin.Forms.ContentView
    {
        /// <summary>
        /// Both properties bind two-way by default; DealType starts as Nexus and DealsAmount as 0.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty DealTypeProperty = Xamarin.Forms.BindableProperty.Create("DealType", typeof(DealsType), typeof(DealsView), DealsType.Nexus, Xamarin.Forms.BindingMode.TwoWay, null, null, null, null, null);
        public static readonly Xamarin.Forms.BindableProperty DealsAmountProperty = Xamarin.Forms.BindableProperty.Create("DealsAmount", typeof(int), typeof(DealsView), 0, Xamarin.Forms.BindingMode.TwoWay, null, null, null, null, null);

        public enum DealsType
        {
            Rentenor,
            Nexus
        }
        public DealsType DealType
        {
            get => (DealsType)GetValue(DealTypeProperty);
            set => SetValue(DealTypeProperty, value);
        }

        public int DealsAmount
        {
            get => (int)GetValue(DealsAmountProperty);
            set => SetValue(DealsAmountProperty, value);
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The image resource is reassigned only when a property named DealType is reported;
            // any value other than Rentenor picks the Nexus image.
            if (propertyName.Equals("DealType"))
            {
                if (DealType == DealsType.Rentenor)
                    Resources["ImageName"] = "rentenor_deals_png.png";
                else
                    Resources["ImageName"] = "nexus_deals_wording.png";
            }

            base.OnPropertyChanged(propertyName);
        }

        public DealsView()
        {
            InitializeComponent();
            // The binding's source is this view itself, so the label follows DealsAmount without
            // needing a BindingContext.
            lblAmount.SetBinding(Label.TextProperty, new Binding(nameof(DealsAmount), source: this));
        }


        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            // The font sizes are recomputed on every measure pass, before the base measuring runs.
            AdjustSizes(heightConstraint);
            return base.OnMeasure(widthConstraint, heightConstraint);
        }

        private void AdjustSizes(double height)
        {
            // At a height of 40, the amount font is 20 and the percentage and off fonts are 8
            // each.
            Resources["AmountFontSize"] = height * 0.5;
            Resources["PercentageFontSize"] = height * 0.2;
            Resources["OffFontSize"] = height * 0.2;
        }
    }
}
