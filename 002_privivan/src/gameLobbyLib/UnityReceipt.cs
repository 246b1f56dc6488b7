using System;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class UnityReceipt
    {
        public string Store;			// The internal store the user got the receipt from
        public string TransactionID;	// Transaction ID that the client received
        /// <summary>
        /// The customer receipt as received from the store.
        /// </summary>
        public string Payload;			// Customer receipt
    }
}
