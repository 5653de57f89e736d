/*
 * Wraps one async callback that takes a bool and is supplied at construction.
 */
using System;
using System.Threading.Tasks;

namespace NorteZa.NexusModule.NexusRegistration.ViewModel
{
    public class NexusRegisterNavigationModel
    {
        /// <summary>
        /// A public field, so any holder can invoke or replace the callback.
        /// </summary>
        public Func<bool, Task> ConfirmCallback;

        public NexusRegisterNavigationModel(Func<bool, Task> confirmCallback)
        {
            ConfirmCallback = confirmCallback;
        }
    }
}
