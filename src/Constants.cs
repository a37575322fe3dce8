/*
 * Holds app-wide constants, analytics event names, purchase keys and the server endpoints the game
 * uses. The static constructor sets IsTestMode, IsProduction and IsBetaProduction in that order.
 * The setters of the last two fill the private endpoint fields through SetProductionMode,
 * SetLocalMode or SetBetaProductionMode, and the read-only properties then expose those fields.
 * The endpoints therefore depend on the process environment at the time the class is first used.
 */
using UnityEngine;

public static class Constants {
		
	public const string APP_PACKAGE = "com.zenvazo.cleopatraslots";
	public const string APP_VERSION = "4";
	public const string DEVICE_TYPE = "ANDROID";
	public const string IAP_LICENSE_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
	public const int IAP_DISCONNECT_TIME = 600; //(10min)
	
	public const int NORMAL_DISCONNECT_TIME = 300; //(5min)

	public const int MAX_LEVEL_SAVED = 300;

	public const int ADS_LEVEL = 5;

	public static int[] weekendDealConcession = {10,20,30,40,50,0};
	
	public static int[] weekDaysDealConcession = {10,20,30,40,50,0};
	
	public static int DealsGap = 1;
	
	public static int MinJackpotsInADay = 8;
	
	public static int MajorJackpotsInADay = 2;

	public static int PROFILE_UPDATE_FREQUENCY = 2;
	
	//MAT
	public static string MAT_ADVERTISER_ID = "YOUR_MAT_ADVERTISER_ID";
	public static string MAT_CONVERSION_KEY = "YOUR_MAT_CONVERSION_KEY";
	public static string MAT_PACKAGE_NAME = "com.zenvazo.slotscleopatrariches";
	
	public static bool IS_DELEGATE = true;	
	public static bool IS_DEBUG_MODE = false;
	public static bool IS_EXISTING_USER = false;

	public enum CustomEvents
	{
		IAPMade, 
		IAPMade_IOS,
		LaterBtnPressed,
		NeverBtnPressed,
		RateBtnPressed, 
		GiftReceived,
		GiftReceived_IOS,
		GiftSent,
		MiniGameStart,
		MiniGameStart_IOS,
		FreeSpinStart,
		FreeSpinStart_IOS,
		MachinePlayed,
		MachinePlayed_IOS,
		LevelClear,
		LevelClear_IOS,
	}
	public static long[] actualDefaultValues = {60000000, 130000000, 300000000, 700000000, 1400000000, 20000000};
	/// <summary>
	/// For each index, givenDefaultValues divided by actualDefaultValues gives 1.2, 1.2, 1.3, 1.4,
	/// 1.5 and 2, in order.
	/// </summary>
	public static long[] givenDefaultValues = {72000000, 156000000, 390000000, 980000000, 2100000000, 40000000};
	

	//IAP	
	public enum IAPKeys{
			coinscl_1, 
			coinscl_2, 
			coinscl_3,
			coinscl_4, 
			coinscl_5, 
			coinscl_6
	}
	

	/// <summary>
	/// The static constructor overwrites this initial value, because assigning IsTestMode = false
	/// sets mode to string.Empty.
	/// </summary>
	private static string mode = "TEST : ";
	

	private static bool isTestMode = false;
	/// <summary>
	/// The static constructor reassigns this through the IsProduction setter, which is what fills
	/// the endpoint fields. The initializer alone sets none of them.
	/// </summary>
	private static bool isProduction = true;
	
    public static string gateServerURL ;
    private static string gateServerPort;
    
	private static string httpAPIUrl;
	
	private static string apiEndPoint;
	
	private static string apiAccessToken;

	private static string maintainenceServerURL;

	private static bool testMathModel = false;

	private static bool loadMachinesFromResources = true;

	private static bool isBetaProduction = false;

	private static bool unlockAllMachines = false;
	
	private static bool checkGiftedFreeSpins = false;

	static Constants()
	{
		IsTestMode = false;
		// The setting SLOTS_SERVER (the stand-in game server, README) runs the game in local mode against it.
		IsProduction = System.Environment.GetEnvironmentVariable("SLOTS_SERVER") == null;
		// Assigning false only stores the flag, because the setter calls SetBetaProductionMode
		// only for true. The endpoints chosen by IsProduction therefore stay in place.
		IsBetaProduction = false;
	}

	/// <summary>
	/// Each of the three mode methods assigns all six endpoint fields, so switching modes leaves no
	/// value from an earlier mode.
	/// </summary>
	private static void SetProductionMode()
	{				
		httpAPIUrl = "rails.slotsbackend.example";
		
		gateServerPort = "3014";
		
		apiEndPoint = "https://" + httpAPIUrl + "/api/v1/";			
		
		apiAccessToken = "YOUR_API_ACCESS_TOKEN";	
		
		maintainenceServerURL = "https://maintenance.slotsbackend.example/api/v1/games/slot.json";

        gateServerURL = "gate.slotsbackend.example";
	}

	private static void SetBetaProductionMode()
	{		
		
		httpAPIUrl = "beta.slotsapi.example";
		
		gateServerPort = "3014";
		
		apiEndPoint = "https://" + httpAPIUrl + "/api/v1/";			
		
		apiAccessToken = "YOUR_API_ACCESS_TOKEN";	
		
		maintainenceServerURL = "https://maintenance.slotsbeta.example/api/v1/games/slot.json";

        gateServerURL = "beta.slotsapi.example";
	}
	
	private static void SetLocalMode()
	{			
		// SLOTS_SERVER is "host" or "host:gatePort:apiPort:maintenancePort"; ports left out are 3014, 3000, 3003.
		string[] server = (System.Environment.GetEnvironmentVariable("SLOTS_SERVER") + ":3014:3000:3003").Split(':');

		// The default ports are appended after the user's parts, so a partial value shifts them.
		// Example: "devbox" splits into devbox, 3014, 3000 and 3003. By contrast, "devbox:4000"
		// gives gate port 4000, API port 3014 and maintenance port 3000, and any parts after index
		// 3 are ignored.
		httpAPIUrl = server[0];
		
		gateServerPort = server[1];
		
		// HTTP_API_URL reads httpAPIUrl, so this line must stay after the httpAPIUrl assignment
		// above.
		apiEndPoint = "http://" + HTTP_API_URL + ":" + server[2] + "/api/v1/";			
		
		apiAccessToken = "YOUR_LOCAL_API_ACCESS_TOKEN";		
		
		maintainenceServerURL = "http://" + server[0] + ":" + server[3] + "/api/v1/games/slot.json";

		gateServerURL = server[0];
	}
			
	public static string GATE_SERVER_URL
	{
		get
		{
			return gateServerURL;
		}
	}
	public static string GATE_SERVER_PORT
	{
		get
		{
			return gateServerPort;
		}
	}
	public static string HTTP_API_URL
	{
			get
			{
				return httpAPIUrl;
			}
	}
	
	
	
	public static string MODE {
		get
		{
			return mode;
		}
	}

	public static string API_END_POINT {
		get
		{
			return apiEndPoint;
		}
	}

	public static string API_ACCESS_TOKEN {
		get
		{
			return apiAccessToken;
		}
	}

	public static string MAINTAINENCESERVER_URL {
		get
		{
			return maintainenceServerURL;
		}
	}

	public static bool TestMathModel {
		get
		{
			return testMathModel;
		}
	}

	public static bool LoadMachinesFromResources {
		get
		{
			return loadMachinesFromResources;
		}
	}

	public static bool IsTestMode {
		
		get
		{
			return isTestMode;
		}   
		// Besides storing the flag, the setter switches the MODE prefix between "TEST : " and an
		// empty string.
		set
		{
			isTestMode = value;
			if(value == true)
			{
				mode = "TEST : ";	
			}
			else
			{
				mode = string.Empty;
			}			
		}   
	}
	
	public static bool UnlockAllMachines {		
		get
		{
			return unlockAllMachines;
		}
	}
	
	public static bool IsProduction {
		
		get
		{
			return isProduction;
		}   
		// Each assignment reruns a mode method and rewrites every endpoint field. True selects
		// production and false always takes the local path, so a later assignment also undoes a
		// beta setup.
		set
		{
			isProduction = value;
			if(value == true)
			{
				SetProductionMode();
			}

			else
			{
				SetLocalMode();
			}			
		}   
	}
	
	public static bool IsBetaProduction{
		get
		{
			return isBetaProduction;
		}
		set
		{
			isBetaProduction = value;
			if(isBetaProduction)
			{
				SetBetaProductionMode();
			}
		}
	}
	
	public static bool CheckGiftedFreeSpins {
		
		get
		{
			return checkGiftedFreeSpins;
		}
	}
}
