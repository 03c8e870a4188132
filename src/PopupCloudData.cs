using System;
using UnityEngine;

/// <summary>
/// The page that offers to load the cloud save.
/// </summary>
public class PopupCloudData : UIPage
{
	public enum State
	{
		eCloudLoadReady,
	}

	public static PopupCloudData obj;

	public void SetState(State eState)
	{
		throw new NotImplementedException("Cloud save and load through the sign-in service's stand-in");
	}
}
