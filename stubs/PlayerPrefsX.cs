// Replacement for the PlayerPrefsX plug-in: int arrays kept in PlayerPrefs as comma-separated strings.
using System.Linq;
using UnityEngine;

public class PlayerPrefsX
{
    public static int[] GetIntArray(string key)
    {
        string value = PlayerPrefs.GetString(key);
        return value.Length == 0 ? new int[0] : value.Split(',').Select(int.Parse).ToArray();
    }

    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", values));
    }
}
