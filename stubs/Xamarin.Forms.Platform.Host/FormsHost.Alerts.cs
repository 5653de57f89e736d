// Stand-in for the Android platform's alert, action sheet and prompt dialogs (Page.DisplayAlert and
// friends): nothing is shown; each request is recorded and answered by AlertResponder.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Host
{
    /// <summary>One DisplayAlert / DisplayActionSheet / DisplayPromptAsync request.</summary>
    public sealed class HostAlert
    {
        /// <summary>"Alert", "ActionSheet" or "Prompt".</summary>
        public string Kind { get; internal set; }
        public string Title { get; internal set; }
        public string Message { get; internal set; }
        public string Accept { get; internal set; }
        public string Cancel { get; internal set; }
        public string Destruction { get; internal set; }
        public IReadOnlyList<string> Buttons { get; internal set; }
        /// <summary>The answer given: the button text chosen (or the prompt text, or null for cancel).</summary>
        public string Answer { get; internal set; }

        public override string ToString()
        {
            return Kind + " \"" + Title + "\": " + Message + " -> " + (Answer ?? "(cancel)");
        }
    }

    public static partial class FormsHost
    {
        static readonly List<HostAlert> s_alerts = new List<HostAlert>();
        static readonly object s_alertSubscriber = new object();

        /// <summary>Chooses the answer to a dialog: return a button text (Accept/Cancel/one of Buttons) or, for a
        /// prompt, the text entered; null means cancel. Unset, every dialog is cancelled.</summary>
        public static Func<HostAlert, string> AlertResponder { get; set; }

        /// <summary>Dialogs requested so far, oldest first.</summary>
        public static IReadOnlyList<HostAlert> Alerts
        {
            get
            {
                lock (s_alerts)
                {
                    return s_alerts.ToArray();
                }
            }
        }

        /// <summary>Raised after a dialog has been answered.</summary>
        public static event EventHandler<HostAlert> AlertShown;

        static void SubscribeToAlerts()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(s_alertSubscriber, Page.AlertSignalName, (page, args) =>
            {
                HostAlert alert = Answer(new HostAlert
                {
                    Kind = "Alert",
                    Title = args.Title,
                    Message = args.Message,
                    Accept = args.Accept,
                    Cancel = args.Cancel,
                    Buttons = new[] { args.Accept, args.Cancel }.Where(b => b != null).ToArray()
                }, args.Cancel);
                args.SetResult(alert.Answer != null && alert.Answer == args.Accept);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(s_alertSubscriber, Page.ActionSheetSignalName, (page, args) =>
            {
                HostAlert alert = Answer(new HostAlert
                {
                    Kind = "ActionSheet",
                    Title = args.Title,
                    Cancel = args.Cancel,
                    Destruction = args.Destruction,
                    Buttons = (args.Buttons ?? Enumerable.Empty<string>()).ToArray()
                }, args.Cancel);
                args.SetResult(alert.Answer);
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(s_alertSubscriber, Page.PromptSignalName, (page, args) =>
            {
                HostAlert alert = Answer(new HostAlert
                {
                    Kind = "Prompt",
                    Title = args.Title,
                    Message = args.Message,
                    Accept = args.Accept,
                    Cancel = args.Cancel,
                    Buttons = new string[0]
                }, null);
                args.SetResult(alert.Answer);
            });
        }

        static HostAlert Answer(HostAlert alert, string defaultAnswer)
        {
            Func<HostAlert, string> responder = AlertResponder;
            alert.Answer = responder != null ? responder(alert) : defaultAnswer;
            lock (s_alerts)
            {
                s_alerts.Add(alert);
            }
            AlertShown?.Invoke(null, alert);
            return alert;
        }
    }
}
