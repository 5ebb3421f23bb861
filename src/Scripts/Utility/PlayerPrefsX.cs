/*
 * Persists bools, Vector3 values and int, float and string arrays in Unity PlayerPrefs, which
 * stores only ints, floats and strings. Bools become 1 or 0. Arrays and vectors become one string
 * joined by a separator, which is split and parsed back on read. Setters return false instead of
 * writing when the array is empty or the store throws. Getters return an empty array, or one
 * filled with a default, when the key is absent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[Serializable]
public class PlayerPrefsX : MonoBehaviour
{
    public static void SetBool( string name, bool value )
    {
        PlayerPrefs.SetInt( name, value ? 1 : 0 );
    }
 
    public static bool GetBool( string name )
    {
        // Any stored value other than 1 reads as false, including the 0 that GetInt yields for a
        // missing key.
        return PlayerPrefs.GetInt( name ) == 1 ? true : false;
    }
    public static bool GetBool( string name, bool defaultValue )
    {
        // HasKey tells a stored false apart from an absent key, which GetBool alone cannot.
        return PlayerPrefs.HasKey( name ) == false ? defaultValue : GetBool( name );
    }
 
    public static bool SetVector3( string key, Vector3 vector )
    {
        return SetFloatArray(key, new float[]{vector.x, vector.y, vector.z});
    }
 
    public static Vector3 GetVector3( string key )
    {
        float[] vals = GetFloatArray(key);     
        // A missing key gives an empty array and so Vector3.zero; values past the third are
        // ignored.
        return vals.Length < 3 ? Vector3.zero : new Vector3(vals[0], vals[1], vals[2]);
    }
   
    public static bool SetIntArray(string key, int[] intArray) 
    {
	    // An empty array leaves any earlier value under the key untouched.
	    if(intArray.Length == 0) return false;
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        int i;
        // Stops one short so the last value is appended without a trailing separator; for example,
        // {3, 7, 9} is stored as "3|7|9".
        for(i=0; i<(intArray.Length-1); i++)
            builder.Append(intArray[i]).Append("|");
        builder.Append(intArray[i]);
        try
        { 
            PlayerPrefs.SetString(key, builder.ToString());
        }
        catch(Exception)
        { 
            return false;
        }
        return true;
    }
 
    public static int[] GetIntArray(string key)
    {
        if(PlayerPrefs.HasKey(key)) {
            string[] values = PlayerPrefs.GetString(key).Split( '|' );
            int[] intValues = new int[values.Length];
            // int.Parse throws FormatException on any non-integer piece, including the single
            // empty piece that a stored empty string splits into.
            for(int i=0; i<values.Length; i++) intValues[i] = int.Parse(values[i]);
            return intValues;
        }
        return new int[0];
    }
 
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {   
        // A stored key wins even if its length differs from defaultSize.
        if(PlayerPrefs.HasKey(key)) return GetIntArray(key);
        int[] intValues = new int[defaultSize];
        for(int i=0; i<defaultSize; i++) intValues[i] = defaultValue;
        return intValues;
    }	
 
    public static bool SetFloatArray(string key, float[] floatArray) 
    {
	    if(floatArray.Length == 0) return false;
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        int i;
        // Floats are written as text in the current culture and parsed back with the culture in
        // effect at read time.
        for(i=0; i<(floatArray.Length-1); i++) 
            builder.Append(floatArray[i] + "|");
        builder.Append(floatArray[i]);
        try
        { 
            PlayerPrefs.SetString( key, builder.ToString() );
        }
        catch(Exception) 
        { 
            return false; 
        }
        return true;
    }
	
    public static float[] GetFloatArray(string key)
    {   
        if(PlayerPrefs.HasKey(key)) {
            string[] values = PlayerPrefs.GetString(key).Split('|');
            float[] floatValues = new float[values.Length];
            for(int i=0; i<values.Length; i++) floatValues[i] = float.Parse(values[i]);
            return floatValues;
        }
        return new float[0];
    }
 
    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if(PlayerPrefs.HasKey(key)) return GetFloatArray(key);
        float[] floatValues = new float[defaultSize];
        for(int i=0; i<defaultSize; i++) floatValues[i] = defaultValue;
        return floatValues;
    }
 
    public static bool SetStringArray(string key, string[] stringArray, char separator)
    {	
        if(stringArray.Length == 0) return false;
        try
        {
            // An element that contains the separator comes back as more than one element.
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch(Exception)
        {
            return false;
        }
        return true;
    }
 
    public static bool SetStringArray(string key, string[] stringArray)
    {
        return SetStringArray(key, stringArray, '\n');
    }
 
    public static string[] GetStringArray( string key, char separator )
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key).Split(separator) : new string[0];
    }
 
    public static string[] GetStringArray( string key )
    {
        // Splits on the same newline that the two-argument SetStringArray joins with.
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key).Split('\n') : new string[0];
    }
 
    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if(PlayerPrefs.HasKey(key)) return PlayerPrefs.GetString(key).Split(separator);
        string[] stringValues = new string[defaultSize];
        for(int i=0; i<defaultSize; i++) stringValues[i] = defaultValue;
        return stringValues;
    }
 
    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
	    return GetStringArray(key, '\n', defaultValue, defaultSize);
	}
}
