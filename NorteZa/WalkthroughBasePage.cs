using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>
    /// A page that shows its steps (the XAML children) one at a time. All steps sit in one grid so
    /// they share the page's binding context and resources; only the current one is visible.
    /// MoveNext shows the next step, or closes the page after the last one.
    /// </summary>
    [ContentProperty(nameof(Steps))]
    public class WalkthroughBasePage : ContentPage
    {
        readonly Grid stepsHost = new Grid();
        readonly List<WalkthroughBaseStepItemTemplate> initialized = new List<WalkthroughBaseStepItemTemplate>();

        public WalkthroughBasePage()
        {
            var steps = new ObservableCollection<WalkthroughBaseStepItemTemplate>();
            steps.CollectionChanged += OnStepsChanged;
            Steps = steps;
            Content = stepsHost;
        }

        public IList<WalkthroughBaseStepItemTemplate> Steps { get; }

        /// <summary>Index of the step shown, or -1 while there is none.</summary>
        public int CurrentIndex { get; private set; } = -1;

        public WalkthroughBaseStepItemTemplate CurrentStep => CurrentIndex >= 0 && CurrentIndex < Steps.Count ? Steps[CurrentIndex] : null;

        /// <summary>Shows the next step; after the last one the walkthrough closes.</summary>
        public async Task MoveNext()
        {
            if (CurrentIndex >= Steps.Count - 1)
            {
                await Close();
                return;
            }
            ShowStep(CurrentIndex + 1);
        }

        /// <summary>
        /// Leaves the walkthrough: pops it (or the navigation page holding it) when it is the top
        /// modal page, otherwise pops it when it is the top of a navigation stack.
        /// </summary>
        public async Task Close()
        {
            var topModal = Navigation.ModalStack.LastOrDefault();
            if (topModal != null && (topModal == this || topModal == Parent))
            {
                await Navigation.PopModalAsync();
            }
            else if (Navigation.NavigationStack.Count > 1 && Navigation.NavigationStack.Last() == this)
            {
                await Navigation.PopAsync();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CurrentStep?.OnItemAppearing();
        }

        void OnStepsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            stepsHost.Children.Clear();
            foreach (var step in Steps)
            {
                step.IsVisible = false;
                stepsHost.Children.Add(step);
                if (!initialized.Contains(step))
                {
                    initialized.Add(step);
                    step.OnItemInitialized();
                }
            }
            if (Steps.Count == 0)
            {
                CurrentIndex = -1;
                return;
            }
            CurrentIndex = Math.Min(Math.Max(CurrentIndex, 0), Steps.Count - 1);
            Steps[CurrentIndex].IsVisible = true;
        }

        void ShowStep(int index)
        {
            var leaving = CurrentStep;
            if (leaving != null)
            {
                leaving.IsVisible = false;
                leaving.OnItemDisappearing();
            }
            CurrentIndex = index;
            var step = CurrentStep;
            step.IsVisible = true;
            step.OnItemAppearing();
        }
    }
}
