/*
 * Prepares shared test state: disables scene loading, keeps the commentary time scale in step with
 * config data, then either registers fresh test users or loads stored credentials, and passes.
 */
using privivan.MatchSupport;
using UnityEngine;
using System.Collections;

public class InitTest : MonoBehaviour {
	public bool RegisterNewUsers = false;
	public float MatchTimeScale = 1;
	// Use this for initialization
	IEnumerator Start () {
        AsyncSceneLoader.NeverLoadScene = true;
		// Subscribing and also applying at once covers config data that is already available.
		ConfigSettings.Instance.OnDataAvailable += SetMatchTimeScale;
		if(ConfigSettings.Instance.DataAvailable)
		{
			SetMatchTimeScale();
		}
		if( RegisterNewUsers )
		{
			PlayerPrefs.DeleteKey( "EditorUsername" );
			PlayerPrefs.DeleteKey( "EditorPassword" );
			PlayerPrefs.DeleteKey( "TestUserBUsername" );
			PlayerPrefs.DeleteKey( "TestUserBPassword" );
			yield return StartCoroutine(ServerTest.RegisterTestUsers());
		}else{
			yield return ServerTest.LoadTestUserInfo();
		}
		IntegrationTest.Pass( gameObject );
	}

	void SetMatchTimeScale()
	{
		ConfigSettings.Instance.Data.CommentaryTimeScale = MatchTimeScale;
	}
}
