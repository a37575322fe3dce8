using System;
using System.Net.NetworkInformation;

namespace SlotNetwork
{
	[Serializable]
	public class NetworkStatus
	{

		private	string jsontext;
		private bool IsNetwokStatus = true;
		private UnityEngine.WWW check;

		/// <summary>
		/// Asks the server for the asset list at once; the answer is there a moment later.
		/// </summary>
		public NetworkStatus(string url) {
			check = new UnityEngine.WWW (url);
		}

		public string SERVERJSONTEXT
		{
			get { return jsontext;}
			set { jsontext = value;}
		}

		/// <summary>
		/// To CHECK INTERNET CONNECTION: whether the server answered the asset list, which is then
		/// SERVERJSONTEXT.
		/// </summary>
		/// <returns>The network status.</returns>
		public bool getNetworkStatus ()
		{
			IsNetwokStatus = check.isDone && check.error == null;
			jsontext = IsNetwokStatus ? check.text : null;
			return IsNetwokStatus;
		}

		/// <summary>
		/// Returns null when no server text was stored, so callers must handle null.
		/// </summary>
		public ParsersClasses.ServerJsonFile getServer ()
		{
			ParsersClasses.ServerJsonFile jsonfile = null;
			if (!String.IsNullOrEmpty (jsontext)) {
				jsonfile = new ParsersClasses.ServerJsonFile (jsontext);
			}
			return jsonfile;
		}

    
	}
}
