/*
 * Drives the app's review page end to end against the fixture's server state. OpenReview signs a
 * customer in, puts a delivered order for them on the server and opens the feedback page for it.
 * It returns the view model and a probe that reads the page's success callback. Each test counts
 * the server's reviews before acting, so it checks only its own writes, and it reads or writes the
 * server state only under fixture.State.Sync.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using NorteZa.Feedback.View;
using NorteZa.Feedback.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Menu
{
    /// <summary>
    /// Shares the "app" fixture collection with the other test classes, so they do not run in
    /// parallel and they use the same host and server state.
    /// </summary>
    [Collection("app")]
    public class ReviewTests
    {
        private readonly AppFixture fixture;

        public ReviewTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Signs in, gives the customer a delivered order on the server and opens the review page for it.</summary>
        private (App App, FeedbackViewModel Vm, string OrderNo, Func<bool> Called) OpenReview(string digits)
        {
            var app = SignInSteps.StartSignedIn(fixture, digits);
            // The order number comes from the phone digits, so "771000301" gives "RV771000301" and
            // each test gets its own order.
            var orderNo = "RV" + digits;
            lock (fixture.State.Sync)
            {
                var user = fixture.State.UserByPhone("+94" + digits);
                fixture.State.Orders[orderNo] = new RentenorApi.Order { OrderNo = orderNo, UserId = user.Id, Status = "Delivered", PlacedOn = DateTime.UtcNow, OrderDate = DateTime.UtcNow };
            }
            // The page's success callback sets this, and the returned lambda reads it later, after
            // the command has run.
            var called = false;
            var data = new FeedbackNavigationData { OrderNo = orderNo, SuccessCallback = ok => called = ok };
            var page = SignInSteps.Open<FeedbackViewModel, FeedbackView>(app, data);
            // The binding context is read on the UI thread, like the other view model reads in
            // these tests.
            var vm = FormsHost.Invoke(() => (FeedbackViewModel)page.BindingContext);
            return (app, vm, orderNo, () => called);
        }

        [Fact]
        public void RatingsAndCommentAreSentAsAReview()
        {
            var (app, vm, orderNo, called) = OpenReview("771000301");
            int before;
            lock (fixture.State.Sync)
            {
                // Reviews is shared by every test in the collection, so only entries after this
                // count belong to this one.
                before = fixture.State.Reviews.Count;
            }
            FormsHost.Invoke(() =>
            {
                vm.ServiceRating = 4;
                vm.AppRating = 5;
                vm.Comments = "Quick delivery.";
            });
            Assert.True(FormsHost.Invoke(() => vm.IsButtonEnable));
            SignInSteps.Run(vm.SendFeedbackCommand);

            // Both conditions are polled: the page must be gone and the callback must have
            // reported success.
            Assert.True(AppFixture.WaitFor(() => !(AppFixture.CurrentPage(app) is FeedbackView) && called()), "page closed");
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.OfType<NotificationPopup>().Any(p => p.Message == "Feedback success!")), "success popup");
            lock (fixture.State.Sync)
            {
                Assert.True(fixture.State.Orders[orderNo].Reviewed);
                var sent = fixture.State.Reviews.Skip(before).ToList();
                // One sending makes three review records: the service rating, the platform (app)
                // rating and the general comment.
                Assert.Equal(3, sent.Count);
                Assert.Equal(4, (int)sent.Single(r => r["type"].ToString() == "service")["rate"]);
                Assert.Equal(5, (int)sent.Single(r => r["type"].ToString() == "platform")["rate"]);
                Assert.Equal("Quick delivery.", sent.Single(r => r["type"].ToString() == "generalComment")["description"].ToString());
            }
            // Clears the success popup so it does not stay on the popup stack for later tests.
            FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));
        }

        [Fact]
        public void SendingNeedsBothRatingsAndAReviewedOrderIsRefused()
        {
            var (app, vm, orderNo, called) = OpenReview("771000302");
            int before;
            lock (fixture.State.Sync)
            {
                before = fixture.State.Reviews.Count;
            }

            FormsHost.Invoke(() => vm.ServiceRating = 3);
            // With only the service rating set, the button stays off and the error flag marks the
            // missing app rating alone.
            Assert.False(FormsHost.Invoke(() => vm.IsButtonEnable));
            Assert.True(FormsHost.Invoke(() => vm.IsErrorAppRate && !vm.IsErrorServiceRate));
            SignInSteps.Run(vm.SendFeedbackCommand);
            // Gives a request that was sent by mistake time to reach the server before the count
            // is compared.
            System.Threading.Thread.Sleep(300);
            lock (fixture.State.Sync)
            {
                Assert.Equal(before, fixture.State.Reviews.Count);
                // Marking the order as reviewed on the server makes the server refuse the next,
                // valid sending.
                fixture.State.Orders[orderNo].Reviewed = true;
            }

            FormsHost.Invoke(() => vm.AppRating = 2);
            // Clears old dialog entries so only the refusal from this sending can match below.
            UserDialogs.ClearLog();
            SignInSteps.Run(vm.SendFeedbackCommand);
            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Message == $"Order {orderNo} was already reviewed.")), "refusal shown");
            Assert.IsType<FeedbackView>(AppFixture.CurrentPage(app));
            Assert.False(called());
        }
    }
}
