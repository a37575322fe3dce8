/*
 * Static helpers for plain text and byte files, plus coroutines that read through WWW and leave
 * their results in shared static fields. PathForDocumentsFile returns names unchanged, so every
 * path is used as given.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;

namespace SlotNetwork
{
	public class FileOperation
	{
		/// <summary>
		/// These three fields are shared by every caller, and the last coroutine to finish sets
		/// them.
		/// </summary>
		public static byte[] LoadedByteFile;
		public static float LoadedByteProgress;
		public static string androidstring;

		public static void WriteStringToFile (string str, string filename)
		{
			string path = PathForDocumentsFile (filename);
			// FileMode.Create truncates an existing file; WriteLine also adds a line break after
			// the text.
			FileStream fs = new FileStream (path, FileMode.Create, FileAccess.ReadWrite);
			StreamWriter writer = new StreamWriter (fs);
			writer.WriteLine (str);

			writer.Close ();
			fs.Close ();
		}

		public static string ReadStringFromFile (string filename)
		{
			string path = PathForDocumentsFile (filename);

			if (File.Exists (path)) {
				FileStream fs = new FileStream (path, FileMode.Open, FileAccess.ReadWrite);
						
				StreamReader reader = new StreamReader (fs);
				string ret = null;
				// Only the first line is returned, so a version file must hold its JSON on one
				// line; a missing file gives null.
				ret = reader.ReadLine ();

				
				reader.Close ();
				fs.Close ();
			
				return ret;
			} else {
				return null; 
			}
		}

		public static void WriteByteToFile (byte[] bytes, string filename)
		{
			string path = PathForDocumentsFile (filename);
			Debug.Log ("FILE PATH " + path);
			File.WriteAllBytes (path, bytes);
		}

		public static byte[] ReadByteFromFile (string filename)
		{
			string path = PathForDocumentsFile (filename);
			if (File.Exists (path)) {
				return File.ReadAllBytes (path);
			} else {
				return null;
			}
		}

		public static byte[] getBytesFromString (string inputString)
		{
			return Encoding.UTF8.GetBytes (inputString);
		}

		public static string ReadStringFromByteFile (string filename)
		{
			// A missing file gives null bytes, which GetString rejects with ArgumentNullException.
			return System.Text.Encoding.UTF8.GetString (ReadByteFromFile (filename));
		}

		public static IEnumerator readbyteFromStreamingAssetFolder (string path)
		{
			WWW loadbytefile = new WWW (path);

			// The loop spins without yielding until the request is done, so the bytes are stored
			// before the first yield returns.
			while (!loadbytefile.isDone) {
				LoadedByteProgress = loadbytefile.progress;
			}

			LoadedByteFile = loadbytefile.bytes;
			yield return(loadbytefile);
		}

		public static IEnumerator readStringFromAndroidStreaming (string path)
		{
			WWW loadDb = new WWW (path); 
			while (!loadDb.isDone) {

			}
			yield return(loadDb);
			// androidstring is set only when the coroutine resumes after its yield.
			androidstring = loadDb.text;
		}

		public static IEnumerator WriteByteFileInAndroid (string inputstring, string path)
		{
			WWW loadDb = new WWW (path); 
			while (!loadDb.isDone) {

			}
			yield return(loadDb);
			File.WriteAllBytes (inputstring, loadDb.bytes);
		}

		public static string PathForDocumentsFile (string filename)
		{
			return filename;
		}


	}
}
