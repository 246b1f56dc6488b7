/*
 * Two nested enums list the four badge shapes and the four badge decals a team can use.
 */
using System;

namespace privivan.gameLobbyLib {
	[System.Serializable]
	public class TeamLogosChoices {
		public enum BADGE_SHAPE
		{
			LOGO_FILE_1,LOGO_FILE_2,LOGO_FILE_3,LOGO_FILE_4
		};
		
		public enum BADGE_DECAL
		{
			BADGE_DECAL_FILE_1,BADGE_DECAL_FILE_2,BADGE_DECAL_FILE_3,BADGE_DECAL_FILE_4
		};
	}
}
