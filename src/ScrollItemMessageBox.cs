using System;
using UnityEngine;

/// <summary>
/// A message box at the top of the screen.
/// </summary>
public class ScrollItemMessageBox : MonoBehaviour
{
	public void Init(MessageContent msg, bool bImmediate)
	{
		throw new NotImplementedException("Events and start options");
	}

	public void OpenAni()
	{
		throw new NotImplementedException("Events and start options");
	}

	public void SimpleCloseAni()
	{
		throw new NotImplementedException("Events and start options");
	}
}
