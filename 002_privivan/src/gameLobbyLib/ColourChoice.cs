/*
 * Maps each value of the nested COLOUR_CHOICE enum to a fixed "#RRGGBB" string through one static
 * switch. The class keeps no state, so the method can be called without an instance.
 */
using System;

namespace privivan.gameLobbyLib
{
	[System.Serializable]
	public class ColourChoice 
	{
		public static String convertColourChoiceToHexColourString(COLOUR_CHOICE theColour)
		{
			// This default is returned for COUNT and for any integer cast to COLOUR_CHOICE that
			// matches no case below.
			String hexColour = "#000000";

			switch (theColour) 
			{
				case COLOUR_CHOICE.RED:
				hexColour = "#FF4343";
				break;
				case COLOUR_CHOICE.BLUE:
				
				hexColour = "#2E3192";
				break;
				case COLOUR_CHOICE.LIGHT_BLUE:
				hexColour = "#29ABE2";
				break;
				case COLOUR_CHOICE.GREEN:
				hexColour = "#39B54A";
				break;
				case COLOUR_CHOICE.YELLOW:
				hexColour = "#EDFF00";
				break;
				case COLOUR_CHOICE.BLACK:
				hexColour = "#1A1A1A";
				break;
				case COLOUR_CHOICE.WHITE:
				hexColour = "#F2F2F2";
				break;
				case COLOUR_CHOICE.ORANGE:
				hexColour = "#FF6700";
				break;
				case COLOUR_CHOICE.DARK_GREEN:
				hexColour = "#006837";
				break;
				case COLOUR_CHOICE.DARK_PURPLE:
				hexColour = "#360F60";
				break;
				case COLOUR_CHOICE.PURPLE:
				hexColour = "#8533A0";
				break;
				case COLOUR_CHOICE.DARK_RED:
				hexColour = "#79272D";
				break;
				case COLOUR_CHOICE.GREY:
				hexColour = "#595B68";
				break;
				case COLOUR_CHOICE.LIGHT_ORANGE:
				hexColour = "#FFBA31";
				break;
				
			}

			return hexColour;
		}
		
		public enum COLOUR_CHOICE
		{
			/// <summary>
			/// COUNT comes last, so its ordinal equals the number of real colours before it, 14. It
			/// has no case in the switch.
			/// </summary>
			RED, BLUE, LIGHT_BLUE, GREEN, YELLOW, BLACK, WHITE, ORANGE, DARK_GREEN, DARK_PURPLE, PURPLE, DARK_RED, GREY, LIGHT_ORANGE, COUNT
		};
	}
}
