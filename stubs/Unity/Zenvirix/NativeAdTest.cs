// Stand-in of the studio's SDK native ad view: it never loads an ad.
using UnityEngine;

public class NativeAdTest : MonoBehaviour
{
    public bool isLoaded;
    public bool isDirty;

    public void ParentChange()
    {
    }
}
