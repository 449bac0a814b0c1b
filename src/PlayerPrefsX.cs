/*
 * Stores Vector3 values and bool, int, float and string arrays in Unity's PlayerPrefs by turning
 * each into one string under the given key. Number and bool arrays are joined with '|', and string
 * arrays with a chosen separator or '\n'; each getter reads the string back and splits it on the
 * same character. Setters return false for an empty array or when PlayerPrefs.SetString throws,
 * and write nothing in the empty case. Getters return an empty array for a missing key, while the
 * overloads with defaultValue and defaultSize build a filled array instead.
 */
using UnityEngine;
using System.Text;


public static class PlayerPrefsX
{
    /// <summary>
    /// Written as a three-element float array, so GetFloatArray on the same key returns {x, y, z}.
    /// </summary>
    public static bool SetVector3(string key, Vector3 vector)
    {
        return SetFloatArray(key, new[] { vector.x, vector.y, vector.z });
    }

    /// <summary>
    /// 带约束的Vector3的Get值，如果目标值储存不存在，会自动返回原点坐标(0,0,0)
    /// </summary>
    public static Vector3 GetVector3(string key)
    {
        var arr = GetFloatArray(key);
        // A missing key yields an empty array, so this returns (0,0,0); a stored array longer than
        // three keeps only its first three values.
        return arr.Length < 3 ? Vector3.zero : new Vector3(arr[0], arr[1], arr[2]);
    }

    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // Nothing is written for an empty array, so an earlier value under the key stays in place.
        if (boolArray.Length == 0) return false;
        var stringBulder = new StringBuilder();
        // The loop stops one short and the last element is appended after it, so separators fall
        // only between elements: {true, false, true} becomes "True|False|True".
        for (var i = 0; i < boolArray.Length - 1; i++)
        {
            stringBulder.Append(boolArray[i]).Append("|");
        }
        stringBulder.Append(boolArray[boolArray.Length - 1]);
        // Any exception from SetString becomes a false result instead of reaching the caller.
        try
        {
            PlayerPrefs.SetString(key, stringBulder.ToString());
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 获取一个bool[]的值，如果目标值在本地找不到，将返回一个size. = 0的空数组 请用GetBoolArray(key, defaultValue, defaultSize);
    /// </summary>
    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // "|"[0] is the char '|', matching the separator the setters write.
            var tempString = PlayerPrefs.GetString(key).Split("|"[0]);
            var tempBool = new bool[tempString.Length];
            for (var i = 0; i < tempString.Length; i++)
            {
                // Convert.ToBoolean accepts "True" and "False" in any case; any other piece, such
                // as text saved under this key by another setter, throws FormatException.
                tempBool[i] = System.Convert.ToBoolean(tempString[i]);
            }

            return tempBool;
        }
        else
        {
            return new bool[0];
        }

    }

    /// <summary>
    /// 带约束的bool[]取值方式，输入, 目标值, (设置的默认值),(需要取出的数组大小)
    /// 如果本地有对应<code>key</code>的数据，则取出数据,否则根据你的设定,返回一个长度size. = <code>defaultSize</code> 值均为 <code>defaultValue</code> 的数组.
    /// </summary>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        // When the key exists the defaults are ignored and the stored array is returned at its
        // stored length.
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefsX.GetBoolArray(key);
        }
        else
        {
            // Every element is set to defaultValue; a defaultSize of 0 returns an empty array.
            var tempBool = new bool[defaultSize];
            for (var i = 0; i < defaultSize; i++)
            {
                tempBool[i] = defaultValue;
            }

            return tempBool;
        }
    }

    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0) return false;
        var stringBulder = new StringBuilder();
        for (var i = 0; i < intArray.Length - 1; i++)
        {
            stringBulder.Append(intArray[i]).Append("|");
        }
        stringBulder.Append(intArray[intArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, stringBulder.ToString());
        }
        catch
        {
            return false;
        }

        return true;

    }

    /// <summary>
    /// 取int[] 如果目标值在本地找不到，将返回一个size. = 0的空数组  请用GetIntArray(key, defaultValue, defaultSize)输入默认值。
    /// </summary>
    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            var tempString = PlayerPrefs.GetString(key).Split("|"[0]);
            var tempInt = new int[tempString.Length];
            for (var i = 0; i < tempString.Length; i++)
            {
                // Each piece must be a whole number that fits in an int, or Convert.ToInt32
                // throws.
                tempInt[i] = System.Convert.ToInt32(tempString[i]);
            }

            return tempInt;
        }
        else
        {
            return new int[0];
        }
    }

    /// <summary>
    /// 带约束的int[]取值方式，如果本地有对应<code>key</code>的数据，则取出数据,否则根据你的设定,返回一个长度size. = <code>defaultSize</code> 值均为 <code>defaultValue</code> 的数组.
    /// </summary>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefsX.GetIntArray(key);
        }
        else
        {
            var tempInt = new int[defaultSize];
            for (var i = 0; i < defaultSize; i++)
            {
                tempInt[i] = defaultValue;
            }

            return tempInt;
        }
    }

    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0) return false;
        var stringBulder = new StringBuilder();
        for (var i = 0; i < floatArray.Length - 1; i++)
        {
            stringBulder.Append(floatArray[i]).Append("|");
        }
        stringBulder.Append(floatArray[floatArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, stringBulder.ToString());
        }
        catch
        {
            return false;
        }

        return true;
    }

    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            var tempString = PlayerPrefs.GetString(key).Split("|"[0]);
            var tempFloat = new float[tempString.Length];
            for (var i = 0; i < tempString.Length; i++)
            {
                // Parsing relies on the same text form that StringBuilder.Append wrote for each
                // float in SetFloatArray.
                tempFloat[i] = System.Convert.ToSingle(tempString[i]);
            }

            return tempFloat;
        }
        else
        {
            return new float[0];
        }
    }

    /// <summary>
    /// 带约束的float[]取值方式，如果本地有对应<code>key</code>的数据，则取出数据,否则根据你的设定,返回一个长度size. = <code>defaultSize</code> 值均为 <code>defaultValue</code> 的数组.
    /// </summary>
    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefsX.GetFloatArray(key);
        }
        else
        {
            var tempFloat = new float[defaultSize];
            for (var i = 0; i < defaultSize; i++)
            {
                tempFloat[i] = defaultValue;
            }

            return tempFloat;
        }
    }

    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0) return false;
        try
        {
            // Because the parts are only joined, an element that contains the separator comes back
            // as several: {"a", "b|c"} joined with '|' is read as {"a", "b", "c"}.
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 这个是用\n分割符分割你的字符串数组.
    /// </summary>
    public static bool SetStringArray(string key, params string[] stringArray)
    {
        // Uses '\n' as the separator, matching the GetStringArray overloads that take none.
        if (!SetStringArray(key, "\n"[0], stringArray)) return false;
        return true;
    }

    /// <summary>
    /// 如果无法获得该对应Key的值就会返回无元素的空字符串数组.可以使用带约束的GetStringArray(key, separator, defaultValue, size)来进行默认取出.
    /// </summary>
    public static string[] GetStringArray(string key, char separator)
    {
        // Whatever string is stored is split, so a value saved from a single empty string comes
        // back as {""}, one element rather than an empty array.
        if (PlayerPrefs.HasKey(key))
            return PlayerPrefs.GetString(key).Split(separator);
        return new string[] { };
    }

    /// <summary>
    /// 这个是用\n分割符分割你的字符串数组.
    /// </summary>
    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
            return PlayerPrefs.GetString(key).Split("\n"[0]);
        return new string[] { };
    }

    /// <summary>
    /// 带约束的StringArray取值方式，解释同上，输入 key 分割符(separator) 你想设定的默认值(defaultValue) 以及你想获得的数组大小(defaultSize)即可以保证绝对不会返回任何null值
    /// </summary>
    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
            return PlayerPrefs.GetString(key).Split(separator);
        var stringArray = new string[defaultSize];
        for (var i = 0; i < defaultSize; i++)
        {
            stringArray[i] = defaultValue;
        }

        return stringArray;
    }

    /// <summary>
    /// 带约束的StringArray取值方式，解释同上
    /// </summary>
    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        // Same as the overload above with '\n' as the separator.
        return GetStringArray(key, "\n"[0], defaultValue, defaultSize);
    }
}
