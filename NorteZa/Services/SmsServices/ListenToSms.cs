/*
 * Thin publish/subscribe helpers over Xamarin.Forms MessagingCenter that use the name of an Events
 * value as the message key.
 */
using static NorteZa.Utills.Constants;
using System;
using Xamarin.Forms;

namespace NorteZa.Services.SmsServices
{
    public static class ListenToSms
    {
        /// <summary>
        /// The shared sender for every Notify call. Subscribers register for sender type object, so
        /// they receive messages sent from it.
        /// </summary>
        static readonly object SmsBody = new object();

        public static void Subscribe<TArgs>(this object subscriber, Events eventSubscribed, Action<TArgs> callBack)
        {
            // The sender that MessagingCenter passes is dropped, and only the argument reaches
            // callBack. TArgs must match the type Notify sends with, or the message is not
            // delivered.
            MessagingCenter.Subscribe<object, TArgs>(subscriber, eventSubscribed.ToString(), (e, a) => callBack(a));
        }

        public static void Notify<TArgs>(Events eventNotified, TArgs argument)
        {
            MessagingCenter.Send(SmsBody, eventNotified.ToString(), argument);
        }
    }
}
