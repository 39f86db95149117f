/*
 * Sets up Google Play Games sign-in and achievement reporting in one object that survives scene
 * loads. Start configures and activates the platform, then tries a silent sign-in. SignInCallback
 * and the manual Login path show or hide the level-selection HUD's sign-in button, but only while
 * the scene with build index 10 is active. SetAchievement maps an index onto a fixed list of
 * achievement IDs and reports that achievement as fully complete.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.GameCenter;

public class GPGSmanager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; GameHUD and GemCollectionManager reach this object through it from any scene.
    /// </summary>
    public static GPGSmanager GPGSRef;

    /// <summary>
    /// Index i reports AchievementID[i]; GemCollectionManager passes the unlocked-level count minus
    /// one.
    /// </summary>
    string[] AchievementID = new string[] { "ACHIEVEMENT_ID_01", "ACHIEVEMENT_ID_02", "ACHIEVEMENT_ID_03", "ACHIEVEMENT_ID_04",
                                            "ACHIEVEMENT_ID_05", "ACHIEVEMENT_ID_06", "ACHIEVEMENT_ID_07", "ACHIEVEMENT_ID_08",
                                            "ACHIEVEMENT_ID_09", "ACHIEVEMENT_ID_10" };
   
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        GPGSRef = this;
    }

    // Use this for initialization
    void Start ()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                      .Build();

        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        // The second argument requests a silent attempt; the result goes to SignInCallback.
        PlayGamesPlatform.Instance.Authenticate(SignInCallback, true);
    }

    public void SignInCallback(bool success)
    {
        if (success)
        {
            // The HUD button is touched only in this scene, where GameHUD.GameHudRef holds it.
            if (SceneManager.GetActiveScene().buildIndex == 10)
            {
                GameHUD.GameHudRef.GooglePlayButtonUI.SetActive(false);
            }
        }
        else
        {
            if (SceneManager.GetActiveScene().buildIndex == 10)
            {
                GameHUD.GameHudRef.GooglePlayButtonUI.SetActive(true);
            }
        }
    }

    public void LoginGPGS()
    {
        GameAnalyticsScript.FlurryAgent.service.LogEvent("GPGS_LOGINCLICKED");
        Login();
    }
    
    void Login()
    {
        // When already signed in, a click does nothing beyond the analytics event logged by
        // LoginGPGS.
        if (PlayGamesPlatform.Instance.localUser.authenticated)
            return;

        // On failure nothing changes, so the sign-in button stays visible.
        PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {
            if (success)
            {
                // Sign in with Play Game Services succeeded. 
                if (SceneManager.GetActiveScene().buildIndex == 10)
                {
                    GameHUD.GameHudRef.GooglePlayButtonUI.SetActive(false);
                }
            }
            else
            {
                // Sign in with Play Game Services failed. Continue as guest.
            }
        });
    }

    public void SetAchievement(int AchievementIndex_)
    {
        // A call that is not signed in, or whose index is outside 0..9, reports nothing; for
        // example, with 1 level unlocked the caller passes 0, the first ID.
        if (PlayGamesPlatform.Instance.localUser.authenticated && (AchievementIndex_ >= 0) && (AchievementIndex_ < AchievementID.Length))
        {
            // 100 marks the achievement fully complete; the result is ignored.
            Social.ReportProgress(AchievementID[AchievementIndex_], 100, (bool success) =>
            {
            });
        }
    }
}
