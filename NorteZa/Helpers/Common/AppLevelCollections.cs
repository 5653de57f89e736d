using System.Collections.ObjectModel;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.Helpers.Common
{
    /// <summary>
    /// Data loaded once and shared by the screens: the utility payment categories, their payment
    /// modes and the details of each mode (the reply of the initial utility data call). Empty until
    /// that call has been made.
    /// </summary>
    public static class AppLevelCollections
    {
        public static ObservableCollection<ReferenceDataResult> UtilityPayments { get; set; } = new ObservableCollection<ReferenceDataResult>();

        public static ObservableCollection<PaymentModesResultModel> PaymentModes { get; set; } = new ObservableCollection<PaymentModesResultModel>();

        public static ObservableCollection<PaymentModeDetailsResultModel> PaymentModeDetails { get; set; } = new ObservableCollection<PaymentModeDetailsResultModel>();
    }
}
