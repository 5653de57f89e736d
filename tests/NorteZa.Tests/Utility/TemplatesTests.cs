/*
 * Covers the utility templates screens: the empty view and its learn-more popup, moving a template
 * into my payments, deleting checked templates, and renaming one. SaveTemplate signs in, saves CEB
 * bills with the template option set, and then empties MyPaymentsTable, so each test starts with
 * templates at the server and no saved payments. Results are read from the fixture's server-side
 * template records and from UserDialogs.Log, which is cleared before the step being checked.
 */
using System.Linq;
using Acr.UserDialogs;
using NorteZa.UtilityModule.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.Utility.UtilitySession;

namespace NorteZa.Tests.Utility
{
    [Collection("app")]
    public class TemplatesTests
    {
        private readonly AppFixture fixture;

        public TemplatesTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Signs in and adds CEB bills saved as templates; the saved payments are then emptied.</summary>
        private App SaveTemplate(params string[] accounts)
        {
            var (app, _) = SignIn(fixture);
            var payments = Open<UtilityPaymentsViewModel>(app);
            Assert.True(Wait(() => payments.UtilityTypes.Count > 0));
            Run(payments.UtilityTypeItemTappedCommand, Read(() => payments.UtilityTypes.First(t => t.name == "Electricity")));
            var details = WaitForPage<UtilityPaymentsDetailsViewModel>(app);
            Assert.True(Wait(() => details.PaymentModes?.Count > 0));
            Run(details.UtilityItemTappedCommand, Read(() => details.PaymentModes.First(m => m.name == "CEB Electricity")));
            var add = WaitForPage<UtilityAddToPaymentViewModel>(app);
            Assert.True(Wait(() => add.PaymentMode != null));
            for (var i = 0; i < accounts.Length; i++)
            {
                FormsHost.Invoke(() =>
                {
                    add.Model.Value1Label = accounts[i];
                    add.Model.Value2Label = "1200";
                    // IsTemplateSelected makes the add page also keep the bill as a template;
                    // every bill gets the amount 1200.
                    add.Model.IsTemplateSelected = true;
                });
                Run(add.AddToPaymentCommand);
                // i + 1 is the number of rows saved so far, for example 2 after the second
                // account; the blank account field shows the form was reset before the next
                // account is typed.
                Assert.True(Wait(() => SavedPayments().Count == i + 1 && add.Model.Value1Label == ""));
            }
            // Only the payments are emptied; the templates stay, and the tests then open the
            // templates page to find them.
            Clear();
            return app;
        }

        [Fact]
        public void ANewUserSeesTheEmptyTemplatesViewAndTheLearnMorePopup()
        {
            var (app, _) = SignIn(fixture);
            var templates = Open<MyTemplatesViewModel>(app);

            // A user without templates sees the empty view, and LearnMoreCommand must put
            // MyTemplatesLearnMorePopup on top of the popup stack.
            Assert.True(Wait(() => templates.IsMyPaymentsEmptyViewVisible));
            Run(templates.LearnMoreCommand);
            Assert.True(Wait(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NorteZa.UtilityModule.View.MyTemplatesLearnMorePopup));
        }

        [Fact]
        public void ATemplatesBillIsAddedToMyPayments()
        {
            var app = SaveTemplate("1234567890");
            var templates = Open<MyTemplatesViewModel>(app);
            Assert.True(Wait(() => templates.MyTemplates?.Count == 1 && !templates.IsMyPaymentsEmptyViewVisible));
            // An unrenamed template's title is its account number followed by " Template".
            Assert.Equal("1234567890 Template", Read(() => templates.MyTemplates[0].Title));

            // Only checked templates are added to payments.
            FormsHost.Invoke(() => templates.MyTemplates[0].IsChecked = true);
            Run(templates.AddToPaymentsCommand);

            Assert.True(Wait(() => SavedPayments().Count == 1));
            Assert.Equal("1234567890", SavedPayments().Single().DETAILS_VALUE);
        }

        [Fact]
        public void DeleteSelectedRemovesTheTemplateAtTheServerAndKeepsTheOthersMarks()
        {
            var app = SaveTemplate("4567890123", "2345678901");
            var templates = Open<MyTemplatesViewModel>(app);
            Assert.True(Wait(() => templates.MyTemplates?.Count == 2));
            var inPayments = Read(() => templates.MyTemplates.Single(t => t.PhoneNumber == "4567890123"));
            FormsHost.Invoke(() => inPayments.IsChecked = true);
            Run(templates.AddToPaymentsCommand);
            // Once its bill is in payments, the template's card is disabled while it stays
            // checked.
            Assert.True(Wait(() => SavedPayments().Count == 1 && !inPayments.IsCardEnabled));
            UserDialogs.ClearLog();

            // That checked but disabled card does not count as a selection, so deleting with
            // nothing else checked only reports that none is selected.
            Run(templates.ICommandDeleteSelected);
            Assert.True(Wait(() => UserDialogs.Log.Any(d => d.Message == "No template(s) selected")));

            FormsHost.Invoke(() => templates.MyTemplates.Single(t => t.PhoneNumber == "2345678901").IsChecked = true);
            // The queued true answers the delete confirmation with yes.
            UserDialogs.ConfirmAnswers.Enqueue(true);
            Run(templates.ICommandDeleteSelected);

            Assert.True(Wait(() => UserDialogs.Log.Any(d => d.Message == "Templates succuesfully deleted")));
            // The deleted template must not remain active at the server; an inactive record may
            // still exist.
            Assert.DoesNotContain(fixture.State.Templates, t => t.ReferenceNumber == "2345678901" && t.IsActive);
            // The reloaded list still marks the bill already in payments: checked and not to be added again.
            Assert.True(Wait(() => templates.MyTemplates.Count == 1 && templates.MyTemplates[0].IsChecked && !templates.MyTemplates[0].IsCardEnabled));
        }
    
        [Fact]
        public void EditingATemplatesNameSavesItAtTheServer()
        {
            var app = SaveTemplate("3456789012");
            var templates = Open<MyTemplatesViewModel>(app);
            Assert.True(Wait(() => templates.MyTemplates?.Count == 1));

            Run(templates.EditCommand);
            var edit = WaitForPage<MyTemplatesEditViewModel>(app);
            Assert.True(Wait(() => edit.MyTemplates?.Count == 1));
            UserDialogs.ClearLog();
            FormsHost.Invoke(() => edit.MyTemplates[0].Title = "Home electricity");
            Run(edit.SaveCommand);

            // The message argument lists every dialog shown, so a failing wait reports what
            // appeared instead.
            Assert.True(Wait(() => UserDialogs.Log.Any(d => d.Message == "Templates succuesfully updated")), string.Join(" | ", UserDialogs.Log.Select(d => d.Message)));
            lock (fixture.State.Sync)
            {
                // The new title is kept at the server as the template's NickName, found by the
                // account as ReferenceNumber.
                Assert.Equal("Home electricity", fixture.State.Templates.Single(t => t.ReferenceNumber == "3456789012").NickName);
            }
            // After saving, the app returns to the templates list.
            WaitForPage<MyTemplatesViewModel>(app);
        }
    }
}
