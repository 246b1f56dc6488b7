/*
 * Forwards UI button events to the SplashRegister singleton so scene buttons have a component to
 * target for each registration path.
 */
using UnityEngine;

public class SplashRegisterFunctions : MonoBehaviour {
	public void TryRegisterFacebook ()
	{
		ManualSingleton<SplashRegister>.Instance.TryRegisterFacebook ();
	}

	public void TryRegisterGoogle ()
	{
		ManualSingleton<SplashRegister>.Instance.TryRegisterGoogle ();
	}

	public void TryRegisterGuest ()
	{
		ManualSingleton<SplashRegister>.Instance.TryRegisterGuest ();
	}

	public void TryCreateTeam ()
	{
		ManualSingleton<SplashRegister>.Instance.TryCreateTeam ();
	}
}
