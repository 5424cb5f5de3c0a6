using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Simple extension methods to help encoding and decoding JSON strings with the MiniJSON library.
public static class MiniJsonExtensions 
{
	// encoding
	public static string toJson( this Hashtable obj )
	{
		// The extension methods only forward to MiniJSON; the result depends on how MiniJSON
		// encodes the value types inside.
		return MiniJSON.jsonEncode( obj );
	}

	public static string toJson( this ArrayList obj )
	{
		return MiniJSON.jsonEncode( obj );
	}

	public static string toJson(this Dictionary<string, string> obj)
	{
        return MiniJSON.jsonEncode( obj );
	}



	// decoding
	public static ArrayList arrayListFromJson( this string json )
	{
		// The as-cast yields null when the JSON root is an object rather than an array, or when
		// parsing fails.
		return MiniJSON.jsonDecode( json ) as ArrayList;
	}

	public static Hashtable hashtableFromJson( this string json )
	{
		return MiniJSON.jsonDecode( json ) as Hashtable;
	}
}
