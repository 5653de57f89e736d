/*
 * Loads every concrete page, view and resource dictionary in the root NorteZa namespace that has a
 * parameterless constructor, inside the running app, so that XAML and constructor errors surface.
 * The test gathers these types by reflection, and Check creates each one on the Forms host thread.
 * Dictionaries must not be empty. Views are wrapped in a ContentPage, and each page is pushed,
 * confirmed on top of the stack and popped again so the stack returns to where it started. All
 * failures are reported together in one assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.UiKit
{
    [Collection("app")]
    public class UiKitScreensTests
    {
        private readonly AppFixture fixture;

        public UiKitScreensTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Every UI kit screen, item template and theme of the root folder (namespace NorteZa) is
        /// created in the running app; pages are pushed so they appear, views are shown on a page.
        /// </summary>
        [Fact]
        public void EveryUiKitScreenTemplateAndThemeLoadsItsXaml()
        {
            fixture.FreshSettings();
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) != null));

            var types = typeof(App).Assembly.GetTypes()
                .Where(t => t.Namespace == "NorteZa" && !t.IsAbstract && !t.IsGenericTypeDefinition
                    && (typeof(Page).IsAssignableFrom(t) || typeof(View).IsAssignableFrom(t) || typeof(ResourceDictionary).IsAssignableFrom(t))
                    && t.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(t => t.Name)
                .ToList();
            // Guards against the type filter matching almost nothing, in which case the loop below
            // would pass trivially.
            Assert.True(types.Count > 100, "UI kit types found: " + types.Count);

            var failures = new List<string>();
            foreach (var type in types)
            {
                var error = Check(app, type);
                if (error != null)
                {
                    failures.Add(type.Name + ": " + error);
                }
            }

            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        /// <summary>Null when the type was created (and, for a page or view, pushed and popped) without an error.</summary>
        private static string Check(App app, Type type)
        {
            try
            {
                Page page = null;
                var pushed = FormsHost.Invoke(() =>
                {
                    var created = Activator.CreateInstance(type);
                    if (created is ResourceDictionary dictionary)
                    {
                        // A dictionary with neither its own entries nor merged dictionaries counts
                        // as a failure.
                        if (dictionary.Count == 0 && !dictionary.MergedDictionaries.Any())
                        {
                            throw new InvalidOperationException("the dictionary is empty");
                        }
                        // Returning null means nothing was pushed, and the caller treats that as
                        // success.
                        return null;
                    }
                    // A view is hosted as the content of a new ContentPage so that it can be
                    // pushed.
                    page = created as Page ?? new ContentPage { Content = (View)created };
                    return app.MainPage.Navigation.PushAsync(page, false);
                });
                if (pushed == null)
                {
                    return null;
                }
                // The push task is polled until it completes and then awaited synchronously, so
                // any exception it holds is thrown into the catch.
                Assert.True(AppFixture.WaitFor(() => pushed.IsCompleted, 5), "push");
                pushed.GetAwaiter().GetResult();
                // The pushed page must be the last entry of the navigation stack.
                if (!FormsHost.Invoke(() => app.MainPage.Navigation.NavigationStack.LastOrDefault() == page))
                {
                    return "not shown";
                }
                var popped = FormsHost.Invoke(() => app.MainPage.Navigation.PopAsync(false));
                Assert.True(AppFixture.WaitFor(() => popped.IsCompleted, 5), "pop");
                popped.GetAwaiter().GetResult();
                return null;
            }
            catch (Exception e)
            {
                var inner = e;
                // Every layer of reflection wrapping is peeled off, so the reported type and
                // message belong to the underlying error.
                while (inner is System.Reflection.TargetInvocationException && inner.InnerException != null)
                {
                    inner = inner.InnerException;
                }
                return inner.GetType().Name + " " + inner.Message;
            }
        }
    }
}
