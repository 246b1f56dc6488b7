/*
 * Extension methods that report a pass or failure for the calling component's game object through
 * IntegrationTest. The overloads taking a UnityWebRequest and a param match the web request
 * callback shape, so they can be handed straight to requests; the failing one reports
 * WebRequestHandler's error text.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Testing
{
    public static class MonoBehaviourTestsEx
    {
        public static void PassTest(this MonoBehaviour THIS)
        {
            IntegrationTest.Pass(THIS.gameObject);
        }
        public static void PassTest(this MonoBehaviour THIS, UnityWebRequest www, object param)
        {
            IntegrationTest.Pass(THIS.gameObject);
        }
        public static void FailTest(this MonoBehaviour THIS)
        {
            IntegrationTest.Fail(THIS.gameObject);
        }
        public static void FailTest(this MonoBehaviour THIS, string error)
        {
            IntegrationTest.Fail(THIS.gameObject,error);
        }
        public static void FailTest(this MonoBehaviour THIS, UnityWebRequest www, object param )
        {
            IntegrationTest.Fail(THIS.gameObject, WebRequestHandler.GetErrorText(www));
        }
        /// <summary>
        /// The title is ignored; only the error is reported.
        /// </summary>
        public static void FailTest(this MonoBehaviour THIS, string title, string error)
        {
            IntegrationTest.Fail(THIS.gameObject, error);
        }
    }
}
