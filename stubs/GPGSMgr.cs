// Stand-in for the Google Play Games sign-in and cloud service manager. Not the service: no account
// can sign in here, so it signs nobody in.
using UnityEngine;

public class GPGSMgr : MonoBehaviour
{
	public static GPGSMgr single;
	// The signed-in account; nobody signs in here.
	public static string strUserID = "";

	void Awake()
	{
		single = this;
	}

	/// <summary>The sign-in service is not here: nobody is signed in.</summary>
	public void InitializeGPGS()
	{
		Debug.Log("GPGS: no sign-in service, nobody signed in");
	}

	// Nobody is signed in, so no account matches.
	public bool CheckUserID(string strID)
	{
		return false;
	}

	// No achievements service: nothing to report to.
	public void CheckAchievement()
	{
	}

	public void OnCloudLoadFailed(string strMsg)
	{
		Debug.Log("GPGS: cloud load failed " + strMsg);
	}
}
