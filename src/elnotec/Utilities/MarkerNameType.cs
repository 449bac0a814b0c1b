using UnityEngine;

namespace elnotec.Utilities
{

    /// <summary>
    /// Wraps the string with its corresponding int for memory-lite string comparisons
    /// </summary>
    [System.Serializable]
    public struct MarkerNameType
    {
        [HideInInspector] public MarkerType type;
#pragma warning disable 169
        [HideInInspector]
        public int hash;
#pragma warning restore 169
        [HideInInspector] public string name;

        /// <summary>
        /// Enum.GetNames orders names by value, so a name's position equals its value only when
        /// values run from 0 without gaps.
        /// </summary>
        public static string[] enumNames = System.Enum.GetNames(typeof(MarkerType));
        
        public MarkerNameType(MarkerType vitalType)
        {
            type = vitalType;
            name = System.Enum.GetName(typeof(MarkerType), vitalType);
            hash = name.GetHashCode();
        }

        public MarkerNameType(string name)
        {
            // Matching is exact and case-sensitive.
            type = (MarkerType)NameTypeUtils.GetVitalTypeForName(name, enumNames);
            this.name = name;
            // name must not be null, since its hash is taken here.
            this.hash = name.GetHashCode();
        }

        public override string ToString()
        {
            return "NameType: " + type + " " + name + " " + hash;
        }

    }

    public static class NameTypeUtils
    {
        /// <summary>
        /// Compares the string against an enum parsing to convert to enum name. If no match is found a 1 is returned for None.;
        /// </summary>
        public static int GetVitalTypeForName(string name, string[] enumNames)
        {
            for (int i = 0; i < enumNames.Length; ++i)
            {
                if (name == enumNames[i])
                    return i;
            }

            // An unmatched name yields 1, not 0.
            return 1;
        }
    }
}
