// Stands in for Steamworks.NET (namespace Steamworks) and its sample SteamManager: stats and achievements kept in memory.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public enum EFloatingGamepadTextInputMode
    {
        k_EFloatingGamepadTextInputModeModeSingleLine = 0,
    }

    public static class SteamUserStats
    {
        private static readonly HashSet<string> _achievements = new HashSet<string>();
        private static readonly Dictionary<string, int> _intStats = new Dictionary<string, int>();
        private static readonly Dictionary<string, float> _floatStats = new Dictionary<string, float>();

        /// <summary>Logs each achievement the first time it is unlocked.</summary>
        public static bool SetAchievement(string pchName)
        {
            if (_achievements.Add(pchName)) Debug.Log("Achievement unlocked: " + pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = _achievements.Contains(pchName);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            _intStats[pchName] = nData;
            return true;
        }

        public static bool SetStat(string pchName, float fData)
        {
            _floatStats[pchName] = fData;
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            _intStats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool GetStat(string pchName, out float pData)
        {
            _floatStats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool StoreStats() => true;

        /// <summary>For tests: clears the stats, and the achievements too when asked.</summary>
        public static bool ResetAllStats(bool bAchievementsToo)
        {
            _intStats.Clear();
            _floatStats.Clear();
            if (bAchievementsToo) _achievements.Clear();
            return true;
        }
    }

    public static class SteamUtils
    {
        /// <summary>No on-screen keyboard here.</summary>
        public static bool ShowFloatingGamepadTextInput(EFloatingGamepadTextInputMode eKeyboardMode, int nTextFieldXPosition, int nTextFieldYPosition, int nTextFieldWidth, int nTextFieldHeight) => false;
    }
}

/// <summary>Stands in for the SteamManager sample script that Steamworks.NET ships.</summary>
public static class SteamManager
{
    public static bool Initialized => true;
}
