using System;


namespace privivan.MatchSupport{
	/// <summary>
	/// Response event class.
	/// since response events need to be stored in the event index, they need to be 
	/// 	tacked onto the event list on the match controller
	/// 	the event list is what synchronises timing events
	/// </summary>
	[Serializable]
	public class RespondEvent {

		public enum RespondEventType
		{
			Injury,
			RedCard
			
		}
	
		/// <summary>
		/// The minute is kept alongside the index for display.
		/// </summary>
		public int matchMinute;
		/// <summary>
		/// Position in the match controller's event list, so the response fires at the same point
		/// in the timing sequence.
		/// </summary>
		public int eventIndex; 
		public int teamID; 
		public RespondEventType type;
	


	}
}
