/*
 * Describes the server's asset bundles for one machine. One constructor only builds the request
 * URL for a machine number. The other parses the server's reply into three ServerModelVersion
 * records, for the math model, graphic asset and mini game bundles. ServerJSONParse picks each
 * bundle out of the reply array by its bundle_type, and setJSONFile copies that bundle's fields
 * out through ref parameters.
 */
using UnityEngine;
using SlotNetwork;

namespace ParsersClasses
{
    [System.Serializable]
    public class ServerJsonFile
    {
        public string url = string.Empty;
        public ServerModelVersion mathversion;
        public ServerModelVersion assetversion;
        public ServerModelVersion miniversion;

        public ServerJsonFile(int machinenumber)
        {
            url = getURL(machinenumber);
            // Only the part before '?' is logged, so the access token in the query string stays
            // out of the log.
            Debug.Log("URL " + url.Split('?')[0]);
        }

        /// <summary>
        /// This path leaves url empty, so getJSONURL returns an empty string for an instance built
        /// from JSON.
        /// </summary>
        public ServerJsonFile(string _jsonstring)
        {
            ServerJSONParse(_jsonstring);
        }

        public string getURL(int machinenumber)
        {
            return Constants.API_END_POINT + "/machines/" + machinenumber + "/assets?token=" + Constants.API_ACCESS_TOKEN;
        }

        public string getJSONURL()
        {
            return url;
        }

        public void ServerJSONParse(string jsonstring)
        {
            JSONObject _js = new JSONObject(jsonstring);
            mathversion = new ServerModelVersion();
            JSONObject matfile = null;
            JSONObject gameassetfile = null;
            JSONObject minigamefile = null;
            // If two entries share a bundle_type, the later one wins, and an entry with any other
            // type is ignored.
            for (int i = 0; i < _js.Count; i++)
            {
                if (_js[i].GetField("bundle_type").str == "MATH_MODEL_ASSET")
                {
                    matfile = _js[i];
                }
                if (_js[i].GetField("bundle_type").str == "GRAPHIC_ASSET")
                {
                    gameassetfile = _js[i];
                }
                if (_js[i].GetField("bundle_type").str == "MINI_GAME_ASSET")
                {
                    minigamefile = _js[i];
                }
            }

            setJSONFile(matfile, ref mathversion.version, ref mathversion.filesize, ref mathversion.downloadurl, ref mathversion.fileupdatedat, ref mathversion.filename);

            miniversion = new ServerModelVersion();
            setJSONFile(minigamefile, ref miniversion.version, ref miniversion.filesize, ref miniversion.downloadurl, ref miniversion.fileupdatedat, ref miniversion.filename);

            assetversion = new ServerModelVersion();
            setJSONFile(gameassetfile, ref assetversion.version, ref assetversion.filesize, ref assetversion.downloadurl, ref assetversion.fileupdatedat, ref assetversion.filename);
        }

        /// <summary>
        /// When file is null, as when a bundle type is absent from the reply, version and filesize
        /// become 0 and the two strings become empty. filename is left untouched, so it stays null
        /// on a fresh ServerModelVersion.
        /// </summary>
        public void setJSONFile(JSONObject file, ref int version, ref long filesize, ref string downloadurl, ref string fileupdatedat, ref string filename)
        {
            if (file != null)
            {
                version = int.Parse(file.GetField("version").str);

                // A JSON null size is stored as 0. Any other value is converted from its printed
                // text, so 2048 becomes 2048L, and non-numeric text throws.
                if (file.GetField("file_file_size").ToString() == "null")
                {
                    filesize = 0;
                }
                else
                {
                    filesize = System.Convert.ToInt64(file.GetField("file_file_size").ToString());
                }
                fileupdatedat = file.GetField("file_updated_at").str;

                string url = file.GetField("url").str;

                filename = url.getFileNameFromUrl().removeExtensionFromFile();
                // The file name is taken from the bare url before the token is appended, so the
                // token never ends up in filename.
                downloadurl = url + "?token=" + Constants.API_ACCESS_TOKEN;
            }
            else
            {
                version = 0;
                filesize = 0;
                downloadurl = string.Empty;
                fileupdatedat = string.Empty;
            }
        }
    }


    [System.Serializable]
    public class ServerModelVersion
    {
        public int version;
        public long filesize;
        public string downloadurl;
        public string fileupdatedat;
        public string filename;

        public ServerModelVersion()
        {

        }
    }

}
