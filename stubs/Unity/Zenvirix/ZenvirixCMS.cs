// Stand-in of the studio's SDK (ads, purchases, analytics, its CMS). Not rebuilt: it shows no ad, makes no
// purchase (every purchase answers unpaid and sets nothing) and logs each call as an event for the Player.
using UnityEngine;

public class ZenvirixCMS : MonoBehaviour
{
    static ZenvirixCMS instance;

    public static ZenvirixCMS Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ZenvirixCMS>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowAd(string placement)
    {
        Engine.Event("ad " + placement + ": none shown");
    }

    public void StartCMSAction(string action)
    {
        Engine.Event("ad " + action + ": none shown");
    }

    public void FlurryEvent(string logEvent)
    {
        Engine.Event("analytics " + logEvent);
    }

    public void BuyUnlockAll()
    {
        Engine.Event("purchase UnlockAll: not paid");
    }

    public void BuyRemoveAds()
    {
        Engine.Event("purchase RemoveAds: not paid");
    }

    public void Restore()
    {
        Engine.Event("purchase Restore: nothing bought");
    }
}
