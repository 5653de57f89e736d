/*
 * Builds this page's layout in code, binding header, entry fields, checkbox and buttons to
 * BindingContext properties.
 */
using NorteZa.Menu.View;
using NorteZa.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UtilityModule.View
{
    public partial class UtilityAddToPaymentPage : ContentPage
    {
        /// <summary>
        /// Set to this page so the back button's binding reads its BindingContext.
        /// </summary>
        private UtilityAddToPaymentPage currentPage;

        private void InitializeComponent()
        {
            var container = new Grid();
            var headerContainer = new StackLayout();
            var innerContainer = new StackLayout();
            var innerGrid = new Grid();
            var hamburgerMenu = new HamburgerView();
            var imgRentenorLogo = new Image();
            var abslImg = new AbsoluteLayout();
            var imgReciept = new Image();
            var lblPaymentCount = new Button();
            var stackListContainer = new StackLayout();
            var imgBackArrow = new ImageButton();
            var lblRetailPaymentUtility = new Label();
            var containerBackground = new StackLayout();
            var slogans = new ScrollView();
            var sloganContainPaddingGrid = new StackLayout();
            var roundSLogancontainGrid = new Grid();
            var paymentAmountContainer = new StackLayout();
            var paymentAmountCotainerInsideStack = new Label();
            var imgPaymentAmountHolder = new Image();
            var lblSloganImage = new Label();
            var gridInside = new Grid();
            var accNumberTitleLbl = new Label();
            var accNumberEntry = new Entry();
            var accountNumberErrorLbl = new RoundedLabel();
            var secondFourFields = new Grid();
            var amountNumberTitleLbl = new Label();
            var accountAmountEntry = new Entry();
            var amountErrorLbl = new RoundedLabel();
            var agreementStack = new Plugin.InputKit.Shared.Controls.CheckBox();
            var messageForPersonalTxtLbl = new Label();
            var btnAddToPayment = new Button();
            var btnClearAll = new Button();

            currentPage = this;
            SetBinding(BackgroundColorProperty, new Binding("PageBackgroundColor"));
            NavigationPage.SetHasNavigationBar(this, false);

            container.BackgroundColor = Color.FromRgb(242, 242, 242);
            container.RowSpacing = 0;
            container.VerticalOptions = LayoutOptions.FillAndExpand;

            container.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            container.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            container.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });

            Grid.SetRow(headerContainer, 0);
            headerContainer.HorizontalOptions = LayoutOptions.FillAndExpand;

            innerContainer.BackgroundColor = Color.FromRgb(96, 186, 70);
            innerContainer.HorizontalOptions = LayoutOptions.FillAndExpand;
            innerContainer.Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 0, 0) : new Thickness(0, 0, 0, 0);

            innerGrid.Margin = new Thickness(16, 14, 16, 16);

            innerGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(25) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            Grid.SetRow(hamburgerMenu, 0);
            Grid.SetColumn(hamburgerMenu, 0);
            if (Device.RuntimePlatform == Device.Android)
                hamburgerMenu.Padding = new Thickness(0, 10, 0, 0);
            else if (Device.RuntimePlatform == Device.iOS)
                hamburgerMenu.Padding = new Thickness(0, 16, 0, 0);
            hamburgerMenu.Margin = new Thickness(0, 0, 0, 0);
            innerGrid.Children.Add(hamburgerMenu);

            Grid.SetRow(imgRentenorLogo, 0);
            Grid.SetColumn(imgRentenorLogo, 1);
            imgRentenorLogo.Margin = new Thickness(0, 10, 0, 20);
            imgRentenorLogo.Aspect = Aspect.AspectFit;
            imgRentenorLogo.HorizontalOptions = LayoutOptions.Start;
            imgRentenorLogo.Source = ImageSource.FromFile("Homepage_RentenorLogo_top.png");
            var logoTap = new TapGestureRecognizer();
            logoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("HomeCommandClicked"));
            imgRentenorLogo.GestureRecognizers.Add(logoTap);
            innerGrid.Children.Add(imgRentenorLogo);

            Grid.SetRow(abslImg, 0);
            Grid.SetColumn(abslImg, 2);
            var paymentsTap = new TapGestureRecognizer();
            paymentsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("MyPaymentsTappedCommand"));
            abslImg.GestureRecognizers.Add(paymentsTap);

            imgReciept.Margin = new Thickness(0, 10, 10, 20);
            AbsoluteLayout.SetLayoutBounds(imgReciept, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(imgReciept, AbsoluteLayoutFlags.All);
            imgReciept.Aspect = Aspect.AspectFit;
            imgReciept.HorizontalOptions = LayoutOptions.End;
            imgReciept.Source = ImageSource.FromFile("ic_recipt.png");

            AbsoluteLayout.SetLayoutBounds(lblPaymentCount, new Rectangle(0.95, 0.1, 18, 18));
            AbsoluteLayout.SetLayoutFlags(lblPaymentCount, AbsoluteLayoutFlags.PositionProportional);
            lblPaymentCount.BackgroundColor = Color.Red;
            lblPaymentCount.BorderColor = Color.Transparent;
            lblPaymentCount.BorderWidth = 0;
            if (Device.RuntimePlatform == Device.Android)
                lblPaymentCount.CornerRadius = 18;
            else if (Device.RuntimePlatform == Device.iOS)
                lblPaymentCount.CornerRadius = 9;
            lblPaymentCount.InputTransparent = true;
            lblPaymentCount.SetBinding(Button.IsVisibleProperty, new Binding("IsPaymentsCountVisible"));
            lblPaymentCount.SetBinding(Button.TextProperty, new Binding("PaymentsItemCount"));
            lblPaymentCount.TextColor = Color.White;
            abslImg.Children.Add(imgReciept);
            abslImg.Children.Add(lblPaymentCount);

            innerGrid.Children.Add(abslImg);
            innerContainer.Children.Add(innerGrid);
            headerContainer.Children.Add(innerContainer);
            container.Children.Add(headerContainer);

            stackListContainer.Padding = new Thickness(10, 5, 0, 0);
            Grid.SetRow(stackListContainer, 1);
            stackListContainer.HorizontalOptions = LayoutOptions.FillAndExpand;
            stackListContainer.BackgroundColor = Color.White;
            stackListContainer.Orientation = StackOrientation.Horizontal;

            imgBackArrow.Aspect = Aspect.AspectFit;
            imgBackArrow.BackgroundColor = Color.White;
            imgBackArrow.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.NavigateBackCommand", source: currentPage));
            imgBackArrow.HeightRequest = 30;
            imgBackArrow.Source = "back_arrow.png";
            imgBackArrow.WidthRequest = 30;
            stackListContainer.Children.Add(imgBackArrow);

            lblRetailPaymentUtility.FontFamily = Application.Current.Resources["LatoBold"] as string;
            lblRetailPaymentUtility.FontSize = 18;
            lblRetailPaymentUtility.HorizontalOptions = LayoutOptions.FillAndExpand;
            lblRetailPaymentUtility.HorizontalTextAlignment = TextAlignment.Center;
            lblRetailPaymentUtility.InputTransparent = true;
            lblRetailPaymentUtility.SetBinding(Label.TextProperty, new Binding("UtilityCategory.name"));
            lblRetailPaymentUtility.TextColor = Color.FromRgb(51, 74, 94);
            lblRetailPaymentUtility.TranslationX = -30;
            lblRetailPaymentUtility.VerticalTextAlignment = TextAlignment.Center;
            stackListContainer.Children.Add(lblRetailPaymentUtility);

            container.Children.Add(stackListContainer);

            Grid.SetRow(containerBackground, 2);
            containerBackground.BackgroundColor = Color.White;

            slogans.VerticalOptions = LayoutOptions.FillAndExpand;

            sloganContainPaddingGrid.Margin = new Thickness(10, 0, 10, 0);
            sloganContainPaddingGrid.VerticalOptions = LayoutOptions.FillAndExpand;

            roundSLogancontainGrid.Margin = new Thickness(0, 0, 0, 20);
            roundSLogancontainGrid.VerticalOptions = LayoutOptions.FillAndExpand;

            roundSLogancontainGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
            roundSLogancontainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(40) });
            roundSLogancontainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(60) });

            Grid.SetRow(paymentAmountContainer, 0);
            paymentAmountContainer.Margin = new Thickness(10, 10, 10, 10);
            paymentAmountContainer.HorizontalOptions = LayoutOptions.FillAndExpand;

            paymentAmountCotainerInsideStack.FontFamily = Application.Current.Resources["LatoBold"] as string;
            paymentAmountCotainerInsideStack.FontSize = 22;
            paymentAmountCotainerInsideStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            paymentAmountCotainerInsideStack.HorizontalTextAlignment = TextAlignment.Center;
            paymentAmountCotainerInsideStack.InputTransparent = true;
            paymentAmountCotainerInsideStack.SetBinding(Label.TextProperty, new Binding("PaymentMode.name"));
            paymentAmountCotainerInsideStack.TextColor = Color.FromRgb(51, 74, 94);
            paymentAmountCotainerInsideStack.TranslationX = 0;
            paymentAmountCotainerInsideStack.VerticalTextAlignment = TextAlignment.Center;
            paymentAmountContainer.Children.Add(paymentAmountCotainerInsideStack);

            Grid.SetRow(imgPaymentAmountHolder, 0);
            imgPaymentAmountHolder.Margin = new Thickness(5, 5, 5, 5);
            imgPaymentAmountHolder.Aspect = Aspect.AspectFit;
            imgPaymentAmountHolder.HorizontalOptions = LayoutOptions.Center;
            imgPaymentAmountHolder.SetBinding(Image.SourceProperty, new Binding("PaymentMode.imageUrl"));
            imgPaymentAmountHolder.VerticalOptions = LayoutOptions.Center;
            paymentAmountContainer.Children.Add(imgPaymentAmountHolder);

            lblSloganImage.SetBinding(Label.TextProperty, new Binding("PaymentDetails.displayMessage"));
            lblSloganImage.HorizontalTextAlignment = TextAlignment.Start;
            lblSloganImage.VerticalTextAlignment = TextAlignment.Center;
            lblSloganImage.FontFamily = Application.Current.Resources["KhulaRegular"] as string;
            lblSloganImage.FontSize = 16;
            lblSloganImage.TextColor = Color.FromRgb(119, 119, 119);
            lblSloganImage.HorizontalOptions = LayoutOptions.StartAndExpand;
            paymentAmountContainer.Children.Add(lblSloganImage);

            gridInside.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gridInside.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gridInside.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            accNumberTitleLbl.FontFamily = Application.Current.Resources["KhulaRegular"] as string;
            accNumberTitleLbl.FontSize = 12;
            accNumberTitleLbl.HorizontalOptions = LayoutOptions.StartAndExpand;
            accNumberTitleLbl.HorizontalTextAlignment = TextAlignment.Start;
            accNumberTitleLbl.SetBinding(Label.TextProperty, new Binding("PaymentDetails.name"));
            accNumberTitleLbl.TextColor = Color.FromRgb(119, 119, 119);
            gridInside.Children.Add(accNumberTitleLbl);

            Grid.SetRow(accNumberEntry, 1);
            accNumberEntry.FontFamily = Application.Current.Resources["KhulaRegular"] as string;
            accNumberEntry.FontSize = 16;
            accNumberEntry.Margin = new Thickness(0, 5, 0, 0);
            accNumberEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            accNumberEntry.SetDynamicResource(Entry.PlaceholderColorProperty, "OverImageTextColor");
            accNumberEntry.Style = Application.Current.Resources["SingleLineEntryStyleRentenor"] as Style;
            accNumberEntry.SetBinding(Entry.TextProperty, new Binding
            {
                Mode = BindingMode.TwoWay,
                Path = "Model.Value1Label"
            });
            accNumberEntry.TextColor = Color.FromRgb(51, 74, 94);
            gridInside.Children.Add(accNumberEntry);

            Grid.SetRow(accountNumberErrorLbl, 2);
            accountNumberErrorLbl.SetBinding(Label.IsVisibleProperty, new Binding("IsAccountNumberErrorMessageVisible"));
            accountNumberErrorLbl.Style = Application.Current.Resources["ValidationEntryErrorStyle"] as Style;
            accountNumberErrorLbl.SetBinding(RoundedLabel.TextProperty, new Binding("ErrorMessageAccountNumber"));
            gridInside.Children.Add(accountNumberErrorLbl);
            paymentAmountContainer.Children.Add(gridInside);

            secondFourFields.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            secondFourFields.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            secondFourFields.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            amountNumberTitleLbl.FontFamily = Application.Current.Resources["KhulaRegular"] as string;
            amountNumberTitleLbl.FontSize = 12;
            amountNumberTitleLbl.HorizontalOptions = LayoutOptions.StartAndExpand;
            amountNumberTitleLbl.HorizontalTextAlignment = TextAlignment.Start;
            amountNumberTitleLbl.SetBinding(Label.TextProperty, new Binding("Model.Key2Label"));
            amountNumberTitleLbl.TextColor = Color.FromRgb(119, 119, 119);
            secondFourFields.Children.Add(amountNumberTitleLbl);

            Grid.SetRow(accountAmountEntry, 1);
            accountAmountEntry.FontFamily = Application.Current.Resources["KhulaRegular"] as string;
            accountAmountEntry.FontSize = 16;
            accountAmountEntry.Margin = new Thickness(0, 5, 0, 0);
            accountAmountEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            accountAmountEntry.SetDynamicResource(Entry.PlaceholderColorProperty, "OverImageTextColor");
            accountAmountEntry.Style = Application.Current.Resources["SingleLineEntryStyleRentenor"] as Style;
            accountAmountEntry.SetBinding(Entry.TextProperty, new Binding
            {
                Mode = BindingMode.TwoWay,
                Path = "Model.Value2Label"
            });
            accountAmountEntry.Keyboard = Keyboard.Numeric;
            accountAmountEntry.TextColor = Color.FromRgb(51, 74, 94);
            secondFourFields.Children.Add(accountAmountEntry);

            Grid.SetRow(amountErrorLbl, 2);
            amountErrorLbl.SetBinding(Label.IsVisibleProperty, new Binding("IsAmountErrorMessageVisible"));
            amountErrorLbl.Style = Application.Current.Resources["ValidationEntryErrorStyle"] as Style;
            amountErrorLbl.SetBinding(RoundedLabel.TextProperty, new Binding("ErrorMessageAmount"));
            secondFourFields.Children.Add(amountErrorLbl);
            paymentAmountContainer.Children.Add(secondFourFields);

            agreementStack.SetBinding(Plugin.InputKit.Shared.Controls.CheckBox.IsCheckedProperty, new Binding("Model.IsTemplateSelected") { Mode = BindingMode.TwoWay });
            agreementStack.Type = Plugin.InputKit.Shared.Controls.CheckBox.CheckType.Check;
            agreementStack.VerticalOptions = LayoutOptions.Start;

            messageForPersonalTxtLbl.FontFamily = Application.Current.Resources["KhulaRegular"] as string;
            messageForPersonalTxtLbl.FontSize = 14;
            messageForPersonalTxtLbl.SetBinding(Label.TextProperty, new Binding("Model.TermsDescription"));
            messageForPersonalTxtLbl.TextColor = Color.FromRgb(119, 119, 119);
            messageForPersonalTxtLbl.VerticalOptions = LayoutOptions.Center;
            agreementStack.Children.Add(messageForPersonalTxtLbl);
            paymentAmountContainer.Children.Add(agreementStack);

            roundSLogancontainGrid.Children.Add(paymentAmountContainer);

            btnAddToPayment.Text = (string)((IMarkupExtension)new TranslateToTitleCaseExtension
            {
                Text = "UtilityPayments_AddToPayments_AddToPayments"
            }).ProvideValue(null);
            Grid.SetRow(btnAddToPayment, 1);
            btnAddToPayment.HorizontalOptions = LayoutOptions.FillAndExpand;
            btnAddToPayment.VerticalOptions = LayoutOptions.Start;
            btnAddToPayment.SetBinding(Button.CommandProperty, new Binding("AddToPaymentCommand"));
            btnAddToPayment.Margin = new Thickness(10, 0, 10, 0);
            btnAddToPayment.FontFamily = Application.Current.Resources["KhulaRegular"] as string;
            btnAddToPayment.TextColor = Color.White;
            btnAddToPayment.FontSize = 16;
            btnAddToPayment.BackgroundColor = Color.FromRgb(82, 174, 56);
            btnAddToPayment.CornerRadius = 5;
            roundSLogancontainGrid.Children.Add(btnAddToPayment);

            btnClearAll.Text = (string)((IMarkupExtension)new TranslateToTitleCaseExtension
            {
                Text = "UtilityPayments_AddToPayments_ClearAll"
            }).ProvideValue(null);
            Grid.SetRow(btnClearAll, 2);
            btnClearAll.HorizontalOptions = LayoutOptions.FillAndExpand;
            btnClearAll.SetBinding(Button.CommandProperty, new Binding("ClearAllCommand"));
            btnClearAll.VerticalOptions = LayoutOptions.Start;
            btnClearAll.Margin = new Thickness(10, 10, 10, 10);
            btnClearAll.FontFamily = Application.Current.Resources["KhulaRegular"] as string;
            btnClearAll.TextColor = Color.FromRgb(51, 74, 94);
            btnClearAll.FontSize = 16;
            btnClearAll.BackgroundColor = Color.Transparent;
            btnClearAll.CornerRadius = 5;
            roundSLogancontainGrid.Children.Add(btnClearAll);

            sloganContainPaddingGrid.Children.Add(roundSLogancontainGrid);
            slogans.Content = sloganContainPaddingGrid;
            containerBackground.Children.Add(slogans);
            container.Children.Add(containerBackground);
            Content = container;
        }
    }
}
