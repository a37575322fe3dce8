/*
 * Small string defaults and a serializable record of one machine's installed and current part
 * versions, as read from and written to its version file.
 */
using System;
using System.Collections.Generic;

namespace ParsersClasses
{
	public class ParseLib
	{
		public ParseLib ()
		{
            
		}

		public static String getNullOrEmptyString (String _value)
		{
			// Null and empty both become empty; any other value is returned as is.
			if (String.IsNullOrEmpty (_value)) {
				return String.Empty;
			} else
				return _value;
		
		}

		public static String getNullOrEmptyInt (String _value)
		{
			// Gives the text 0 for null or empty; other text is returned unchecked, even when it
			// is not a number.
			if (String.IsNullOrEmpty (_value)) {
				return "0";
			} else
				return _value;
		}
	}

	/// <summary>
	/// The lists hold every installed name of each part; the current fields name the one in use.
	/// </summary>
	[Serializable]
	public class SlotVersion
	{
		public Int32 machine_number;
		public List<String> mathversions;
		public List<String> assetversions;
		public List<String> minigameversions;
		public String currentmathmodelversion;
		public String CurrentMiniMathModel;
		public String currentassetversion;

		/// <summary>
		/// The lists are stored by reference.
		/// </summary>
		public SlotVersion (int _machine_number, List<String> _game_math_versions, List<String> _asset_versions, List<String> _minigame_math_versions, String _current_math_model_version, String _current_mini_model_version, String _current_asset_version)
		{
			machine_number = _machine_number;
			mathversions = _game_math_versions;
			assetversions = _asset_versions;
			minigameversions = _minigame_math_versions;
			currentmathmodelversion = _current_math_model_version;
			currentassetversion = _current_asset_version;
			CurrentMiniMathModel = _current_mini_model_version;
			
		}
		
		/// <summary>
		/// Leaves all three lists null, so callers assign them, as isFirstMachineWithFirstVersion
		/// does.
		/// </summary>
		public SlotVersion (int _machine_number)
		{
			machine_number = _machine_number;
		}

    
	}
}
