/*
 * Declares one UI entry point for handling a document's one-time card, with a switch for sending a
 * link and an onClose callback.
 */
using System;
using System.Runtime.CompilerServices;

namespace alsaNia.Shared.Interfaces
{
    public interface IOneTimeCreditCardUiController
    {
        /// <summary>
        /// If memberName is omitted, C# fills it with the name of the calling member.
        /// </summary>
        void HandleOneTimeCreditCard(int docEntry, string objectType, string cardCode, bool allowSendingALink, Action onClose, [CallerMemberName] string memberName = "");
    }
}
