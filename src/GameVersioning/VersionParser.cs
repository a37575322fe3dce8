/*
 * Reads version lists from JSON text into Version records: VersParser does the shared parsing, and
 * three subclasses each read one extra active-version field. Each subclass constructor first calls
 * getAssetVersioning, which parses the text and keeps the parsed object in _js. Only then does it
 * call getJSONObject to read its own field, so the two calls must stay in that order. A field
 * whose text is not an integer makes int.Parse throw out of the constructor.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ParsersClasses;


namespace GameVersioning
{
    /*
     * A versioning Interface to define the behaviour that an any Versioning must Possess
     */

    public abstract class VersionParser
    {

        /*
         * Returns  a list for all versions parsed from a JSon string
         */
        public abstract List<Version> getAssetVersioning(string jsonstring);

        /*
         * Get abstractaion of the JSON object used to parse the string 
         */
        public abstract JSONObject getJSONObject();

        /*
         *  Method To Print all versions to cosole
         */
        public abstract void PrintVersions(List<Version> versions);


    }

    /// <summary>
    /// Holds one entry of the versions array: for {"id":42,"version":1}, id becomes 42 and version
    /// becomes 1.
    /// </summary>
    [System.Serializable]
    public class Version
    {
        public int id;
        public int version;

    }

    /*
     * Method to parse all versions with this format {"active_game_asset_version_id":11,"versions":[{"id":42,"version":1},{"id":43,"version":2},{"id":44,"version":3},{"id":118,"version":4},{"id":120,"version":5},{"id":121,"version":6},{"id":124,"version":7},{"id":128,"version":8},{"id":129,"version":9},{"id":130,"version":10},{"id":134,"version":11}]}
     * 
     */
    public class VersParser : VersionParser
    {
        /// <summary>
        /// Holds the object from the latest getAssetVersioning call. It stays null until that
        /// method runs, and each later call replaces it.
        /// </summary>
        JSONObject _js;

        public VersParser()
        {

        }

        public override List<Version> getAssetVersioning(string jsonstring)
        {
            List<Version> versions = new List<Version>();
            _js = new JSONObject(jsonstring);

            JSONObject verionsobject = _js.GetField("versions");

            Debug.Log("Version Object string " + verionsobject.ToString());

            // Entries are kept in array order, and duplicate entries in the JSON are not merged.
            for (int i = 0; i < verionsobject.Count; i++)
            {
                Version v = new Version();
                // id and version are bare numbers, read via ToString.
                v.id = int.Parse(verionsobject[i].GetField("id").ToString());
                v.version = int.Parse(verionsobject[i].GetField("version").ToString());
                versions.Add(v);
            }
            return versions;
        }

        public override JSONObject getJSONObject()
        {
            return _js;
        }

        public override void PrintVersions(List<Version> versions)
        {
            foreach (Version v in versions)
            {
                Debug.Log("ID " + v.id + " , Versions " + v.version);
            }
        }

    }

    [System.Serializable]
    public class AssetVersions : VersParser
    {
        public int active_asset_version;
        public List<Version> versions;

        public AssetVersions(string json_string)
        {
            versions = getAssetVersioning(json_string);
            PrintVersions(versions);
            // Reads active_game_asset_version_id from the object parsed two lines above; with the
            // sample text in the comment on VersParser it would be 11. This is the only subclass
            // that also logs its list through PrintVersions.
            active_asset_version = int.Parse(getJSONObject().GetField("active_game_asset_version_id").ToString());
        }


    }

    [System.Serializable]
    public class MiniGameAssetVersion : VersParser
    {
        public int active_asset_id;
        public List<Version> versions;


        public MiniGameAssetVersion(string jsonstring)
        {
            versions = getAssetVersioning(jsonstring);
            // The active field name differs per subclass: active_asset_id here,
            // active_math_model_version_id for the math model and active_game_asset_version_id for
            // game assets.
            active_asset_id = int.Parse(getJSONObject().GetField("active_asset_id").ToString());
        }

    }

    [System.Serializable]
    public class MathModelAssetVerion : VersParser
    {
        public List<Version> versions;
        public int active_math_model_version;

        public MathModelAssetVerion(string jsonstring)
        {
            versions = getAssetVersioning(jsonstring);
            active_math_model_version = int.Parse(getJSONObject().GetField("active_math_model_version_id").ToString());
        }
    }


}
