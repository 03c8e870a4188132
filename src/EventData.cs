using UnityEngine;

namespace CC
{
	/// <summary>
	/// An event: its message and up to three choices, each with commands and the next events.
	/// </summary>
	public class EventData
	{
		public EventKey eKey;
		public string strMsg;
		public string strDist01;
		public string strDist02;
		public string strDist03;
		public string[] arrCmd01;
		public string[] arrCmd02;
		public string[] arrCmd03;
		public EventKey[] arrSubDist01;
		public EventKey[] arrSubDist02;
		public EventKey[] arrSubDist03;
		public string[] arrCmdTerms01;
		public string[] arrCmdTerms02;
		public string[] arrCmdTerms03;
		public int[] arrCmdTermsValue01;
		public int[] arrCmdTermsValue02;
		public int[] arrCmdTermsValue03;

		public Sprite sprite
		{
			get { return Resources.Load<Sprite>("Event/" + eKey); }
		}
	}
}
