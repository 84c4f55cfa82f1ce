/*
 * Loads the menu's interface texts for one language from the LanguageTexts XML resource into
 * static strings that other scripts read. Awake restores the saved choice from PlayerPrefs,
 * defaulting to "_en". SetChangeLanguageSceneMenu applies a new choice and saves it. Every change
 * also updates GeneralGlobalVariables.strMyLanguage.
 */
using System.Xml.Linq;
using UnityEngine;
using ArabicSupport;

public class LanguageManager : MonoBehaviour
{
    private static LanguageManager instance;

    public static LanguageManager Instance
    {
        get
        {
            if (instance == null)
            {
                // This scene search covers the case where Awake has not run yet; with no
                // LanguageManager in the scene it gives null.
                instance = FindObjectOfType(typeof(LanguageManager)) as LanguageManager;
            }
            return instance;
        }
    }

    public static string chosenLanguage = "_en";

    public static string chooseChapter;
    public static string contentText;
    public static string chapter;
    public static string updatePopUp;
    public static string completPrevious;
    public static string chapterUnlocked;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        SetLanguage(PlayerPrefs.GetString("choosenLanguage", "_en"));
    }

    public void SetChangeLanguageSceneMenu(string language)
    {
        SetLanguage(language);
        PlayerPrefs.SetString("choosenLanguage", language);
        PlayerPrefs.Save();
    }

    void SetLanguage(string language)
    {
        // chosenLanguage is set before the texts are read because GetText checks it to decide
        // whether to reshape them.
        chosenLanguage = language;
        GeneralGlobalVariables.strMyLanguage = language;

        TextAsset textAsset = Resources.Load(Amnesia.GlobalVariables.projectName + "/XML/LanguageTexts") as TextAsset;
        XElement xmlDoc = XElement.Parse(textAsset.ToString());
        // Every language element with a matching code fills the strings, so with duplicate codes
        // the last one wins. With no match, the strings keep their previous values.
        foreach (XElement xmlLanguage in xmlDoc.Elements("language"))
        {
            if (xmlLanguage.Attribute("code").Value == language)
            {
                chooseChapter = GetText(xmlLanguage, "chooseChapter");
                contentText = GetText(xmlLanguage, "contentText");
                chapter = GetText(xmlLanguage, "chapter");
                updatePopUp = GetText(xmlLanguage, "updatePopUp");
                completPrevious = GetText(xmlLanguage, "completPrevious");
                chapterUnlocked = GetText(xmlLanguage, "chapterUnlocked");
            }
        }
    }

    string GetText(XElement xmlLanguage, string name)
    {
        foreach (XElement xmlText in xmlLanguage.Elements("text"))
        {
            if (xmlText.Attribute("name").Value == name)
            {
                if (chosenLanguage == "_ar" || chosenLanguage == "_ir")
                {
                    // Only "_ar" and "_ir" texts go through ArabicFixer; all other languages are
                    // returned as stored.
                    return ArabicFixer.Fix(xmlText.Value, false, false);
                }
                return xmlText.Value;
            }
        }
        // A missing name gives an empty string and an error log, not an exception.
        Debug.LogError("LanguageManager - no text: " + name + " for " + chosenLanguage);
        return string.Empty;
    }
}
