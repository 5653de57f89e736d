/*
 * Holds the filter page's state: a price range and a two-level category choice built from the
 * category entries the search page passes in. Initialize copies the incoming range and fills the
 * category picker with one entry per distinct departmentId. Choosing a category through the
 * selection command rebuilds the subcategory picker from the same stored entries. Confirm hands
 * the range and chosen ids to the stored callback and then pops the page. Reset restores the
 * defaults on this page only; nothing reaches the search page until Confirm runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.ItemSearchPage.Model;
using Xamarin.Forms;

namespace NorteZa.HomeModule.ItemSearchPage.ViewModel
{
    /// <summary>
    /// Price range and category filter of the item search. The navigation parameter
    /// (FilterNavigationParameters) brings the current range, the categories of the found items
    /// and the callback that hands the choice back to the search page.
    /// </summary>
    public class PriceFilterPageViewModel : BaseViewModel
    {
        /// <summary>
        /// These defaults are the starting field values and what ExecuteDefault restores;
        /// Initialize replaces them whenever a FilterNavigationParameters arrives.
        /// </summary>
        private const double DefaultMinValue = 0;
        private const double DefaultMaxValue = 5000;
        /// <summary>
        /// Set only in Initialize, and null when the navigation data was another type; the commands
        /// reach it through null-conditionals, so without it the subcategory list stays empty and
        /// Confirm pops the page without a callback.
        /// </summary>
        private FilterNavigationParameters navigationParameters;
        private double _minValue = DefaultMinValue;
        private double _maxValue = DefaultMaxValue;
        private bool _isShowSuCategory;
        private bool _isShowSubCategory;
        /// <summary>
        /// Both lists start empty rather than null, so the Count check in Initialize has a list to
        /// read even when no categories arrive.
        /// </summary>
        private ObservableCollection<CategoriFilterObj> _departmentList = new ObservableCollection<CategoriFilterObj>();
        private ObservableCollection<CategoriFilterObj> _subDepatmentList = new ObservableCollection<CategoriFilterObj>();
        private CategoriFilterObj _selectedCategory;
        private CategoriFilterObj _selectedSubcategory;

        /// <summary>
        /// Both ends of the range read the same setting, so they always show the same currency.
        /// </summary>
        public string MinCurrency => Helpers.Settings.Settings.DefaultCurrency;
        public string MaxCurrency => Helpers.Settings.Settings.DefaultCurrency;

        /// <summary>
        /// Neither range setter clamps or orders the values; whatever the page sets is handed to
        /// the callback unchanged.
        /// </summary>
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                OnPropertyChanged(nameof(MinValue));
            }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                OnPropertyChanged(nameof(MaxValue));
            }
        }

        /// <summary>
        /// Shows the category picker (there are categories to choose from).
        /// </summary>
        public bool IsShowSuCategory
        {
            get { return _isShowSuCategory; }
            set
            {
                _isShowSuCategory = value;
                OnPropertyChanged(nameof(IsShowSuCategory));
            }
        }

        /// <summary>
        /// Shows the subcategory picker (a category is chosen and has subcategories).
        /// </summary>
        public bool IsShowSubCategory
        {
            get { return _isShowSubCategory; }
            set
            {
                _isShowSubCategory = value;
                OnPropertyChanged(nameof(IsShowSubCategory));
            }
        }

        public ObservableCollection<CategoriFilterObj> DepartmentList
        {
            get { return _departmentList; }
            set
            {
                _departmentList = value;
                OnPropertyChanged(nameof(DepartmentList));
            }
        }

        public ObservableCollection<CategoriFilterObj> SubDepatmentList
        {
            get { return _subDepatmentList; }
            set
            {
                _subDepatmentList = value;
                OnPropertyChanged(nameof(SubDepatmentList));
            }
        }

        public CategoriFilterObj SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                _selectedCategory = value;
                OnPropertyChanged(nameof(SelectedCategory));
            }
        }

        public CategoriFilterObj SelectedSubcategory
        {
            get { return _selectedSubcategory; }
            set
            {
                _selectedSubcategory = value;
                OnPropertyChanged(nameof(SelectedSubcategory));
            }
        }

        public ICommand SelectBySelection_BehaviorCategory { get; set; }
        public ICommand ICommandConfirmButtonTapped { get; set; }
        public ICommand ICommandDefaultButtonTapped { get; set; }

        public PriceFilterPageViewModel()
        {
            // The command takes no parameter and reads SelectedCategory, so the binding must set
            // SelectedCategory before the command fires.
            SelectBySelection_BehaviorCategory = new Command(() => ExecuteCategorySelected());
            // Exceptions are caught inside ExecuteConfirm, so none escape this async lambda.
            ICommandConfirmButtonTapped = new Command(async () => await ExecuteConfirm());
            ICommandDefaultButtonTapped = new Command(() => ExecuteDefault());
        }

        public override Task Initialize(object navigationData)
        {
            try
            {
                // Any other kind of argument gives null here, and then no field is touched.
                navigationParameters = navigationData as FilterNavigationParameters;
                if (navigationParameters != null)
                {
                    MinValue = navigationParameters.MinValue;
                    MaxValue = navigationParameters.MaxValue;
                    var categories = navigationParameters.SearchCategoryProperty;
                    if (categories != null)
                    {
                        // Keeps the first entry seen for each departmentId and skips empty ids;
                        // e.g. (D1,S1), (D1,S2), (D2,none), ("",S3) gives two entries, the (D1,S1)
                        // one and the D2 one, in the order first seen.
                        DepartmentList = new ObservableCollection<CategoriFilterObj>(categories
                            .Where(o => !string.IsNullOrEmpty(o.departmentId))
                            .GroupBy(o => o.departmentId)
                            .Select(g => g.First()));
                    }
                    // Outside the null check on the categories, so with no categories the list
                    // keeps its initial empty state and the picker stays hidden.
                    IsShowSuCategory = DepartmentList.Count > 0;
                }
            }
            catch (Exception ex)
            {
                // The error is only logged; the returned task still completes normally.
                TrackError(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fills the subcategory picker with the subcategories of the chosen category.
        /// </summary>
        private void ExecuteCategorySelected()
        {
            // Cleared first so a subcategory left over from the previous category is never sent
            // along with the new one.
            SelectedSubcategory = null;
            var categories = navigationParameters?.SearchCategoryProperty;
            if (SelectedCategory == null || categories == null)
            {
                SubDepatmentList = new ObservableCollection<CategoriFilterObj>();
            }
            else
            {
                // Matches on the departmentId of the chosen entry; with D1 chosen in the example
                // above, this yields the S1 and S2 entries, one per distinct subDepartmentId.
                SubDepatmentList = new ObservableCollection<CategoriFilterObj>(categories
                    .Where(o => o.departmentId == SelectedCategory.departmentId && !string.IsNullOrEmpty(o.subDepartmentId))
                    .GroupBy(o => o.subDepartmentId)
                    .Select(g => g.First()));
            }
            IsShowSubCategory = SubDepatmentList.Count > 0;
        }

        /// <summary>
        /// Hands the range and the chosen category back to the search page and closes the filter.
        /// </summary>
        private async Task ExecuteConfirm()
        {
            try
            {
                // new SelectedCategory() creates the model type of that name, not the property;
                // each id is null when nothing is chosen at that level.
                var selected = new SelectedCategory()
                {
                    SelectedCategoryId = SelectedCategory?.departmentId,
                    SelectedSubCategoryId = SelectedSubcategory?.subDepartmentId
                };
                // The callback runs before the page pops; the page pops even when there is no
                // callback.
                navigationParameters?.Callback?.Invoke(MinValue, MaxValue, selected);
                await NavigationService.PopAsync();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Puts the range back to its defaults and clears the category choice.
        /// </summary>
        private void ExecuteDefault()
        {
            // The category list itself is kept, so the user can pick again after a reset.
            MinValue = DefaultMinValue;
            MaxValue = DefaultMaxValue;
            SelectedCategory = null;
            SelectedSubcategory = null;
            SubDepatmentList = new ObservableCollection<CategoriFilterObj>();
            IsShowSubCategory = false;
        }
    }
}
