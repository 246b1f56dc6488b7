/*
 * Declares only the BuyError values that a player purchase can report.
 */
using System;

namespace privivan.gameLobbyLib {
	[System.Serializable]
		public class TransferManager 
		{
			public enum BuyError 
			{
				invalidPlayer,
				invalidTeam,
				playerAlreadyOwned,
				noFunds,
				none
			};
		}
}
