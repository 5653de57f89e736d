/*
 * Drives the liquor age-verification popup directly, pushing it as the cart pages do and recording
 * each answer its callback gives. One test takes an adult who accepts the terms through to a home
 * page that lists the Liquor category. The other walks through the refusals and the terms link.
 * Both reset the age-verification setting in finally, because it is a static app setting seen by
 * every test, and the home test expects Liquor hidden.
 */
using System;
using System.Linq;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.HomeModule.MenuWebPage.View;
using NorteZa.PartialViews.Popups.LiquorPopups;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;
using Xunit;
using AppSettings = NorteZa.Helpers.Settings.Settings;

namespace NorteZa.Tests.Home
{
    [Collection("app")]
    public class LiquorTests
    {
        private readonly AppFixture fixture;

        public LiquorTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>The popup as the cart pages push it; returns its view model and the callback's answers.</summary>
        private static LiquorAgeVerificationViewModel Show(System.Collections.Generic.List<bool> answers)
        {
            // Built and pushed through FormsHost.Invoke; the callback ignores its category
            // argument and appends only the ok flag, so answers.Count tells how often the popup
            // answered.
            return FormsHost.Invoke(() =>
            {
                var popup = new LiquorAgeVerification((ok, category) => answers.Add(ok), null);
                PopupNavigation.Instance.PushAsync(popup, false);
                return (LiquorAgeVerificationViewModel)popup.BindingContext;
            });
        }

        [Fact]
        public void AnAdultWhoAcceptsTheTermsIsVerifiedAndTheHomeThenShowsLiquor()
        {
            var app = HomeSteps.Home(fixture);
            var answers = new System.Collections.Generic.List<bool>();
            try
            {
                var verify = Show(answers);
                // A birthday thirty years back, written in the dd-MM-yyyy form the entry takes.
                FormsHost.Invoke(() => verify.ContactBirthdayEntryValues = DateTime.Today.AddYears(-30).ToString("dd-MM-yyyy"));
                // Passing true ticks the terms box; without it, confirm shows the terms error, as
                // the next test shows.
                HomeSteps.Run(verify.DoNotShowCheckedChangedCommand, true);
                HomeSteps.Run(verify.ClickConfirmCommand);
                // Waits for exactly one answer and for the popup to close.
                Assert.True(AppFixture.WaitFor(() => answers.Count == 1 && PopupNavigation.Instance.PopupStack.Count == 0));
                Assert.True(answers[0]);
                Assert.True(AppSettings.ageVarificationFlag);

                // A fresh navigation to home loads the categories again, and they now include
                // Liquor.
                FormsHost.Invoke(() => HomeSteps.Navigation.NavigateToAsync<HomaMaincategoryViewModel>());
                Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is HomaMaincategoryPage page
                    && ((HomaMaincategoryViewModel)page.BindingContext).CategoryList.Any(c => c.name == "Liquor")));
            }
            finally
            {
                AppSettings.ageVarificationFlag = false;
            }
        }

        [Fact]
        public void NoBirthdayNoTermsOrUnderAgeAreRefusedAndTheTermsLinkOpensTheLiquorTerms()
        {
            var app = HomeSteps.Home(fixture);
            var answers = new System.Collections.Generic.List<bool>();
            try
            {
                var verify = Show(answers);
                HomeSteps.Run(verify.ClickConfirmCommand);
                // Confirm with no birthday stops at the birthday error and calls back nothing.
                Assert.Equal("Please enter your birthday.", FormsHost.Invoke(() => verify.ErrorText));
                Assert.True(FormsHost.Invoke(() => verify.IsErrorMessageVisible));

                FormsHost.Invoke(() => verify.ContactBirthdayEntryValues = DateTime.Today.AddYears(-30).ToString("dd-MM-yyyy"));
                HomeSteps.Run(verify.ClickConfirmCommand);
                Assert.True(FormsHost.Invoke(() => verify.IsAgreeTermsAndConditionsErrorMessageVisible));
                Assert.Empty(answers);

                // Today minus 21 years plus one day is a birthday that turns 21 tomorrow, so this
                // person is one day short and, with terms accepted, gets a false answer.
                FormsHost.Invoke(() => verify.ContactBirthdayEntryValues = DateTime.Today.AddYears(-21).AddDays(1).ToString("dd-MM-yyyy"));
                HomeSteps.Run(verify.DoNotShowCheckedChangedCommand, true);
                HomeSteps.Run(verify.ClickConfirmCommand);
                Assert.True(AppFixture.WaitFor(() => answers.Count == 1));
                Assert.False(answers[0]);
                Assert.False(AppSettings.ageVarificationFlag);

                var again = Show(answers);
                // A second popup is pushed for the terms link; tapping it closes the popup (stack
                // count 0) and opens the liquor terms page, whose address must load.
                HomeSteps.Run(again.ICommand_Terms_of_ServicesTapped);
                var terms = HomeSteps.WaitPage<ConditionWebPage>(app);
                Assert.Equal(0, FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.Count));
                Assert.Equal(WebPageTests.Address("terms/liquor"), WebPageTests.Loaded(terms));
            }
            finally
            {
                AppSettings.ageVarificationFlag = false;
            }
        }
    }
}
