/*
 * Manages native ad objects in the menu canvas: two cover ads shown in fixed holders, and a small
 * pool of icon ads slotted between the children of a scroll list. Awake resolves the canvas
 * holders by path. Unless the RemoveAds PlayerPrefs key exists, Start creates the first cover and
 * begins filling the pool shortly after. New objects are parked under NativeAdsMasterHolder or its
 * NativeAdsScrollHolder child, and a parent named NativeAdsScrollHolder is how the code tells a
 * parked pool item from a placed one. Object names carry state too: cover names pick the reload
 * and the target holder, and the index suffix on placed items drives the replacement done by
 * RemoveItemScroll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NativeManager : MonoBehaviour
{
    #region setup
    // Native ad
    [Header("UI setup")]
    private Transform outScreenParent;
    public Transform scrollParent;
    public Transform currentParent;
    public Transform currentParent2;
    private Transform mainMenuHolder;

    [Header("Native Prefabs")]
    public NativeAdTest nativeCoverScena1;
    public NativeAdTest nativeCoverScena2;
    public NativeAdTest nativeCoverPrefab;
    public NativeAdTest nativeCoverPrefab2;
    public NativeAdTest nativeIconPrefab;

    public List<GameObject> listScrollIems;
    /// <summary>
    /// Delay in seconds used before reloading a cleared cover, before refilling the pool, and
    /// between pool instantiations.
    /// </summary>
    public static float loadTime = 10f;
    public static float refreshTime = 45f;

    private GameObject itemToDestroy;
    private bool isNativeAdLoaded = true;

    /// <summary>
    /// Target number of pool items; LoadPoolBackground stops adding once the list reaches this
    /// count.
    /// </summary>
    private int poolSize = 1;
    #endregion
    #region system
    private void Awake()
    {
        // These paths must exist when Awake runs, because Find returns null for a missing object
        // and .transform then throws.
        outScreenParent = GameObject.Find("Canvas/NativeAdsMasterHolder").transform;
        scrollParent = GameObject.Find("Canvas/NativeAdsMasterHolder/NativeAdsScrollHolder").transform;
        Transform mainMenu = GameObject.Find("Canvas").transform.Find("MainMenu");
        mainMenuHolder = mainMenu.Find("NativeAdsHolder");
    }
    void Start()
    {
        // LoadedNative parents the cover named NativeAdCover here, so the main menu holder is its
        // default target.
        currentParent = mainMenuHolder;
        if (!PlayerPrefs.HasKey("RemoveAds"))
        {
            LoadCover1();
            // The pool fill starts 0.6 seconds after the first cover is created.
            Invoke("LoadPool", 0.6f);
        }
    }
    #endregion
    #region load ads

    private void LoadCover1()
    {
        // ClearLoadCover and LoadedNative compare against the name set below, so it has to stay
        // NativeAdCover.
        GameObject newNative = GameObject.Instantiate(nativeCoverPrefab.gameObject, nativeCoverPrefab.transform.position, nativeCoverPrefab.transform.rotation);
        newNative.name = "NativeAdCover";
        nativeCoverScena1 = newNative.GetComponent<NativeAdTest>();
        LoadCover(nativeCoverScena1, newNative);
    }
    private void LoadCover2()
    {
        GameObject newNative = GameObject.Instantiate(nativeCoverPrefab2.gameObject, nativeCoverPrefab2.transform.position, nativeCoverPrefab2.transform.rotation);
        newNative.name = "NativeAdCover2";
        nativeCoverScena2 = newNative.GetComponent<NativeAdTest>();
        LoadCover(nativeCoverScena2, newNative);
    }
    #endregion

    private void LoadCover(NativeAdTest nativeCoverScena, GameObject newNative)
    {
        nativeCoverScena.transform.SetParent(outScreenParent);
        nativeCoverScena.transform.localPosition = new Vector3(0, 0, 0);
        // Either cover takes its scale from the first child of nativeCoverPrefab, so that prefab
        // needs at least one child or GetChild throws.
        nativeCoverScena.transform.localScale = nativeCoverPrefab.transform.GetChild(0).localScale;
        nativeCoverScena.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// Destroys the given cover and schedules a new one after loadTime. Any name other than
    /// NativeAdCover, not only NativeAdCover2, reloads the second cover.
    /// </summary>
    public void ClearLoadCover(NativeAdTest nativeCoverScena)
    {
        if (nativeCoverScena != null)
        {
            if (nativeCoverScena.name == "NativeAdCover")
            {
                Invoke("LoadCover1", loadTime);
            }
            else
            {
                Invoke("LoadCover2", loadTime);
            }
            nativeCoverScena.transform.parent = null;
            GameObject.DestroyImmediate(nativeCoverScena.gameObject);
        }
    }
    /// <summary>
    /// Unlike ClearLoadCover, this removes both covers without scheduling a reload.
    /// </summary>
    public void DestroyLoadCover()
    {
        if (nativeCoverScena1 != null)
        {
            nativeCoverScena1.transform.parent = null;
            GameObject.DestroyImmediate(nativeCoverScena1.gameObject);
        }
        if (nativeCoverScena2 != null)
        {
            nativeCoverScena2.transform.parent = null;
            GameObject.DestroyImmediate(nativeCoverScena2.gameObject);
        }
    }

    /// <summary>
    /// Places parked pool items into the scroll list, one after every numCount existing children;
    /// numCount must be above zero because it is used as a modulus. Example with numCount 3 and 7
    /// children: j = 3 raises the index to 4, so an ad goes to sibling 4 as NativeAd_4 and the
    /// index becomes 5; j = 6 raises it to 8 for the next ad. Each insertion uses up one parked
    /// item.
    /// </summary>
    public void AddToScrollUI(GameObject scroll, int numCount)
    {
        Debug.Log("AddToScrollUI(GameObject scroll, int numCount)");
        if (PlayerPrefs.HasKey("RemoveAds"))
        {
            return;
        }

        if (scroll != null && scroll.transform.childCount > 0 && isNativeAdLoaded)
        {

            int indexChildInsert = 0;
            // The child count is read once, so inserted ads do not extend the loop.
            var i = scroll.transform.childCount;
            for (int j = 0; j < i; j++)
            {
                indexChildInsert++;

                if ((j % numCount) == 0 && j != 0)
                {
                    foreach (GameObject item in listScrollIems)
                    {
                        var nativeAd = item.GetComponent<NativeAdTest>();
                        // Only a loaded, non-dirty item still parked under NativeAdsScrollHolder
                        // qualifies. Once it is moved it no longer matches, so the same item is
                        // never placed twice.
                        if (nativeAd.isLoaded && !nativeAd.isDirty && item.transform.parent.name == "NativeAdsScrollHolder")
                        {
                            item.transform.GetComponent<LayoutElement>().preferredWidth = item.transform.GetComponent<LayoutElement>().minWidth;

                            item.transform.SetParent(scroll.transform);
                            item.transform.localScale = scroll.transform.GetChild(0).localScale;
                            // RemoveItemScroll later parses the number after the underscore to
                            // refill this same slot.
                            item.name = "NativeAd_" + indexChildInsert;

                            item.transform.SetSiblingIndex(indexChildInsert);
                            indexChildInsert++;
                            nativeAd.ParentChange();
                            break;
                        }
                    }
                }
            }

        }
    }
    #region scroll pool

    /// <summary>
    /// Creates the list on first use, then restarts the fill coroutine. Stopping it by name first
    /// keeps only one filler running when this is invoked several times, for example after several
    /// removals.
    /// </summary>
    public void LoadPool()
    {
        if (listScrollIems == null)
        {
            listScrollIems = new List<GameObject>();
        }

        StopCoroutine("LoadPoolBackground");
        StartCoroutine("LoadPoolBackground");
    }
    private IEnumerator LoadPoolBackground()
    {
        {
            // The loop starts at the current count, so only missing items are created. The count
            // is checked again inside the loop because the list can change while the coroutine
            // waits.
            for (int i = listScrollIems.Count; i < poolSize; i++)
            {
                if (listScrollIems.Count >= poolSize)
                {
                    yield break;
                }

                GameObject tempNativeAd = GameObject.Instantiate(nativeIconPrefab.gameObject, nativeCoverPrefab.transform.position, nativeCoverPrefab.transform.rotation);
                tempNativeAd.transform.SetParent(scrollParent);

                tempNativeAd.transform.localScale = scrollParent.localScale;
                tempNativeAd.transform.localPosition = new Vector3(0, 0, 0);
                tempNativeAd.transform.GetComponent<LayoutElement>().preferredWidth = tempNativeAd.transform.GetComponent<LayoutElement>().minWidth;

                tempNativeAd.name = "NativeAd";



                listScrollIems.Add(tempNativeAd);

                // Waits loadTime between items, so the pool grows by one item every 10 seconds
                // with the default value.
                yield return new WaitForSeconds(loadTime);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Parks every pool item back under scrollParent so all of them qualify for placement again; x
    /// and y are reset and z is kept.
    /// </summary>
    public void ScrollClearItem()
    {
        foreach (GameObject item in listScrollIems)
        {
            item.transform.SetParent(scrollParent);
            item.transform.localPosition = new Vector3(0, 0, item.transform.localPosition.z);
        }

    }

    /// <summary>
    /// Removes a pool item, destroys it 0.1 seconds later and schedules a refill after loadTime. If
    /// the name has an underscore suffix, a parked item moves into the same slot: NativeAd_4 gives
    /// index 4, and the replacement becomes cNativeAd_4 at sibling 4. A name without an underscore
    /// stops after the removal, and a non-numeric suffix makes int.Parse throw.
    /// </summary>
    public void RemoveItemScroll(GameObject nativeItem)
    {
        Debug.Log("RemoveItemScroll");

        if (nativeItem != null)
        {
            // Name and parent are read before the item is detached, because the replacement needs
            // both.
            string[] ss = nativeItem.name.Split('_');
            Transform oldParent = nativeItem.transform.parent;
            listScrollIems.Remove(nativeItem);


            nativeItem.transform.SetParent(null);
            nativeItem.transform.localPosition = new Vector3(0, 0, nativeItem.transform.localPosition.z);
            // Holds only one pending item; DestroyItemScroll destroys whatever this field refers
            // to when it runs.
            itemToDestroy = nativeItem;
            Invoke("DestroyItemScroll", 0.1f);

            Invoke("LoadPool", loadTime);

            int i = -1;
            if (ss.Length > 1)
            {
                i = int.Parse(ss[1]);
            }
            else
            {
                return;
            }

            foreach (GameObject item in listScrollIems)
            {
                var nativeAd = item.GetComponent<NativeAdTest>();
                if (nativeAd.isLoaded && !nativeAd.isDirty && item.transform.parent.name == "NativeAdsScrollHolder")
                {
                    item.transform.SetParent(oldParent);
                    item.transform.localScale = oldParent.GetChild(0).localScale;
                    item.name = "cNativeAd_" + i;

                    item.transform.SetSiblingIndex(i);
                    nativeAd.ParentChange();
                    break;
                }
            }

        }
    }
    /// <summary>
    /// Does the same removal, delayed destroy and refill as RemoveItemScroll, but puts no
    /// replacement into the list.
    /// </summary>
    public void RemoveItemScrollFromPool(GameObject nativeItem)
    {
        Debug.Log("RemoveItemScroll");

        if (nativeItem != null)
        {
            listScrollIems.Remove(nativeItem);


            nativeItem.transform.SetParent(null);
            nativeItem.transform.localPosition = new Vector3(0, 0, nativeItem.transform.localPosition.z);
            itemToDestroy = nativeItem;
            Invoke("DestroyItemScroll", 0.1f);

            Invoke("LoadPool", loadTime);
        }
    }
    private void DestroyItemScroll()
    {
        if (itemToDestroy != null)
        {
            GameObject.DestroyImmediate(itemToDestroy);
        }
    }

    #endregion
    /// <summary>
    /// Covers go into currentParent or currentParent2 according to their name, with position,
    /// rotation and scale reset. For a pool item, ads are inserted into the chapter scroll only
    /// while every pool item is still parked, so ads already in a list are not inserted again.
    /// </summary>
    public void LoadedNative(NativeAdTest nativeAd)
    {
        if (nativeAd != null && nativeAd.isLoaded)
        {

            if (nativeAd.name == "NativeAdCover" || nativeAd.name == "NativeAdCover2")
            {
                if (nativeAd.name == "NativeAdCover")
                {
                    // Logic For Cover(parent, position)
                    nativeAd.transform.SetParent(currentParent);
                }
                else
                {
                    nativeAd.transform.SetParent(currentParent2);
                }
                nativeAd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                nativeAd.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                nativeAd.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
            else
            {
                bool flag = false;
                foreach (var item in listScrollIems)
                {
                    if (item.transform.parent.name != "NativeAdsScrollHolder")
                    {
                        flag = true;
                        break;
                    }

                }

                if (!flag)
                {
                    // The path is searched under this object's own transform and must exist, or
                    // .gameObject throws.
                    GameObject chapterScroll = transform.Find("Chapters/Holder_Chapters/ChapterScroll/Scroll").gameObject;
                    // Ad spacing is the last unlocked chapter index plus one; for example, index 2
                    // puts an ad after every 3 children.
                    AddToScrollUI(chapterScroll, Amnesia.GlobalVariables.GetLastUnlockChapterIndex() + 1);
                    chapterScroll.GetComponent<Amnesia.Scroll>().ScrollToLast();

                }


            }
        }
        else
        {
            Debug.Log("Reklama nije ucitana !!!");
        }
    }
    /// <summary>
    /// Moves both covers back under outScreenParent at the origin, taking them out of the menu
    /// holders; it does nothing while RemoveAds is set.
    /// </summary>
    public void ShowMenu(string mode)
    {

        if (PlayerPrefs.HasKey("RemoveAds"))
        {
            return;
        }

        if (nativeCoverScena1 != null)
        {
            nativeCoverScena1.transform.SetParent(outScreenParent);
            nativeCoverScena1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
        if (nativeCoverScena2 != null)
        {
            nativeCoverScena2.transform.SetParent(outScreenParent);
            nativeCoverScena2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
    }
}
