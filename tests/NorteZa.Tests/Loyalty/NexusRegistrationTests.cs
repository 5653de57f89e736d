using System.Linq;
using Acr.UserDialogs;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.NexusModule.NexusRegistration.View;
using NorteZa.NexusModule.NexusRegistration.ViewModel;
using NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationNotificationPopup;
using NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationPopup;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;
using Xunit;
using AppSettings = NorteZa.Helpers.Settings.Settings;
using static NorteZa.Tests.Loyalty.SignInSteps;

namespace NorteZa.Tests.Loyalty
{
    [Collection("app")]
    public class NexusRegistrationTests
    {
        private readonly AppFixture fixture;

        public NexusRegistrationTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        private NexusRegistrationViewModel OpenForm(App app)
        {
            Navigate(n => n.NavigateToAsync<NexusRegistrationInfoViewModel>());
            var info = Page<NexusRegistrationInfo, NexusRegistrationInfoViewModel>(app);
            Run(info.ICommandRegisterNowButtonTapped);
            return Page<NexusRegistration, NexusRegistrationViewModel>(app);
        }

        [Fact]
        public void RegisterNowTermsFormAndConfirmationMakeAMember()
        {
            var (app, user) = SignedIn(fixture);
            // The menu opens the info page over the home page.
            Navigate(n => n.NavigateToAsync<HomaMaincategoryViewModel>());
            Page<HomaMaincategoryPage, object>(app);
            var form = OpenForm(app);

            Run(form.TermsCommand);
            Page<NexusRegistrationTermsAndConditions, NexusRegistrationTermsAndConditionsViewModel>(app);
            Run(form.ICommandNavigateBack);
            Page<NexusRegistration, NexusRegistrationViewModel>(app);

            FormsHost.Invoke(() => form.IsTermsAccepted = true);
            Run(form.RegisterCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NexusRegistrationMembershipConfirmation));
            Run(((NexusRegistrationMembershipConfirmationViewModel)FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.Last().BindingContext)).ClickConfirmCommand);

            Assert.True(AppFixture.WaitFor(() => fixture.State.MemberOf(user) != null));
            var member = fixture.State.MemberOf(user);
            Assert.Equal("Nimal", member.FirstName);
            Assert.True(Alerted(member.CardNo));
            Assert.True(AppFixture.WaitFor(() => AppSettings.RegisteredWithNexus));
            Page<HomaMaincategoryPage, object>(app);
        }

        [Fact]
        public void RegistrationNeedsTheTermsAndCancelSendsNothingAndAMemberIsRefused()
        {
            var (app, user) = SignedIn(fixture);
            var form = OpenForm(app);

            Run(form.RegisterCommand);
            Assert.True(Alerted("Please accept the terms and conditions."));
            Assert.Empty(FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.ToList()));

            FormsHost.Invoke(() => form.IsTermsAccepted = true);
            Run(form.RegisterCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NexusRegistrationMembershipConfirmation));
            Run(((NexusRegistrationMembershipConfirmationViewModel)FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.Last().BindingContext)).ClickCancelCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            Assert.Null(fixture.State.MemberOf(user));

            lock (fixture.State.Sync)
            {
                fixture.State.Register(user, null);
            }
            Run(form.RegisterCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NexusRegistrationMembershipConfirmation));
            Run(((NexusRegistrationMembershipConfirmationViewModel)FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.Last().BindingContext)).ClickConfirmCommand);
            Assert.True(Alerted("already a Nexus member"));
            lock (fixture.State.Sync)
            {
                Assert.Single(fixture.State.Members.Values, m => m.UserId == user.Id);
            }
            Page<NexusRegistration, NexusRegistrationViewModel>(app);
        }

        [Fact]
        public void NotificationPopupConfirmOpensInfoAndCancelKeepsDoNotShow()
        {
            var (app, _) = SignedIn(fixture);
            NexusRegistrationNotificationViewModel Shown()
            {
                Navigate(n => n.NavigateToPopupAsync<NexusRegistrationNotificationViewModel>(null));
                Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.OfType<NexusRegistrationNotification>().Any()),
                    "popups: " + FormsHost.Invoke(() => string.Join(", ", PopupNavigation.Instance.PopupStack.Select(p => p.GetType().Name))));
                return FormsHost.Invoke(() => (NexusRegistrationNotificationViewModel)PopupNavigation.Instance.PopupStack.OfType<NexusRegistrationNotification>().Last().BindingContext);
            }

            Run(Shown().ClickConfirmCommand);
            Page<NexusRegistrationInfo, NexusRegistrationInfoViewModel>(app);
            Assert.True(AppFixture.WaitFor(() => !PopupNavigation.Instance.PopupStack.OfType<NexusRegistrationNotification>().Any()));

            var popup = Shown();
            Run(popup.DoNotShowCheckedChangedCommand, true);
            Run(popup.ClickCancelCommand);
            Assert.True(AppFixture.WaitFor(() => !PopupNavigation.Instance.PopupStack.OfType<NexusRegistrationNotification>().Any()));
            Assert.True(AppSettings.NexusMessageDoNotShow);
        }
    }
}
