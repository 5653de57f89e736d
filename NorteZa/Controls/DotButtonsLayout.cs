// Missing app control (NorteZa.Controls.DotButtonsLayout), written from OnBoardingPage: a row of
// round dots, one a carousel slide; the first dot starts selected.
using Xamarin.Forms;

namespace NorteZa.Controls
{
    public class DotButtonsLayout : StackLayout
    {
        public BoxView[] dots;

        public DotButtonsLayout(int dotCount, Color selectedColor, Color dotColor, double dotSize)
        {
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.Center;
            dots = new BoxView[dotCount];
            for (int i = 0; i < dotCount; i++)
            {
                dots[i] = new BoxView
                {
                    WidthRequest = dotSize,
                    HeightRequest = dotSize,
                    CornerRadius = dotSize / 2,
                    BackgroundColor = i == 0 ? selectedColor : dotColor
                };
                Children.Add(dots[i]);
            }
        }
    }
}
