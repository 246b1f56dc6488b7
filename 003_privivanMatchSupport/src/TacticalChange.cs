/*
 * One tactical change for a team, tagged with its kind. It carries the on and off player IDs for a
 * substitution and a field for each new formation or tactics setting.
 */
using static privivan.MatchSupport.Tactics;

namespace privivan.MatchSupport{
	public class TacticalChange
	{
		
		public enum TacticalChangeType
		{
			Sub,
			Formation,
			TacticsMentality,
			TacticsAggression,
			TacticsFocus,
			TacticsStyle,			
			TacticsCounterAttack,			
			TacticsOffside 			
		}
		 
		public int teamID;
		public TacticalChangeType tacticalChangeType;
		public int subPlayerOn;
		public int subPlayerOff;
		public Formation newFormation;
		public Mentality newMentality;
		public Aggression newAggression;
		public PlayFocus newFocus;
		public PlayStyle newStyle;
		public Offside newOffside;
		public CounterAttack newCounterAttack;

	}
}
