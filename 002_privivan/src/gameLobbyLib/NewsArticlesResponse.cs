/*
 * Serializable list of news articles. Each article carries display text, an image and a
 * REDIRECTION_TYPE naming the screen or browser destination it points to.
 */
using System;
using System.Collections.Generic;
namespace privivan.gameLobbyLib
{
    [Serializable]
    public class NewsArticlesResponse
    {
        public List<NewsArticle> theNewsArticles;

        /// <summary>
        /// NONE is value 0, so an article whose redirection is never set reads as NONE.
        /// </summary>
        public enum REDIRECTION_TYPE
        {
            NONE,
            EXTERNAL_BROWSER,
            SHOP_LEGENDS,
            SHOP_COINS,
            SHOP_FUNDS,
            SHOP_AVATARS,
            SHOP_BADGES,
            SHOP_PRIZE_PACKS,
            CHALLENGE_MATCH_MENU,
            SQUAD_TACTICS,
            RANKED_MATCH_QUEUE,
            PLAYER_SEARCH_SCREEN,
            MANAGER_INFO,
            LEADERBOARDS
        }

        [Serializable]
        public class NewsArticle
        {
            public int articleID;
            public string content;
            public string dateDescription;
            public string externalURL;
            public string heading;
            public REDIRECTION_TYPE redirection;
            public string image;
        }

    }
}
