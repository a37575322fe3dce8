/*
 * Extension helpers that cut a file name from a URL and strip its extension, plus a list
 * membership test that returns false for a null list.
 */
using System;
using System.Collections.Generic;
using ParsersClasses;
using UnityEngine;

namespace SlotNetwork
{
    public static class SlotUtils
    {
        public static string getFileNameFromUrl(this string fileurl)
        {
            int lastindex = fileurl.LastIndexOf("/");
            // Returns the text after the last slash: a/b/c.json gives c.json; no slash, or one
            // only at index 0, gives an empty string.
            if (lastindex > 0)
            {
                return fileurl.Substring(lastindex + 1);
            }
            else
            {
                return string.Empty;
            }
        }

        public static string removeExtensionFromFile(this string filename)
        {
            // Drops text from the last dot: Bundle.unity3d gives Bundle, and a name without a dot
            // is returned as is.
            int dotIndex = filename.LastIndexOf('.');
            if (dotIndex < 0)
            {
                return filename;
            }
            return filename.Substring(0, dotIndex);
        }

        public static bool isMatch<T>(List<T> data_list, T value)
        {
            if (data_list != null)
            {
                return data_list.Contains(value);
            }
            else
            {
                return false;
            }
        }
    }
}
