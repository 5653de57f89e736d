using System;
using System.Collections.Generic;
using NorteZa.AvailabilityChecker.Model;

namespace NorteZa.AvailabilityChecker.ViewModel
{
    /// <summary>
    /// Carries the stores of a failed availability check to the retry page, and the callback that
    /// reloads the check with the stores the retry hands back.
    /// </summary>
    public class RetryNavigationData
    {
        public List<SelectedOutletModel> selectedOutletModels;
        public Action<List<SelectedOutletModel>> SuccessCallback;
    }
}
