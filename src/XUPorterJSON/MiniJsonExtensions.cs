/*
 * Extension methods route Hashtable and string-dictionary encoding, and ArrayList or Hashtable
 * decoding, through MiniJSON. A decode helper returns null when the parsed JSON has the other
 * type.
 */
using System.Collections;
using System.Collections.Generic;

namespace XUPorterJSON {

	public static class MiniJsonExtensions {
		public static string toJson( this Hashtable obj ) {
			return MiniJSON.jsonEncode( obj );
		}
		
		public static string toJson( this Dictionary<string, string> obj ) {
			return MiniJSON.jsonEncode( obj );
		}
		
		public static ArrayList arrayListFromJson( this string json ) {
			return MiniJSON.jsonDecode( json ) as ArrayList;
		}
		
		public static Hashtable hashtableFromJson( this string json ) {
			return MiniJSON.jsonDecode( json ) as Hashtable;
		}
	}
}
