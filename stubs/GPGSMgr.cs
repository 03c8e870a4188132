// Stand-in for the Google Play Games sign-in and cloud service manager. Not the service: no account
// can sign in here, so it signs nobody in.
using UnityEngine;

public class GPGSMgr : MonoBehaviour
{
	public static GPGSMgr single;

	void Awake()
	{
		single = this;
	}

	/// <summary>The sign-in service is not here: nobody is signed in.</summary>
	public void InitializeGPGS()
	{
		Debug.Log("GPGS: no sign-in service, nobody signed in");
	}
}
