/*
 * Swaps the background image's material to glitchMaterial for half a second and then clears it.
 * Start stores this component in the static instance so other code can call StartGlitching.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TemporaryGlitch : MonoBehaviour {

    public static TemporaryGlitch instance;
    public Image background;
    public Material glitchMaterial;


    void Start()
    {
        instance = this;
    }


    public void StartGlitching()
    {
        background.material = glitchMaterial;
        StartCoroutine(GlitchAwhile());
    }
    IEnumerator GlitchAwhile()
    {
        yield return new WaitForSeconds(0.5f);
        background.material = null;
    }

    
}
