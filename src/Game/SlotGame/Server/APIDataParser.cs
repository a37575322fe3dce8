/*
 * Converts loosely typed JSON values into ints, longs, floats, doubles and strings, treating null,
 * an empty string and the text "null" in any letter case as missing. The numeric parsers return -1
 * for a missing value and ParseString returns null. APIOperationData is the plain carrier that
 * APIBroadcastsHandler builds for each queued broadcast.
 */
using System;
using System.Globalization;
using SimpleJson;

namespace Game.SlotGame.Server
{
    /// <summary>
    /// Class used to help parse JSON string data
    /// </summary>
    public sealed class APIDataParser
    {
        public APIDataParser()
        {
        }

        /// <summary>
        /// Parses the JSON int.
        /// </summary>
        /// <returns>The JSON int.</returns>
        /// <param name="data">Data.</param>
        public static int ParseInt(object data)
        {
            // Unparsable text also yields -1 here, so "abc" and a missing value look the same to
            // the caller. ParseLong, ParseFloat and ParseDouble throw on such text instead.
            if (data != null && data.ToString().Length > 0 && data.ToString().ToLower() != "null")
            {
                int val;
                if (!Int32.TryParse(data.ToString(), out val))
                {
                    return (-1);
                }
                return(val);
            }
            return -1;
        }

        public static Int64 ParseLong(object data)
        {
            if (data != null && data.ToString().Length > 0 && data.ToString().ToLower() != "null")
            {
				Int64 val = Convert.ToInt64(data.ToString());
                return(val);
            }
            return -1;
        }

        /// <summary>
        /// Parses the JSON float.
        /// </summary>
        /// <returns>The JSON float.</returns>
        /// <param name="data">Data.</param>
        public static float ParseFloat(object data)
        {
            if (data != null && data.ToString().Length > 0 && data.ToString().ToLower() != "null")
            {
                // Both the conversion to text and the parse use the invariant culture, so "1.5"
                // reads as 1.5 even where the device locale uses a comma as the decimal separator.
                float val = float.Parse(Convert.ToString(data, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                return (val);
            }
            return -1.0f;
        }

        /// <summary>
        /// Parses the JSON double.
        /// </summary>
        /// <returns>The JSON double.</returns>
        /// <param name="data">Data.</param>
        public static double ParseDouble(object data)
        {
            if (data != null && data.ToString().Length > 0 && data.ToString().ToLower() != "null")
            {
                double val = double.Parse(Convert.ToString(data, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                return (val);
            }
            // The float literal -1.0f widens exactly to -1.0, so the missing-value result matches
            // ParseFloat's.
            return -1.0f;
        }

        public static string ParseString(object data) {
			JSONObject jsonData = null;
			if (data != null) {
				// Only an exact JSONObject takes the branch below, and its str field is preferred.
				// When str is null or empty, the object's ToString text is returned, unless that
				// text is itself empty or "null".
				if (data.GetType () == typeof(JSONObject)) {
					jsonData = (JSONObject)data;
				}
				if (jsonData == null) {
					if (data != null && data.ToString ().Length > 0 && data.ToString ().ToLower () != "null") {
						return data.ToString ();
					}
				} else {
					if (jsonData.str != null && jsonData.str.Length > 0) {
						return jsonData.str;
					} else if (data != null && data.ToString ().Length > 0 && data.ToString ().ToLower () != "null") {
						return data.ToString ();
					}
				}
			}
			// A missing value is signalled by null, not an empty string, so callers must check for
			// null before using the result.
			return null;
		}
    }

    /// <summary>
    /// Pairs a broadcast route and its raw body with the Operations value chosen for it. The body
    /// is stored as received, without parsing.
    /// </summary>
    public class APIOperationData
    {
        public object data;
        public Operations operation;
        public string route;

        public APIOperationData(string route, object data, Operations operation)
        {
            this.route = route;
            this.data = data;
            this.operation = operation;
        }
    }
}
