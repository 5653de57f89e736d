/*
 * Builds the template-editing page in code: a header, a title bar, a list whose rows use a
 * selector to choose between view and edit templates, and save and cancel buttons bound to the
 * binding context.
 */
namespace NorteZa.UtilityModule.View
{
    using System.Threading.Tasks;
    using NorteZa.Resx;
    using NorteZa.UtilityModule.Model;
    using NorteZa.UtilityModule.ViewModel;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTemplatesEditPage : ContentPage
    {
        /// <summary>
        /// Serves as the back button's binding source, so it reaches CancelCommand on this page's
        /// BindingContext.
        /// </summary>
        private MyTemplatesEditPage currentPage;
        private ListView listView;

        public MyTemplatesEditPage()
        {
            this.InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Task.Delay(10);
        }

        private void InitializeComponent()
        {
            currentPage = this;

            var resources = new ResourceDictionary();

            var viewPersonLoader = new ViewPersonTemplateLoader { root = this };
            var viewPersonTemplate = new DataTemplate(viewPersonLoader.LoadDataTemplate);
            viewPersonLoader.parentValues = new object[] { viewPersonTemplate, resources, this };
            resources.Add("viewPersonTemplate", viewPersonTemplate);

            var editLoader = new EditTemplateLoader { root = this };
            var editTemplate = new DataTemplate(editLoader.LoadDataTemplate);
            editLoader.parentValues = new object[] { editTemplate, resources, this };
            resources.Add("editTemplate", editTemplate);

            var templateSelector = new MyTemplatesEditTemplateSelector
            {
                EditTemplate = editTemplate,
                ViewTemplate = viewPersonTemplate
            };
            resources.Add("myTemplatesTemplateSelector", templateSelector);

            this.SetBinding(BackgroundColorProperty, "PageBackgroundColor");
            NavigationPage.SetHasNavigationBar(this, false);
            this.Resources = resources;

            var rootLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("#FCFCFC"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var mainGrid = new Grid
            {
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

            // Header
            var headerOuter = new StackLayout();
            Grid.SetRow(headerOuter, 0);

            var headerBackground = new StackLayout
            {
                BackgroundColor = Color.FromHex("#60BA46")
            };

            var headerGrid = new Grid
            {
                Margin = new Thickness(16, 14, 16, 16)
            };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var logoImage = new Image
            {
                Margin = new Thickness(0, 10, 0, 20),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = ImageSource.FromFile("Homepage_RentenorLogo_top.png")
            };
            Grid.SetRow(logoImage, 0);
            Grid.SetColumn(logoImage, 0);
            var homeTap = new TapGestureRecognizer();
            homeTap.SetBinding(TapGestureRecognizer.CommandProperty, "HomeCommandClicked");
            logoImage.GestureRecognizers.Add(homeTap);
            headerGrid.Children.Add(logoImage);

            var paymentsLayout = new AbsoluteLayout();
            Grid.SetRow(paymentsLayout, 0);
            Grid.SetColumn(paymentsLayout, 2);
            var paymentsTap = new TapGestureRecognizer();
            paymentsTap.SetBinding(TapGestureRecognizer.CommandProperty, "MyPaymentsCommand");
            paymentsLayout.GestureRecognizers.Add(paymentsTap);

            var receiptImage = new Image
            {
                Margin = new Thickness(0, 10, 10, 20),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("ic_recipt.png")
            };
            AbsoluteLayout.SetLayoutBounds(receiptImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(receiptImage, AbsoluteLayoutFlags.All);
            paymentsLayout.Children.Add(receiptImage);

            var cartCountButton = new Button
            {
                BackgroundColor = Color.Red,
                BorderColor = Color.Transparent,
                BorderWidth = 0,
                CornerRadius = Device.RuntimePlatform == Device.Android ? 18 : 9,
                InputTransparent = true,
                TextColor = Color.White
            };
            AbsoluteLayout.SetLayoutBounds(cartCountButton, new Rectangle(0.95, 0.1, 18, 18));
            AbsoluteLayout.SetLayoutFlags(cartCountButton, AbsoluteLayoutFlags.PositionProportional);
            cartCountButton.SetBinding(IsVisibleProperty, "IsCartCountVisible");
            cartCountButton.SetBinding(Button.TextProperty, "CartCount");
            paymentsLayout.Children.Add(cartCountButton);
            headerGrid.Children.Add(paymentsLayout);

            var headerBottomGrid = new Grid
            {
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(headerBottomGrid, 2);
            Grid.SetColumn(headerBottomGrid, 0);
            Grid.SetColumnSpan(headerBottomGrid, 3);
            headerBottomGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerBottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerBottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerBottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.Children.Add(headerBottomGrid);

            headerBackground.Children.Add(headerGrid);
            headerOuter.Children.Add(headerBackground);
            mainGrid.Children.Add(headerOuter);

            // Title bar
            var titleLayout = new StackLayout
            {
                Margin = new Thickness(10, 0, 10, 0),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(titleLayout, 1);

            var backButton = new ImageButton
            {
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.FromHex("#FCFCFC"),
                HeightRequest = 30,
                Source = ImageSource.FromFile("back_arrow.png"),
                WidthRequest = 30
            };
            backButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.CancelCommand", source: currentPage));
            titleLayout.Children.Add(backButton);

            var titleLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["LatoBold"],
                FontSize = 18,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                InputTransparent = true,
                TextColor = Color.FromHex("#334A5E"),
                TranslationX = -30,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "PageTitle");
            titleLayout.Children.Add(titleLabel);
            mainGrid.Children.Add(titleLayout);

            // Templates list
            listView = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                SelectionMode = ListViewSelectionMode.None,
                Margin = new Thickness(10),
                ItemTemplate = templateSelector,
                HasUnevenRows = true,
                StyleId = "listView"
            };
            listView.SetBinding(ListView.ItemsSourceProperty, "MyTemplates");
            Grid.SetRow(listView, 2);
            mainGrid.Children.Add(listView);

            // Save button
            var saveButton = new Button
            {
                Text = (string)((IMarkupExtension)new TranslateToTitleCaseExtension { Text = "MyTemplatesEdit_SaveButtonText" }).ProvideValue(null),
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                FontFamily = (string)Application.Current.Resources["KhulaRegular"],
                TextColor = Color.White,
                FontSize = 16,
                BackgroundColor = Color.FromHex("#60BA46"),
                CornerRadius = 5
            };
            Grid.SetRow(saveButton, 3);
            saveButton.SetBinding(Button.CommandProperty, "SaveCommand");
            mainGrid.Children.Add(saveButton);

            // Cancel all button
            var cancelAllButton = new Button
            {
                Text = (string)((IMarkupExtension)new TranslateToTitleCaseExtension { Text = "MyTemplatesEdit_CacelAllButtonText" }).ProvideValue(null),
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                FontFamily = (string)Application.Current.Resources["KhulaRegular"],
                TextColor = Color.FromHex("#334A5E"),
                FontSize = 16,
                BackgroundColor = Color.Transparent,
                CornerRadius = 5
            };
            Grid.SetRow(cancelAllButton, 4);
            cancelAllButton.SetBinding(Button.CommandProperty, "CancelCommand");
            mainGrid.Children.Add(cancelAllButton);

            rootLayout.Children.Add(mainGrid);
            this.Content = rootLayout;
        }
    }
}
