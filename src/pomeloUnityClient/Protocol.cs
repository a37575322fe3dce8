using System;
using UnityEngine;
using System.Text;

namespace pomeloUnityClient{
	public class Protocol{
		const int HEADER = 5;

		public Protocol(){
			
		}

		/// <summary>
		/// Layout: four bytes of id with the high byte first, one byte of route length, the route,
		/// then the JSON text. For id 258 and route "a.b", the header is 00 00 01 02 03. Each header
		/// byte is one char (ISO-8859-1), so bytes above 127 survive; the sender writes them back as
		/// single bytes.
		/// </summary>
		public static string encode(int id, string route, SimpleJson.JsonObject jsonObject) {
			if (route.Length > 255)
			{
				throw new ArgumentException("route maxlength is overflow");
			}
			
			byte[] buffer = new byte[HEADER + route.Length];
			int index = 0;
			buffer[index++] = Convert.ToByte((id >> 24) & 0xFF);
			buffer[index++] = Convert.ToByte((id >> 16) & 0xFF);
			buffer[index++] = Convert.ToByte((id >> 8) & 0xFF);
			buffer[index++] = Convert.ToByte((id) & 0xFF);
			buffer[index++] = Convert.ToByte(route.Length & 0xFF);
			
			char[] routeChars = route.ToCharArray();
			
			for (int i = 0, l = routeChars.Length; i < l; i ++)
			{
				// Convert.ToByte throws OverflowException for a char above 255, so the route must
				// use single-byte characters.
				buffer[index++] = Convert.ToByte(routeChars[i]);
			}
			
			string field = String.Empty;
			
			try
			{
				field = Encoding.GetEncoding("ISO-8859-1").GetString(buffer);
			} catch (Exception)
			{
			}
			
			return field + jsonObject.ToString();
		}

	}
}
