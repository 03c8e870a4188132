// Stand-in for the Google Play Games sign-in and cloud service manager. Not the service: no account
// can sign in here, so it signs nobody in, and the cloud copy of the run is a file in the data folder.
using System.IO;
using UnityEngine;

public class GPGSMgr : MonoBehaviour
{
	public static GPGSMgr single;
	// The signed-in account; nobody signs in here.
	public static string strUserID = "";

	static string strCloudPath
	{
		get { return Path.Combine(Application.persistentDataPath, "cloud.bin"); }
	}

	void Awake()
	{
		single = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>The sign-in service is not here: nobody is signed in.</summary>
	public void InitializeGPGS()
	{
		Debug.Log("GPGS: no sign-in service, nobody signed in");
	}

	// Nobody is signed in, so any account's copy is let through.
	public bool CheckUserID(string strID)
	{
		return true;
	}

	// No achievements service: nothing to report to.
	public void CheckAchievement()
	{
	}

	/// <summary>Uploads the run: the cloud copy is the bytes SaveManager gives.</summary>
	public void SaveToCloud()
	{
		File.WriteAllBytes(strCloudPath, SaveManager.GetSaveData());
		Debug.Log("GPGS: the run is saved to the cloud");
	}

	/// <summary>Downloads the cloud copy into the page that offers it; with no copy the load fails.</summary>
	public void LoadFromCloud()
	{
		UIMgr.AddPage("PopupCloudData");
		SaveManager.GetLoadData(File.Exists(strCloudPath) ? File.ReadAllBytes(strCloudPath) : null);
	}

	public void OnCloudLoadFailed(string strMsg)
	{
		if (PopupCloudData.obj != null)
			UIMgr.RemovePopup(PopupCloudData.obj);
		Debug.Log("GPGS: cloud load failed " + strMsg);
	}
}
