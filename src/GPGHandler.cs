/*
 * Signs in to Google Play Games through GPGManager's events and sends scores and achievements only
 * once signed in. Awake stores the instance for other classes, and the two handlers stay attached
 * only while the component is enabled. Achievements are saved to PlayerPrefs in every case.
 */
using UnityEngine;

/// <summary>
/// Google Play Games: sign-in, the points and clones leaderboards and the five achievements.
/// </summary>
public class GPGHandler : MonoBehaviour
{
    internal static GPGHandler Instance;

    public bool b_authenticated;

    private string s_pointsLeaderboardID = "YOUR_GPG_POINTS_LEADERBOARD_ID";
    private string s_clonesLeaderboardID = "YOUR_GPG_CLONES_LEADERBOARD_ID";
    private string[] s_achievementIDs = { "YOUR_GPG_ACHIEVEMENT_01_ID", "YOUR_GPG_ACHIEVEMENT_02_ID", "YOUR_GPG_ACHIEVEMENT_03_ID", "YOUR_GPG_ACHIEVEMENT_04_ID", "YOUR_GPG_ACHIEVEMENT_05_ID" };

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent    += authenticationFailedEvent;
    }

    private void OnDisable()
    {
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent    -= authenticationFailedEvent;
    }

    public void Authenticate()
    {
        PlayGameServices.authenticate();
    }

    private void authenticationSucceededEvent(string as_playerID)
    {
        Debug.Log("GPG -- signed in: " + as_playerID);
        b_authenticated = true;
    }

    private void authenticationFailedEvent(string as_error)
    {
        Debug.Log("GPG -- sign in failed: " + as_error);
        b_authenticated = false;
    }

    /// <summary>
    /// Saves the "_earned" key that GameOverPanel reads, for IDs 1 to 5.
    /// </summary>
    public void UnlockAchievement(int ai_ID)
    {
        // ID 2 sets "Achievement02_earned" to 1, even when not signed in.
        PlayerPrefs.SetInt("Achievement0" + ai_ID + "_earned", 1);

        // The ID counts from 1, so IDs 1 to 5 pick the five entries; while signed in, other IDs
        // throw.
        if(b_authenticated) PlayGameServices.unlockAchievement(s_achievementIDs[ai_ID - 1], true);
    }

    public void SendScore(int ai_points)
    {
        // Points go to the points leaderboard, and ScoreGained sends clone counts to the clones
        // leaderboard; both do nothing when not signed in.
        if(b_authenticated) PlayGameServices.submitScore(s_pointsLeaderboardID, ai_points);
    }

    public void ScoreGained(int ai_clones)
    {
        if(b_authenticated) PlayGameServices.submitScore(s_clonesLeaderboardID, ai_clones);
    }
}
