/*
 * Keeps a single scene-wide social sharing component. Awake stores the first instance in a static
 * field and destroys any later duplicate. Start marks it initialised. Share_new starts a coroutine
 * that waits for the frame to finish, then posts the text to Facebook and to Twitter, each only if
 * its wrapper reports an authenticated session. A separate check reports network reachability by
 * resolving a host name.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Net;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


public class SocialManager : MonoBehaviour
{
    //Singleton
    public static SocialManager instance;

    public enum Platform
    {
        Facebook,
        Twitter,
    }

    public delegate void LogCallBack(int p, bool success);
    public event LogCallBack OnLogCallBack;

    public bool isSharing;

    public bool isInited;
    public bool isReady;


    int returnCount;
    int checkedCount;

    private string choosenLink;

    string PP_FACEBOOK = "FacebookLogged";
    string PP_TWITTER = "TwitterLogged";

    void Awake()
    {
        // The first SocialManager to wake becomes the shared instance. Any later one removes its
        // whole GameObject, not just this component.
        if (instance == null)
        {
            //if not, set instance to this
            instance = this;
        }
        //If instance already exists and it's not this:
        else
        {
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance.
            Destroy(gameObject);
            Debug.LogWarning(@"Tried to create another SocialManager.");
        }
    }
    // Use this for initialization
    void Start()
    {
        isInited = true;
    }

    public void LogIn(Platform i)
    {
    }
    public void LogOut(Platform i)
    {
    }

    public void Share_new(string shareText)
    {
        StartCoroutine(ShareWithImage(shareText));
    }

    System.Collections.IEnumerator ShareWithImage(string text)
    {
        // Resumes at the end of the current frame, after rendering, before any share is attempted.
        yield return new WaitForEndOfFrame();
        // The two checks are independent. A user signed in to both platforms gets two posts, and
        // with neither signed in nothing happens.
        if (newFacebook.I.isAuthenticated == true)
        {
            newFacebook.I.shareWithImage(text, "Larry Leisure Suit:Reloaded", "http://www.studio.example/", "Hi, I'm Larry Laffer", "Leisure Suit Larry is one of the most iconic characters in the history of computer gamingThe first game in the series, Leisure Suit Larry in the Land of the Lounge Lizards, was first published in 1987 and helped build the Sierra On-Line dynasty. Featured in a score of original software titles since then (not even counting numerous anthologies, repackagings, and cameo appearances),the series' namesake hero, Larry Laffer, is a bumbling, persistent everyman who just wants to be loved.Is that so wrong? With the help of Sam Carver, Larry's progenitor and designer of all of Larry's classic adventures, Bright Harbor Studio is remaking the landmark first game for an entire new generation (or two!). Expanded and enhanced in every detail and ready for both mobile devices and PCs, Larry is being reborn for the players who might've seen their parents (or grandparents!) playing Larry behind closed doors!", "https://www.studio.example/img/default/games/leisure_suit_larry_hd/leisure_suit_larry_hd_1.jpg");
        }
        if (newTwitter.I.isAuthenticated == true)
        {
            newTwitter.I.Share(text);
        }
    }

    public bool IsInternetConnected()
    {
        try
        {
            // Any exception from resolving the host counts as offline. The lookup is synchronous,
            // so the caller waits until resolution succeeds or fails.
            System.Net.Dns.GetHostEntry("www.google.com");
            return true;
        }
        catch
        {
            return false;
        }
    }



}
