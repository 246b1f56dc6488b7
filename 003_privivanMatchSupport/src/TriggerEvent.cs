/*
 * Serializable record of one trigger: the player and team involved, its issue type and level, and
 * the time it fired. The parameterless constructor leaves all fields at their defaults.
 */
using System;

namespace privivan.MatchSupport {
	
	[Serializable] 
	public class TriggerEvent {
		
		public int playerID;
		public int teamID;
		public ConfigData.TriggerIssues triggerType;
		public ConfigData.TriggerLevels triggerLevel;
		public int time;
		
		public TriggerEvent( int playerID, int teamID, ConfigData.TriggerIssues triggerType, ConfigData.TriggerLevels triggerLevel, int time ) {
			this.playerID = playerID;
			this.teamID   = teamID;
			this.triggerType = triggerType;
			this.triggerLevel = triggerLevel;
			this.time = time;
		}
		
		public TriggerEvent() {}
	}

}
