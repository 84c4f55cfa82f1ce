/*
 * Schedules and cancels Android local notifications for chapters and keeps a per-chapter countdown
 * in PlayerPrefs. SetChapterTime stores a start time once and passes "chapter" plus the chapter
 * name to SendNotification, with a delay from GetChapterDurationInSeconds. CheckChapterTime adds
 * the same duration to the stored start and returns the seconds left. SendNotification turns a key
 * into an ID with getId and into a message with getText, then calls the current activity through
 * the Unity Java bridge; CloseNotification sends only the ID. Durations come from a PlayerPrefs
 * override set by SetChapterDuration, or else from getSecond's table.
 */
using Amnesia;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationLogic : MonoBehaviour
{

    /// <summary>
    /// Maps a key to a notification ID. It is built on the first getId call and reused, so the same
    /// key always gets the same ID, which lets CloseNotification cancel what SendNotification
    /// posted.
    /// </summary>
    private Dictionary<string, int> dicNotifikacijeID;
    /// <summary>
    /// Maps a key to message text and is refilled on every getText call.
    /// </summary>
    private Dictionary<string, string> dicNotifikacijeText;
    /// <summary>
    /// Maps a bare chapter name, without the chapter prefix, to a delay in seconds. It is built on
    /// the first getSecond call.
    /// </summary>
    private Dictionary<string, int> dicNotifikacijeSecond;

    /// <summary>
    /// Measured in hours; getSecond converts it to seconds for chapters without a table entry.
    /// </summary>
    private int defaultDuration = 3;
    void Start()
    {

    }

    /// <summary>
    /// secDuration reaches the Java method unchanged, while the key is first turned into both an ID
    /// and display text.
    /// </summary>
    public void SendNotification(string text, int secDuration)
    {
        Debug.Log("......................................................SendNotification " + text + " : " + System.DateTime.Now.AddSeconds(secDuration));
        // Any exception in this block, including a failed Java bridge lookup when not running on
        // Android, is caught and only logged, so callers get no error.
        try
        {
            int id = getId(text);
            text = getText(text);
            Debug.Log("+++++++++++++++++++++++++++++++ Saljem notifikaciju: " + text + " - za period: " + secDuration + " s  ; id = " + id);
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("sendNotification", text, secDuration, id);
                }
            }
        }
        catch
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!! ERROR Saljem notifikaciju: " + text + " - za period: " + secDuration + " s");
        }
    }
    public void CloseNotification(string text)
    {
        Debug.Log("......................................................closeNotification " + text);
        try
        {
            // Only the ID reaches the Java side; the text is resolved just for the log line.
            int id = getId(text);
            text = getText(text);
            Debug.Log("+++++++++++++++++++++++++++++++ Zatvaram notifikaciju: " + text + " ; id = " + id);
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("cancelNotification", id);
                }
            }
        }
        catch
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!! ERROR Zatvaram notifikaciju: " + text);
        }
    }

    private int getId(string text)
    {
        // Fills the table once; Add would throw on a second fill, so this runs only while the
        // field is null.
        if (dicNotifikacijeID == null)
        {
            dicNotifikacijeID = new Dictionary<string, int>();
            dicNotifikacijeID.Add("chapter2", 1112332);
            dicNotifikacijeID.Add("chapter3", 1112333);
            dicNotifikacijeID.Add("chapter4", 1112334);
            dicNotifikacijeID.Add("chapter5", 1112335);
            dicNotifikacijeID.Add("chapter6", 1112336);
            dicNotifikacijeID.Add("chapter7", 1112337);
            dicNotifikacijeID.Add("chapter8", 1112338);
            dicNotifikacijeID.Add("chapter9", 1112339);
            dicNotifikacijeID.Add("chapter10", 1112340);
            dicNotifikacijeID.Add("chapter11", 1112341);
            dicNotifikacijeID.Add("chapter12", 1112342);
            dicNotifikacijeID.Add("chapter13", 1112343);
            dicNotifikacijeID.Add("chapter14", 1112344);
            dicNotifikacijeID.Add("chapter15", 1112345);
            dicNotifikacijeID.Add("chapter16", 1112346);
            dicNotifikacijeID.Add("chapter17", 1112347);
            dicNotifikacijeID.Add("chapter18", 1112348);
            dicNotifikacijeID.Add("chapter19", 1112349);
            dicNotifikacijeID.Add("chapter20", 1112350);
        }

        if (dicNotifikacijeID.ContainsKey(text))
        {
            return dicNotifikacijeID[text];
        }
        // Every key without an entry, such as "backGame" or "chapter21", shares this one ID.
        return 1112330; //default 
    }

    private int getSecond(string text)
    {
        if (dicNotifikacijeSecond == null)
        {
            dicNotifikacijeSecond = new Dictionary<string, int>();
            dicNotifikacijeSecond.Add("2", 10);
            dicNotifikacijeSecond.Add("3", 60);
            dicNotifikacijeSecond.Add("4", 300);
            dicNotifikacijeSecond.Add("5", 1500);
            dicNotifikacijeSecond.Add("6", 3600);
            dicNotifikacijeSecond.Add("7", 7200);
        }

        // Looked up by bare chapter name: getSecond("4") returns 300.
        if (dicNotifikacijeSecond.ContainsKey(text))
        {
            return dicNotifikacijeSecond[text];
        }
        // With defaultDuration 3 this gives 3 * 60 * 60 = 10800 seconds for chapters outside the
        // table.
        return defaultDuration * 60 * 60; //default
    }

    private string getText(string text)
    {
        // Rebuilt on each call so the chapter entries pick up the current
        // LanguageManager.chapterUnlocked value; Clear must come first because Add throws on an
        // existing key.
        if (dicNotifikacijeText == null)
        {
            dicNotifikacijeText = new Dictionary<string, string>();
        }
        else
        {
            dicNotifikacijeText.Clear();
        }

        dicNotifikacijeText.Add("backGame", "Back to story!");
        dicNotifikacijeText.Add("chapter2", LanguageManager.chapterUnlocked);
        dicNotifikacijeText.Add("chapter3", LanguageManager.chapterUnlocked);
        dicNotifikacijeText.Add("chapter4", LanguageManager.chapterUnlocked);
        dicNotifikacijeText.Add("chapter5", LanguageManager.chapterUnlocked);
        dicNotifikacijeText.Add("chapter6", LanguageManager.chapterUnlocked);
        dicNotifikacijeText.Add("chapter7", LanguageManager.chapterUnlocked);

        if (dicNotifikacijeText.ContainsKey(text))
        {
            return dicNotifikacijeText[text];
        }
        return dicNotifikacijeText["backGame"];
    }

    //PauseApp
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
        }

    }

    #region ChapterNotify
    /// <summary>
    /// The stored start time also acts as a once-only guard: after the first call for a chapter,
    /// later calls only log and return, without scheduling another notification.
    /// </summary>
    public void SetChapterTime(string chapterName)
    {
        string chapterKey = "Notify_Time_Chapter_" + chapterName;
        if (PlayerPrefs.HasKey(chapterKey))
        {
            Debug.Log("Vec je podeseno vreme za chapter_" + chapterName);
            return;
        }

        int seconds = GetChapterDurationInSeconds(chapterName);
        SendNotification("chapter" + chapterName, seconds);

        // Written in the current culture's ToString format, which GetChapterTime parses back with
        // the current culture.
        PlayerPrefs.SetString(chapterKey, DateTime.Now.ToString());
        PlayerPrefs.Save();
    }
    public DateTime GetChapterTime(string chapterName)
    {
        Debug.Log("GetChapterTime");
        string chapterKey = "Notify_Time_Chapter_" + chapterName;
        // With no stored start, the countdown starts now and a notification is scheduled, and the
        // current time is returned to match what was just saved.
        if (!PlayerPrefs.HasKey(chapterKey))
        {
            SetChapterTime(chapterName);
            return DateTime.Now;
        }

        string strTime = PlayerPrefs.GetString(chapterKey);
        return DateTime.Parse(strTime, null, System.Globalization.DateTimeStyles.None);
    }

    /// <summary>
    /// Overrides the table delay for one chapter. GetChapterDurationInSeconds reads it, so it
    /// affects later CheckChapterTime results and any notification that SetChapterTime schedules
    /// afterwards.
    /// </summary>
    public void SetChapterDuration(string chapterName, int sec)
    {

        string chapterDurationKey = "Notify_Duration_Chapter_" + chapterName;

        PlayerPrefs.SetInt(chapterDurationKey, sec);
        PlayerPrefs.Save();
    }
    public int GetChapterDurationInSeconds(string chapterName)
    {
        string chapterDurationKey = "Notify_Duration_Chapter_" + chapterName;

        if (PlayerPrefs.HasKey(chapterDurationKey))
        {
            return PlayerPrefs.GetInt(chapterDurationKey);
        }
        return getSecond(chapterName);
    }


    /// <summary>
    /// Returns the seconds left until start time plus duration; the result is negative once that
    /// time has passed. Example: start 10:00:00, duration 300 and now 10:02:00 give 10:05:00 minus
    /// 10:02:00 = 180. A chapter with no stored start begins its countdown here and returns about
    /// the full duration.
    /// </summary>
    public int CheckChapterTime(string chapterName)
    {
        DateTime currentTime = DateTime.Now;

        DateTime pasttime = GetChapterTime(chapterName);
        int Duration = GetChapterDurationInSeconds(chapterName);
        pasttime = pasttime.AddSeconds(Duration);

        // The cast truncates toward zero, so both 0.9 and -0.9 seconds read as 0.
        int difference = (int)(pasttime - currentTime).TotalSeconds;

        return difference;
    }

    /// <summary>
    /// Picks a unit by size: 7 gives "07 s", 125 gives "02:05 min", and 3725 gives "1:02 h", with
    /// hours unpadded and leftover seconds dropped. Negative input, which CheckChapterTime returns
    /// after expiry, takes the seconds branch.
    /// </summary>
    public string GetFormatedTime(int second)
    {
        if (second < 60)
        {
            return CheckBitNumber(second) + " s";
        }
        if (second < 3600)
        {
            int minute = second / 60;
            int s = second % 60;
            return CheckBitNumber(minute) + ":" + CheckBitNumber(s) + " min";
        }
        else
        {
            int hour = second / 3600;
            return hour + ":" + CheckBitNumber((second % 3600) / 60) + " h";
        }
    }
    /// <summary>
    /// Pads values below 10 with one leading zero, so 5 becomes "05"; values of 10 and above are
    /// returned as they are.
    /// </summary>
    public string CheckBitNumber(int value)
    {
        if (value < 10)
        {
            return "0" + value;
        }
        return value.ToString();
    }
    #endregion
}
