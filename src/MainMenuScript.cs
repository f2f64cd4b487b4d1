/*
 * Drives the main menu. On start it activates the Play Games platform and tries to sign in when no
 * user is authenticated. It loads the game scene on request and shows the leaderboard, falling
 * back to a sign-in attempt when nobody is signed in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;

public class MainMenuScript : MonoBehaviour {

    public string leaderboard;

    // Use this for initialization
    void Start () {
        PlayGamesPlatform.Activate();
        if(!Social.localUser.authenticated)
        {
            Login();
        }
    }

    public void StartGame()
    {
        SceneManager.LoadScene("MainScene", LoadSceneMode.Single);
    }

    public void Login()
    {
        // The result is only logged; ShowLeaderBoard does not open the leaderboard after a
        // successful sign-in, so the user has to tap again.
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                // Authentication successful.
                Debug.Log("Login sucess");
            }
            else
            {
                // Authentication failed.
                Debug.Log("Login failed");
            }
        });
    }

    public void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
        }
        else
        {
            Login();
        }
    }
}
