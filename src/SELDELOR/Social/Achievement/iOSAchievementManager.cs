/*
 * Parses a JSON result string passed to reportProgressReport and hands its success flag to
 * EvtOnProgressReport, the handler that AchievementCenterGameCenter assigns before each report.
 */
using UnityEngine;

namespace SELDELOR.Social.Achievement
{
    public class iOSAchievementManager : MonoBehaviour
    {
        private static iOSAchievementManager sInstance = null;
        public static iOSAchievementManager Instance
        {
            get
            {
                if (sInstance == null)
                {
                    // Created on first access and marked DontDestroyOnLoad, so it survives scene
                    // changes.
                    GameObject go = new GameObject("iOSAchievementManager");
                    DontDestroyOnLoad(go);
                    sInstance = go.AddComponent<iOSAchievementManager>();
                }

                return sInstance;
            }
        }

        /// <summary>
        /// AchievementCenterGameCenter assigns this before each report, which replaces the previous
        /// handler.
        /// </summary>
        public System.Action<bool> EvtOnProgressReport;
        public void reportProgressReport(string data)
        {
            // Defaults apply when the JSON lacks a key, so a result without "success" counts as a
            // failure.
            bool success = false;
            string errorMessage = string.Empty;
            var dic = MiniJsonExtensions.hashtableFromJson(data);
            foreach (string key in dic.Keys)
            {
                switch (key)
                {
                    case "success":
                        success = System.Convert.ToBoolean(dic[key]);
                        break;
                    case "errorMessage":
                        errorMessage = (string)dic[key];
                        break;
                }
            }

            // The handler runs before the error is logged and stays in place after running.
            if(EvtOnProgressReport != null)
            {
                EvtOnProgressReport(success);
            }

            if (!success)
            {
                SELDELOR.Social.Logger.Log("iOSGKAchievementErrorMessage: " + errorMessage);
            }
        }
    }
}
