/*
 * Holds two nested enums that together describe a player search: a comparison operator and the
 * base-player field it is applied to. The class has no members of its own. Values take their
 * ordinals from declaration order, so inserting a value shifts every later ordinal.
 */
using System;

namespace privivan.gameLobbyLib {
	[System.Serializable]
	public class PlayerSearch 
	{
		public enum SEARCH_CRITERIA {
			GREATER_THAN, LESS_THAN, STRING_CONTAINS,
			EQUAL,
			GREATER_THAN_OR_EQUAL,
			LESS_THAN_OR_EQUAL
		};
		
		public enum SEARCHABLE_BASEPLAYER_FIELDS{
			AGILITY, ANTICIPATION, BALANCE, AGE, PLAYERVALUE, FULL_NAME, FIRSTNAME, LASTNAME, COMMONNAME, PACE, STAMINA, STRENGTH, HEADING, LEADERSHIP, BALLCONTROL, JUMPING, PASSING, FINISHING, DRIBBLING,
			CREATIVITY, OFF_THE_BALL, TECHNIQUE, CROSSING, FREE_KICK, GAMEVISION, SHOTPOWER, TACKLING, MARKING, WORKRATE, POSITIONING, AGGRESSION, FIGHTINGSPIRIT,
			GKRUSHING_OUT, GKAGILITY, GKAERIAL_ABILITY, GKKICKING, GKHANDLING, GKTHROWING, LONGSHOT, FLAIR, TEAMWORK, REFLEXES, RESISTANCE, BEHAVIOR, COMPLIANCE,
			COMPOSURE, POSITION, QUALITY, CLUB_NAME, SIDE, SKILL, ATTACKING, DEFENSIVE, PHYSICAL, NATIONALITY,
			/// <summary>
			/// These three values are written in lower case, unlike the others, and are used as
			/// they stand.
			/// </summary>
			mostCommonRole,
			rating,
			overall,
			STATIC_INFO_FORMATION,
			STATIC_INFO_MOTTO,
			STATIC_INFO_STADIUM,
			TRAINING_PACE
		};
	}
	

}
