// Stand-in for UXDivers.Grial: the Effects attached properties (values are kept; nothing is drawn).
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// Every value here is only stored: a gradient leaves BackgroundColor as it is and the
    /// safe-area settings leave Padding unchanged, whereas Grial turns these settings into platform
    /// effects on the view.
    /// </summary>
    public static class Effects
    {
        public static readonly BindableProperty BackgroundGradientProperty =
            BindableProperty.CreateAttached("BackgroundGradient", typeof(Gradient), typeof(Effects), null);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(double), typeof(Effects), 0d);

        public static readonly BindableProperty ApplyIOSSafeAreaAsPaddingProperty =
            BindableProperty.CreateAttached("ApplyIOSSafeAreaAsPadding", typeof(IOSSafeArea), typeof(Effects), default(IOSSafeArea));

        public static readonly BindableProperty IgnoreIOSSafeAreaOnScrollViewProperty =
            BindableProperty.CreateAttached("IgnoreIOSSafeAreaOnScrollView", typeof(IOSSafeArea), typeof(Effects), default(IOSSafeArea));

        public static readonly BindableProperty IOSSafeAreaBottomSizeProperty =
            BindableProperty.CreateAttached("IOSSafeAreaBottomSize", typeof(double), typeof(Effects), 0d);

        public static readonly BindableProperty ShadowProperty =
            BindableProperty.CreateAttached("Shadow", typeof(bool), typeof(Effects), false);

        public static readonly BindableProperty ShadowOpacityProperty =
            BindableProperty.CreateAttached("ShadowOpacity", typeof(double), typeof(Effects), 1d);

        public static Gradient GetBackgroundGradient(BindableObject view) => (Gradient)view.GetValue(BackgroundGradientProperty);

        public static void SetBackgroundGradient(BindableObject view, Gradient value) => view.SetValue(BackgroundGradientProperty, value);

        public static double GetCornerRadius(BindableObject view) => (double)view.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject view, double value) => view.SetValue(CornerRadiusProperty, value);

        public static IOSSafeArea GetApplyIOSSafeAreaAsPadding(BindableObject view) => (IOSSafeArea)view.GetValue(ApplyIOSSafeAreaAsPaddingProperty);

        public static void SetApplyIOSSafeAreaAsPadding(BindableObject view, IOSSafeArea value) => view.SetValue(ApplyIOSSafeAreaAsPaddingProperty, value);

        public static IOSSafeArea GetIgnoreIOSSafeAreaOnScrollView(BindableObject view) => (IOSSafeArea)view.GetValue(IgnoreIOSSafeAreaOnScrollViewProperty);

        public static void SetIgnoreIOSSafeAreaOnScrollView(BindableObject view, IOSSafeArea value) => view.SetValue(IgnoreIOSSafeAreaOnScrollViewProperty, value);

        public static double GetIOSSafeAreaBottomSize(BindableObject view) => (double)view.GetValue(IOSSafeAreaBottomSizeProperty);

        public static void SetIOSSafeAreaBottomSize(BindableObject view, double value) => view.SetValue(IOSSafeAreaBottomSizeProperty, value);

        public static bool GetShadow(BindableObject view) => (bool)view.GetValue(ShadowProperty);

        public static void SetShadow(BindableObject view, bool value) => view.SetValue(ShadowProperty, value);

        public static double GetShadowOpacity(BindableObject view) => (double)view.GetValue(ShadowOpacityProperty);

        public static void SetShadowOpacity(BindableObject view, double value) => view.SetValue(ShadowOpacityProperty, value);
    }
}
