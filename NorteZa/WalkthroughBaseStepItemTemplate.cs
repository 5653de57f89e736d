/*
 * Carries one walkthrough step's display values as bindable properties, plus three events that the
 * owning WalkthroughBasePage raises through the internal On methods. The page raises
 * ItemInitialized when it first adds the step, and ItemAppearing when ShowStep shows the step or
 * the page appears with it current. It raises ItemDisappearing when ShowStep hides the step to
 * show the next one.
 */
using System;
using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>
    /// One step of a walkthrough: the texts, colours and image the step's XAML shows (read through
    /// x:Reference Root), and the events its EventTriggers replay the storyboards on. The page
    /// that holds the step (WalkthroughBasePage) raises the events.
    /// </summary>
    public class WalkthroughBaseStepItemTemplate : ContentView
    {
        /// <summary>
        /// Strings default to null, so an unset Title binds null into the step's XAML.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(WalkthroughBaseStepItemTemplate), null);

        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(string), typeof(WalkthroughBaseStepItemTemplate), null);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(WalkthroughBaseStepItemTemplate), null);

        public static readonly BindableProperty IconTextProperty =
            BindableProperty.Create(nameof(IconText), typeof(string), typeof(WalkthroughBaseStepItemTemplate), null);

        /// <summary>
        /// Color.Default is the unset value, so controls bound to IconColor keep their platform
        /// default colour until a step sets one.
        /// </summary>
        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(WalkthroughBaseStepItemTemplate), Color.Default);

        public static readonly BindableProperty ButtonTextProperty =
            BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(WalkthroughBaseStepItemTemplate), null);

        public static readonly BindableProperty ButtonBackgroundColorProperty =
            BindableProperty.Create(nameof(ButtonBackgroundColor), typeof(Color), typeof(WalkthroughBaseStepItemTemplate), Color.Default);

        /// <summary>
        /// In XAML, a file name or URI string becomes an ImageSource through Xamarin.Forms' type
        /// converter.
        /// </summary>
        public static readonly BindableProperty StepBackgroundImageProperty =
            BindableProperty.Create(nameof(StepBackgroundImage), typeof(ImageSource), typeof(WalkthroughBaseStepItemTemplate), null);

        /// <summary>Raised once, when the step joins its page.</summary>
        public event EventHandler ItemInitialized;

        /// <summary>Raised when the step becomes the one shown.</summary>
        public event EventHandler ItemAppearing;

        /// <summary>Raised when the page moves away from the step.</summary>
        public event EventHandler ItemDisappearing;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string IconText
        {
            get => (string)GetValue(IconTextProperty);
            set => SetValue(IconTextProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        public Color ButtonBackgroundColor
        {
            get => (Color)GetValue(ButtonBackgroundColorProperty);
            set => SetValue(ButtonBackgroundColorProperty, value);
        }

        public ImageSource StepBackgroundImage
        {
            get => (ImageSource)GetValue(StepBackgroundImageProperty);
            set => SetValue(StepBackgroundImageProperty, value);
        }

        /// <summary>
        /// The page's initialized list is never cleared, so a step that is removed from Steps and
        /// added again does not raise this a second time.
        /// </summary>
        internal void OnItemInitialized()
        {
            ItemInitialized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The first step gets no call when Steps is filled, only when the page appears; returning
        /// to the page raises it again for the current step.
        /// </summary>
        internal void OnItemAppearing()
        {
            ItemAppearing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only ShowStep calls this, so closing from the last step raises nothing for the step on
        /// screen.
        /// </summary>
        internal void OnItemDisappearing()
        {
            ItemDisappearing?.Invoke(this, EventArgs.Empty);
        }
    }
}
