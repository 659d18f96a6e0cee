using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

// iOS GameCenter.
public class GameCenterHelper
{
    #region Properties
    IAchievement[] achievements;
    #endregion

    #region Static Handler
    // Singleton instance.
    static GameCenterHelper instance;

    // Constructor.
    private GameCenterHelper() { }

    // Return Singleton instance.
    public static GameCenterHelper Instance {
        get {
            if (instance == null) {
                instance = new GameCenterHelper();
                // Init runs only on first access, so the automatic sign-in check happens once per
                // run, when the instance is first used.
                instance.Init();
            }
            return instance;
        }
    }

    #endregion

    private void Init() {
        // The key carries the save-version prefix, so a flag written under another save version
        // reads as 0 and sign-in is not started automatically.
        if (PlayerPrefs.GetInt(Property.SaveVersion() + "GP_LOGINED", 0) == 1) {
            Authenticate();
        }
    }

    /// <summary>
    /// Authenticates the user in the game center/google play.
    /// </summary>
    public void Authenticate() {
        // Authenticate user:
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    /// <summary>
    /// This function will return if the user is logged in GameCenter/GooglePlay or not.
    /// </summary>
    /// <returns>Bool if the user is logged in or not</returns>
    public bool IsUserAuthenticated() {
        if (Social.localUser.authenticated) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// This function will show the achievement UI in the platform.
    /// </summary>
    public void ShowAchievementUI() {
        if (IsUserAuthenticated()) {
            Social.ShowAchievementsUI();
        } else {
            Authenticate();
        }

    }

    /// <summary>
    /// This function will show the leaderboard UI in the platform.
    /// </summary>
    public void ShowLeaderboardUI() {
        if (IsUserAuthenticated()) {
            Social.ShowLeaderboardUI();
        } else {
            Authenticate();
        }
    }

    /// <summary>
    /// This function will set the progress of a given achievement:
    /// Use this function mainly to set achievement progress.
    /// </summary>
    /// <param name="achievementID">The achievement ID.</param>
    /// <param name="percentage">The progress to set.</param>
    public bool AchievementProgress(string achievementID, float percentage) {
        return ReportAchievementProgress(achievementID, percentage);
    }

    public bool AchievementProgressAdd(string achievementID, float percentageToAdd)
    {
        IAchievement achievement = GetAchievement(achievementID);
        if (achievement != null) {
            // Adds to the last loaded value, not the server's current one. For example, a cached
            // 40 plus 25 reports 65. percentCompleted is a double and is cast to float.
            return AchievementProgress(achievementID, (float)achievement.percentCompleted + percentageToAdd);
        } else {
            // If no list has loaded yet or the ID is absent, progress counts up from 0.
            return AchievementProgress(achievementID, percentageToAdd);
        }
    }

    /// <summary>
    /// This function will send an achievement progress to the provider set in the package (i.e. GC/GP).
    /// <para>Achievements that are already complete are not reported again.</para>
    /// </summary>
    /// <param name="achievementID">The achievement ID.</param>
    /// <param name="progressCompleted">The progress, in percentage.</param>
    public bool ReportAchievementProgress(string achievementID, float progressCompleted) {
        if (Social.localUser.authenticated) {
            // Only process incomplete achievements.
            if (!IsAchievementComplete(achievementID)) {
                bool success = false;
                Social.ReportProgress(achievementID, progressCompleted, result => {
                    if (result) {
                        success = true;
                        // Reload achievements.
                        LoadAchievements();
                    } else {
                        success = false;
                        Debug.Log("Failed to report progress.");
                    }
                });
                // The outcome arrives later in the callback, so a sent report counts as accepted.
                return true;
            } else {
                // already complete
                return true;
            }
        }
        // Nothing is reported while signed out.
        return false;
    }

    /// <summary>
    /// This function will reset all the achievements from the provider (set in the plugin).
    /// WHEN USED IN PRODUCTION, THE PLAYER WILL LOSE ACHIEVEMENTS FOR REAL!
    /// </summary>
    public void ResetAchievements() {    
        // This goes through GameCenterPlatform directly, so it works only on the Game Center
        // platform.
        GameCenterPlatform.ResetAllAchievements(ResetAchievementsHandler);
    }

    //Load Achievement
    void LoadAchievements() {
        Social.LoadAchievements (ProcessLoadedAchievements);
    }

    //Process GC/GP Authentication
    void ProcessAuthentication (bool success) {
        if (success) {
            // Request loaded achievements, and register a callback for processing them
            LoadAchievements();

            GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            // Remembers the successful sign-in so that Init signs in automatically on the next
            // launch.
            PlayerPrefs.SetInt(Property.SaveVersion() + "GP_LOGINED", 1);
        } else {
            Debug.Log ("Failes to authenticate.");
            PlayerPrefs.SetInt(Property.SaveVersion() + "GP_LOGINED", 0);
        }
    }


    // This function gets called when the LoadAchievement call completes
    void ProcessLoadedAchievements(IAchievement[] achievements) {
        // An empty result leaves the previous cache untouched instead of clearing it.
        if (achievements.Length <= 0) {
            Debug.Log("Achievement not found.");
        } else {
            if (!Property.release) {
                Debug.Log("Got " + achievements.Length + " achievements.");
            }
            this.achievements = achievements;
        }
    }

    // Helper func - check if achievement is complete
    bool IsAchievementComplete(string achievementID) {
        if (achievements != null) {
            foreach (var a in achievements) {
                // An ID that is present but incomplete falls through to false, the same as an
                // unknown ID.
                if (a.id == achievementID && a.completed) {
                    return true;
                }                   
            }
        }

        return false;
    }

    IAchievement GetAchievement(string achivementID) {
        if (achievements != null) {
            foreach (var a in achievements) {
                // Returns the first entry with a matching ID.
                if (a.id == achivementID) {
                    return a;
                }
            }
        }

        return null;
    }

    // Handle the result of the achievement reset call
    void ResetAchievementsHandler(bool status) {
        if (status) {
            if (achievements != null) {
                // Drops the cache so completed flags from before the reset cannot block new
                // reports. It stays null if the reload comes back empty.
                achievements = null;
            }
            LoadAchievements();
            Debug.Log("Achievements successfully resetted.");
        } else {
            Debug.Log("Achievements reset failure.");
        }
    }
}
