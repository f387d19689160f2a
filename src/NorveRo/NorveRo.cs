/*
 * Extension methods that turn a bool into string, int, float or double form, and that read typed
 * values from nested Hashtable and ArrayList data. The Hashtable and list readers return null when
 * a value has another type, so callers walking decoded data must check each step.
 */
namespace NorveRo
{
    using System;
    using System.Collections;

    #region Bool Extensions

    public static class BoolExtensions
    {
        /// <summary>
        /// Gives "1" or "0", not the "True" or "False" of bool.ToString.
        /// </summary>
        public static String MakeString(this bool aBool)
        {
            if (aBool)
                return "1";
            return "0";
        }

        public static int MakeInt(this bool aBool)
        {
            if (aBool)
                return 1;
            return 0;
        }

        public static bool MakeBool(this bool aBool)
        {
            return aBool;
        }

        public static float MakeFloat(this bool aBool)
        {
            if (aBool)
                return 1.0f;
            return 0.0f;
        }

        public static double MakeDouble(this bool aBool)
        {
            if (aBool)
                return 1.0d;
            return 0.0d;
        }
    }
    #endregion  // Bool Extensions

    #region Hashtable Extensions

    // A table read from JSON or XML (MiniJSON, SimpleXmlImporter): a missing key gives null.
    public static class HashtableExtensions
    {
        public static String GetString(this Hashtable aTable, string aKey)
        {
            // A key stored with a null value and a missing key both end up here as null.
            object value = aTable[aKey];
            if (value == null)
                return null;
            return value.ToString();
        }

        public static ArrayList GetArrayList(this Hashtable aTable, string aKey)
        {
            // The 'as' cast gives null when the value is a string, Hashtable or other
            // non-ArrayList.
            return aTable[aKey] as ArrayList;
        }

        public static String JsonString(this Hashtable aTable)
        {
            return MiniJSON.jsonEncode(aTable);
        }
    }
    #endregion  // Hashtable Extensions

    #region ArrayList Extensions

    public static class ArrayListExtensions
    {
        public static Hashtable GetHashtable(this ArrayList aList, int aIndex)
        {
            // An index outside the list throws rather than returning null.
            return aList[aIndex] as Hashtable;
        }
    }
    #endregion  // ArrayList Extensions

}
