using System;

namespace NorteZa.Feedback.ViewModel
{
    /// <summary>
    /// Navigation data of the feedback page: the order being rated and the callback told whether
    /// the feedback was sent.
    /// </summary>
    public class FeedbackNavigationData
    {
        public string OrderNo { get; set; }
        public Action<bool> SuccessCallback { get; set; }
    }
}
