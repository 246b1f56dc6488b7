/*
 * Groups the trigger events recorded for one minute; the list starts null.
 */
using System;
using System.Collections.Generic;

namespace privivan.MatchSupport {
	[Serializable] 
	public class TriggerMinutes {
		public int minute;
		public List<TriggerEvent> triggerEvents;
		public TriggerMinutes() {}
	}	

}
