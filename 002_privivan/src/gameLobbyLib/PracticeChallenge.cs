using System;
namespace privivan.gameLobbyLib
{
    [Serializable]
    public class PracticeChallenge
    {
        public int id;									// Internal ID
        public string title;							// Client side title
        public string description;						// Description
        /// <summary>
        /// CPU opponent taken from this user and team pair.
        /// </summary>
        public int challengeUserId;						// The challenge user ID. For the CPU team to be played against
        public int challengeTeamId;						// TeamID for the CPU team
        public string imageLink;						// Client Side link to the image that is needed to be loaded
    }
}
