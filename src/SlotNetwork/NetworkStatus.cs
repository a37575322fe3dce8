using System;
using System.Net.NetworkInformation;

namespace SlotNetwork
{
	[Serializable]
	public class NetworkStatus
	{

		private	string jsontext;
		private bool IsNetwokStatus = true;

		public NetworkStatus() {

		}

		public string SERVERJSONTEXT
		{
			get { return jsontext;}
			set { jsontext = value;}
		}

		/// <summary>
		/// To CHECK INTERNET CONNECTION
		/// </summary>
		/// <returns>The network status.</returns>
		public bool getNetworkStatus ()
		{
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
