/*
 * Switches on the credits panel, the UI panel and the fireworks updater at start if any is
 * disabled.
 */
using UnityEngine;

public class LaunchCredits : MonoBehaviour{
    
    public CreditsPanel s;
    public UIPanel s1;
    public CreditsFireworksUpdate s2;

    void Start()
    {
        if (!s.enabled) s.enabled = true;
        if (!s1.enabled) s1.enabled = true;
        if (!s2.enabled) s2.enabled = true;
    }    
}
