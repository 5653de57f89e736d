using NorteZa.Onboarding.View;
using Xunit;

namespace NorteZa.Tests.Start
{
    [Collection("app")]
    public class StartTests
    {
        private readonly AppFixture fixture;

        public StartTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void FirstRunShowsOnboarding()
        {
            fixture.FreshSettings();
            var app = fixture.Start();

            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
        }
    }
}
