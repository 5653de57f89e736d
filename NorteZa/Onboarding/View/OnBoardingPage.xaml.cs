/*
 * Shows a three-page onboarding carousel with a row of dots that marks the current page. The
 * constructor builds the page views, gives them to the carousel, adds one dot per view to the grid
 * and then sets margins by screen height and platform. When the carousel position changes, the
 * selected dot turns green and all the others turn gray, using the colors set in the constructor.
 */
using NorteZa.PartialViews.Templates.OnboardingTemplate;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.Onboarding.View
{
    public partial class OnBoardingPage : ContentPage
    {
        /// <summary>
        /// This array feeds the carousel and also sets the dot count, so adding a view here adds a
        /// dot.
        /// </summary>
        Xamarin.Forms.View[] _views;

        public Controls.DotButtonsLayout dotLayout;
        Color green, gray;

        public OnBoardingPage()
        {
            InitializeComponent();

            green = Color.FromHex("#60ba46");
            gray = Color.FromHex("#d1d1d1");

            _views = new Xamarin.Forms.View[]
            {
                new OnboardingTemplateView1(),
                new OnboardingTemplateView2(),
                new OnboardingTemplateView3()
            };

            Carousel.ItemsSource = _views;

            // One dot per view, and both colors come from the same fields that the position
            // handler uses.
            dotLayout = new Controls.DotButtonsLayout(_views.Length, green, gray, 10);
            dotLayout.Margin = new Thickness(0, 10, 0, 0);
            dotLayout.VerticalOptions = LayoutOptions.End;
            MyGrid.Children.Add(dotLayout, 0, 0);

            SetDeviceWiseProperties();
        }

        void SetDeviceWiseProperties()
        {
            // There are three height tiers: above 1300 and at or below 700 only iOS is changed,
            // while 701 to 1300 applies on every platform; for example, height 800 gets margin
            // (0,10,10,20) and row spacing 30.
            if (App.DeviceHeight > 1300)
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    Carousel.Margin = new Thickness(0, 220, 0, 20);
                    ButtonNext.Margin = new Thickness(0, 70, 0, 0);
                    ButtonCancel.Margin = new Thickness(0, 25, 0, 20);
                }
            }
            else if (App.DeviceHeight > 700)
            {
                Carousel.Margin = new Thickness(0, 10, 10, 20);
                MyGrid.RowSpacing = 30;
            }
            else
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    Carousel.Margin = new Thickness(0, 30, 0, 20);
                    ButtonNext.Margin = new Thickness(0, 10, 0, 0);
                }
            }


        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void Carousel_PositionSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {

            // ItemsSource is assigned before dotLayout is created, so a position event may arrive
            // while this is still null.
            if (dotLayout == null)
                return;

            int page = e.NewValue;

            // For example, NewValue 2 turns dot 2 green and dots 0 and 1 gray; an out-of-range
            // value turns every dot gray.
            for (int originType = 0; originType < dotLayout.dots.Length; originType++)
            {
                if (page == originType)
                {
                    dotLayout.dots[originType].BackgroundColor = green;

                }
                else
                {
                    dotLayout.dots[originType].BackgroundColor = gray;
                }

            }
        }
    }
}
