/*
 * Tests of the contact-us form. Each test signs in its own customer with a distinct phone number
 * and checks the form's error flags, its alerts and the feedback records the fake server receives.
 * OpenContactUs waits for the profile prefill and the category list before any test acts, because
 * both load after the page opens.
 */
using System.Linq;
using Acr.UserDialogs;
using NorteZa.Menu.View;
using NorteZa.Menu.ViewModel;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Menu
{
    [Collection("app")]
    public class ContactUsTests
    {
        private readonly AppFixture fixture;

        public ContactUsTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Signs in and opens contact us as the menu does; waits for the profile and the comment categories.</summary>
        private (App App, ContactUsViewModel Vm) OpenContactUs(string digits)
        {
            // Each test passes its own digits, so no two tests share a customer.
            var app = SignInSteps.StartSignedIn(fixture, digits, "Kamala", "Silva", "kamala@example.lk");
            var page = SignInSteps.Open<ContactUsViewModel, ContactUsView>(app);
            var vm = FormsHost.Invoke(() => (ContactUsViewModel)page.BindingContext);
            // The first name comes from the profile and the categories from the server; both must
            // arrive before the form is used.
            Assert.True(AppFixture.WaitFor(() => vm.ContactFirstNameEntryValues == "Kamala" && vm.FeedbackCategory.Count > 0), "form filled");
            return (app, vm);
        }

        [Fact]
        public void ComplaintIsSentWithProfileDataAndTheChosenTopic()
        {
            var (app, vm) = OpenContactUs("771000201");
            Assert.Equal("Silva", vm.ContactLastNameEntryValues);
            Assert.Equal("kamala@example.lk", vm.ContactEmailEntryValues);
            // Before a topic type is chosen, the list holds exactly the categories Staff and
            // Delivery, in that order.
            Assert.Equal(new[] { "Staff", "Delivery" }, FormsHost.Invoke(() => vm.FeedbackCategory.Select(c => c.name).ToArray()));

            // Complaints turns IsComments off and reloads the list, which then contains "Late
            // delivery".
            SignInSteps.Run(vm.ComplaintsTappedCommand);
            Assert.True(AppFixture.WaitFor(() => !vm.IsComments && vm.FeedbackCategory.Any(c => c.name == "Late delivery")), "complaint topics");
            FormsHost.Invoke(() =>
            {
                vm.SelectedFeedbokCategory = vm.FeedbackCategory.Single(c => c.name == "Late delivery");
                vm.AddressEntryValues = "12 Galle Road";
                vm.MessageInstructions = "The order came two hours late.";
            });
            // The log is cleared so that the thank-you alert found below comes from this submit.
            UserDialogs.ClearLog();
            SignInSteps.Run(vm.ClickSubmit);

            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Message != null && d.Message.StartsWith("Thank you, Kamala. Your complaint about Late delivery"))), "thank-you alert");
            // A successful send clears the message and the category and hides both error flags.
            Assert.True(AppFixture.WaitFor(() => vm.MessageInstructions == string.Empty && vm.SelectedFeedbokCategory == null
                && !vm.IsMessageErrorMessageVisible && !vm.IsCategoryErrorMessageVisible), "form reset");
            lock (fixture.State.Sync)
            {
                // The record is read under the state lock. Its values are compared through
                // ToString, so their stored types do not matter.
                var sent = fixture.State.Feedback.Last();
                Assert.Equal("2", sent["typeId"].ToString());
                Assert.Equal("22", sent["categoryId"].ToString());
                Assert.Equal("The order came two hours late.", sent["message"].ToString());
                Assert.Equal("12 Galle Road", sent["address"].ToString());
                Assert.Equal("Kamala", sent["firstName"].ToString());
            }
        }

        [Fact]
        public void EmptyFieldsShowTheirMessagesAndNothingIsSent()
        {
            var (app, vm) = OpenContactUs("771000202");
            // The feedback count before submitting lets the test prove that no failed submit
            // reached the server.
            int sentBefore;
            lock (fixture.State.Sync)
            {
                sentBefore = fixture.State.Feedback.Count;
            }

            SignInSteps.Run(vm.ClickSubmit);
            // With both fields empty, submit shows both messages.
            Assert.True(FormsHost.Invoke(() => vm.IsMessageErrorMessageVisible && vm.IsCategoryErrorMessageVisible));

            FormsHost.Invoke(() => vm.MessageInstructions = "Friendly staff at the counter.");
            SignInSteps.Run(vm.ClickSubmit);
            // With a message but no category, only the category message stays visible.
            Assert.True(FormsHost.Invoke(() => !vm.IsMessageErrorMessageVisible && vm.IsCategoryErrorMessageVisible));

            FormsHost.Invoke(() =>
            {
                vm.SelectedFeedbokCategory = vm.FeedbackCategory.First();
                vm.MessageInstructions = string.Empty;
            });
            SignInSteps.Run(vm.ClickSubmit);
            // With a category but an empty message, only the message error is shown.
            Assert.True(FormsHost.Invoke(() => vm.IsMessageErrorMessageVisible && !vm.IsCategoryErrorMessageVisible));

            // Nothing else waits for a stray send, so the pause gives one time to arrive before
            // the count is checked.
            System.Threading.Thread.Sleep(300);
            lock (fixture.State.Sync)
            {
                Assert.Equal(sentBefore, fixture.State.Feedback.Count);
            }
        }

        [Fact]
        public void ServerRejectionOfTheEmailIsShownAndTheMessageKept()
        {
            var (app, vm) = OpenContactUs("771000203");
            FormsHost.Invoke(() =>
            {
                vm.SelectedFeedbokCategory = vm.FeedbackCategory.First();
                vm.ContactEmailEntryValues = "not-an-email";
                vm.MessageInstructions = "Great service.";
            });
            UserDialogs.ClearLog();
            SignInSteps.Run(vm.ClickSubmit);

            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Message == "Please enter a valid e-mail address.")), "error alert");
            // After the rejection, the typed message stays in the form.
            Assert.Equal("Great service.", FormsHost.Invoke(() => vm.MessageInstructions));
        }
    }
}
