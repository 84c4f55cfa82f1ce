/*
 * Loads an XML TextAsset named privacy_policy from Resources and shows its contents in a panel.
 * Awake keeps the first instance as the static one and destroys any later copy. Start hides the
 * panel, sets the title and starts LoadPrivacy, which fills the link, text and email fields. Those
 * fields then feed the labels and the OpenURL calls for the website and the mail client.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Linq;
using TMPro;
using UnityEngine;

using Debug = UnityEngine.Debug;

public class PrivacyPolicyLoader : MonoBehaviour
{
    public static PrivacyPolicyLoader instance;

    public CanvasGroup privacyPanel;
    [Header("Text")]
    public TextMeshProUGUI privacyPolicyTitleText;
    public TextMeshProUGUI privacyPolicyText;
    public TextMeshProUGUI privacyPolicyLink;
    public TextMeshProUGUI privacyPolicyEmail;
    public GameObject contentHolder;


    /// <summary>
    /// These start empty and are appended to, so text from several matching elements is joined in
    /// document order.
    /// </summary>
    private string textPrivacyPolicy = string.Empty;
    private string linkPrivacyPolicy = string.Empty;
    private string emailPrivacyPolicy = string.Empty;
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }
    void Start()
    {
        DisablePanel();
        privacyPolicyTitleText.text = "Privacy Policy";
        StartCoroutine(LoadPrivacy());
    }

    private IEnumerator LoadPrivacy()
    {

        // The coroutine checks once per frame until loading finishes; if the asset is missing,
        // asset is null and the ToString call below throws.
        ResourceRequest rr = Resources.LoadAsync<TextAsset>("privacy_policy");

        while (!rr.isDone)
        {
            yield return null;
        }

        var asset = rr.asset as TextAsset;


        XElement root = XElement.Parse(asset.ToString());

        IEnumerable<XElement> strings = root.Elements("string");

        // Every string element needs a name attribute, because Attribute returns null otherwise
        // and .Value throws; the link element also needs an a child.
        foreach (var item in strings)
        {
            if (item.Attribute("name").Value == "privacy_policy_link_text")
            {
                linkPrivacyPolicy = item.Element("a").Value;
            }
            if (item.Attribute("name").Value == "name_of_account")
            {
                // Account name and body text are joined without a separator, in the order they
                // appear in the file.
                textPrivacyPolicy += item.Value;
            }
            if (item.Attribute("name").Value == "privacy_policy_body_text")
            {
                textPrivacyPolicy += item.Value;
            }

            if (item.Attribute("name").Value == "email")
            {
                emailPrivacyPolicy += item.Value;
            }
        }

        privacyPolicyLink.text = linkPrivacyPolicy;
        privacyPolicyText.text = textPrivacyPolicy;
        privacyPolicyEmail.text = emailPrivacyPolicy;

        //Refresh layout with SetActive
        contentHolder.SetActive(false);
        // Each yield lets one frame pass between toggles so the layout is recalculated for the new
        // text.
        yield return null;
        contentHolder.SetActive(true);
        yield return null;
        contentHolder.SetActive(false);
        yield return null;
        contentHolder.SetActive(true);
    }

    public void DisablePanel()
    {
        privacyPanel.alpha = 0;
        privacyPanel.interactable = false;
        privacyPanel.blocksRaycasts = false;
    }
    public void EnablePanel()
    {
        privacyPanel.alpha = 1;
        privacyPanel.interactable = true;
        privacyPanel.blocksRaycasts = true;
    }

    public void GoToSitePrivacyPolicy()
    {
        Application.OpenURL(linkPrivacyPolicy);
    }

    public void GoToEmail()
    {
        // The mailto prefix makes OpenURL open a mail client addressed to the loaded email.
        Application.OpenURL("mailto:" + emailPrivacyPolicy);
    }
}
