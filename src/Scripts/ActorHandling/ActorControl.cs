/*
 * Drives one character's Animator and appearance. On Awake it stores its start position and, for
 * the object named Me, indexes its hair and accessory sprite objects. In the UnityChan scene it
 * loads the story book if nothing has built it yet, then looks up its ActorData by object name. An
 * emotion change reads Animator layer names from that data and runs a coroutine that fires a
 * trigger per layer, then one frame later sets the new layers to weight 1 and the old ones to 0.
 * Talk and HandInPocket share one singleLayer field that two coroutines read. Avatar setters
 * recolour and toggle child objects, and the static tempTestActor lets UI test buttons target one
 * actor at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Anima2D;

namespace Amnesia
{
    public class ActorControl : MonoBehaviour
    {

        /// <summary>
        /// Emotion being left during a change; ChangeEmotion copies it from emoToChange before
        /// reading the new request.
        /// </summary>
        private GlobalEnum.ActorEmotion emoCurrent;
        /// <summary>
        /// Last requested emotion. Starting at Kawaii makes the first ChangeEmotion treat the
        /// previous state as Kawaii, for which an empty layer list is used.
        /// </summary>
        private GlobalEnum.ActorEmotion emoToChange = GlobalEnum.ActorEmotion.Kawaii;

        /// <summary>
        /// Only actors with this set react to HandInPocket.
        /// </summary>
        public bool isMan = false;

        /// <summary>
        /// Animator layer names for emoCurrent and emoToChange, filled by ChangeEmotion and read by
        /// ChangeEmotionWeightSmooth.
        /// </summary>
        private List<string> listEmoCurrent;
        private List<string> listEmoToChange;

        private Animator anim;

        public float speed = 4f;

        /// <summary>
        /// Local position captured in Awake and restored by ResetLocalPosition.
        /// </summary>
        Vector3 startPosition;

        /// <summary>
        /// Looked up in Awake from the story book by game object name; supplies dicEmoParameter for
        /// emotion layers.
        /// </summary>
        public ActorData myActorData;

        //avatar:
        public ActorClothesControl actorClothesControl;

        public Material hairVivid;
        public Material hairHard;
        public Material defaultMaterial;
        /// <summary>
        /// Filled only in Awake for the object named Me and null on every other actor, so the hair
        /// and accessory setters work only on that object.
        /// </summary>
        List<GameObject> listHair;
        List<GameObject> listAccessories;

        //boja eyes:
        public SpriteRenderer eyeLeft;
        public SpriteRenderer eyeRight;

        //boja skin:
        public ActorSkinControl skinControl;

        void Awake()
        {

            anim = GetComponent<Animator>();
            startPosition = transform.localPosition;

            // Only the player avatar indexes its parts. Each direct child of SpriteMeshes needs a
            // name of at least four characters, because Substring(0,4) throws on shorter names.
            if (this.gameObject.name == "Me")
            {
                listHair = new List<GameObject>();
                listAccessories = new List<GameObject>();

                foreach (Transform t in this.transform.Find("SpriteMeshes"))
                {
                    // ACC_ children are whole accessories. Hair children are groups, and the
                    // groups' own children become the entries of listHair.
                    if (t.name.Substring(0,4) == "ACC_")
                    {
                        listAccessories.Add(t.gameObject);
                    }
                    else if(t.name.Substring(0,4) == "Hair"){
                        foreach (Transform tt in t)
                        {
                            listHair.Add(tt.gameObject);
                        }
                    }                                        
                }
            }

            // Builds and parses the story book when the UnityChan scene is opened with nothing
            // loaded yet, so the data lookup below has entries.
            if (SceneManager.GetActiveScene().name == "UnityChan" && GlobalVariables.storyBook == null)
            {
                GlobalVariables.storyBook = new StoryBook();
                Parser.ReadXMLBook();
                Parser.ReadEditorCharacter();
            }

            string nameActor = this.gameObject.name;
            // Both Hiroki variants share one data entry. The dictionary indexer throws if the
            // resulting name has no entry.
            if (nameActor == "HirokiSchool" || nameActor == "HirokiFantasy")
            {
                nameActor = "Hiroki";
            }
            myActorData = GlobalVariables.storyBook.dicActorsData[nameActor];
        }

        public void ResetLocalPosition()
        {
            transform.localPosition = startPosition;
        }

        public void ChangeEmotion(string emotion){

            // Stops a smoothing run still in progress so it does not keep writing layers. The
            // string form matches the StartCoroutine call below.
            StopCoroutine("ChangeEmotionWeightSmooth");

            GlobalEnum.ActorEmotion emolToSet = (GlobalEnum.ActorEmotion)GlobalEnum.GetEnumType(emotion, typeof(GlobalEnum.ActorEmotion));

            // Moves the previous target into the current slot. Example: after calls with X and
            // then Y, emoCurrent is X and emoToChange is Y. Calling Y again leaves both equal, so
            // nothing starts.
            emoCurrent = emoToChange;
            emoToChange = emolToSet;

            if (emoCurrent != emoToChange) {
                // Kawaii is never looked up and counts as having no layers to fade out. The target
                // emotion must have a dicEmoParameter entry, or the indexer throws.
                if (emoCurrent != GlobalEnum.ActorEmotion.Kawaii)
                {
                    listEmoCurrent = myActorData.dicEmoParameter[emoCurrent.ToString()];
                }
                else {
                    listEmoCurrent = new List<string>();
                }
                listEmoToChange = myActorData.dicEmoParameter[emoToChange.ToString()];

                StartCoroutine("ChangeEmotionWeightSmooth");
            }
        }

        void SetTriggerAfter(){
            anim.SetTrigger(this.emoToChange.ToString()  );
            Debug.Log("3. " + emoCurrent.ToString()+" -> "+ emoToChange);
        }

        /// <summary>
        /// wToChange starts at 0 and wCurrent at 1. On the first frame every target layer is
        /// therefore set to 0 and every current layer to 1, and Trigger_ plus each layer name is
        /// fired. One frame later the target layers go to 1 and the current ones to 0.
        /// </summary>
        IEnumerator ChangeEmotionWeightSmooth()
        {

            //weight na trenutnoj prazna lista, uzmi da je weight 1
            float wCurrent = 1f;
            float wToChange = 0f;

            bool firstFrame = true;

            if (listEmoToChange != null)
            {
                foreach (string layerToChange in listEmoToChange)
                {

                    wToChange = (wToChange > 1f) ? 1 : 0;
                    SetEmoLayer(layerToChange, wToChange);

                    // firstFrame only turns false after both loops, so every listed layer gets its
                    // trigger.
                    if (firstFrame)
                    {
                        anim.SetTrigger("Trigger_" + layerToChange);
                    }
                }

                wToChange += Time.deltaTime * speed;

            }

            if (listEmoCurrent != null)
            {
                foreach (string layerCurrent in listEmoCurrent)
                {
                    
                    wCurrent = (wCurrent < 0.01f) ? 0 : 1;
                    SetEmoLayer(layerCurrent, wCurrent);

                    if (firstFrame)
                    {
                        anim.SetTrigger("Trigger_" + layerCurrent);
                    }
                }

                wCurrent -= Time.deltaTime * speed;


            }

            firstFrame = false;

            // The final weights below are applied on the next frame, after the triggers have been
            // set.
            yield return null;
            
            foreach (string layerToChange in listEmoToChange)
            {
                SetEmoLayer(layerToChange, 1);
            }

            // A layer that appears in both lists ends at weight 0, because the current list is
            // written last.
            foreach (string layerCurrent in listEmoCurrent)
            {
                SetEmoLayer(layerCurrent, 0);
            }
            
            yield return null;
        }

        void SetEmoLayer(string layerName, float w){
            // Layer names come from ActorData; GetLayerIndex returns -1 for a name the Animator
            // lacks.
            int layerIndex = anim.GetLayerIndex(layerName);
            anim.SetLayerWeight(layerIndex, w);
        }

        float GetEmoLayer(string layerName)
        {
            int layerIndex = anim.GetLayerIndex(layerName);
            return anim.GetLayerWeight(layerIndex);
        }

        /// <summary>
        /// Returns the position of type in the enum's declared name list, matched case-sensitively.
        /// Example: names A, B, C and type B give 1. An unknown type logs an error and returns the
        /// name count, here 3, which is past the last name.
        /// </summary>
        public static int GetEnumType(string type, System.Type enumType)
        {
            string[] names = System.Enum.GetNames(enumType);
            int index = 0;

            foreach (string s in names)
            {

                if (s == type)
                {
                    return index;
                }

                index++;
            }

            Debug.LogError("GetEnumType : _" + type+"_");

            return index;
        }



        /// <summary>
        /// Animator layer that the two single-layer coroutines write. Talk and HandInPocket set it
        /// before starting them.
        /// </summary>
        string singleLayer = "none";
        float singleLayerSpeed = 1f;

        /// <summary>
        /// StartCoroutine runs the code up to the first yield at once, so the weight is set
        /// immediately using whatever singleLayer holds at start time.
        /// </summary>
        IEnumerator ChangeSingleWeightSmoothON()
        {
            
            SetEmoLayer(singleLayer, 1f);

            yield return null;
        }

        IEnumerator ChangeSingleWeightSmoothOFF()
        {

            SetEmoLayer(singleLayer, 0f);

            yield return null;
        }

        public void Talk(bool isOn)
        {
            singleLayerSpeed = 4;
            singleLayer = "Talk";

            // Stops both the on and the off run before starting the new one, so at most one
            // single-layer run is pending.
            if (isOn)
            {
                StopCoroutine("ChangeSingleWeightSmoothON");
                StopCoroutine("ChangeSingleWeightSmoothOFF");

                StartCoroutine("ChangeSingleWeightSmoothON");
            }
            else {
                StopCoroutine("ChangeSingleWeightSmoothOFF");
                StopCoroutine("ChangeSingleWeightSmoothON");

                StartCoroutine("ChangeSingleWeightSmoothOFF");
            }
        }

        public void HandInPocket()
        {
            if (this.isMan)
            {
                // Switches the shared singleLayer to HandInPocket; a later Talk call switches it
                // back to Talk.
                singleLayer = "HandInPocket";
                StopCoroutine("ChangeSingleWeightSmoothON");
                StartCoroutine("ChangeSingleWeightSmoothON");
            }
        }

        public void SetClothes(string id)
        {
            if (actorClothesControl != null)
            {
                actorClothesControl.ChangeClothes(id);
            }
        }
        public void RandomHairColor()
        {
        }

        /// <summary>
        /// A hair entry that has children is coloured through its children; a childless entry is
        /// coloured directly. Needs listHair from Awake, so it works only on the object named Me.
        /// </summary>
        public void SetHairColor(MyColor mCol)
        {
            Transform tr = this.transform.Find("SpriteMeshes");

            foreach (GameObject g in listHair)
            {
                if (g.transform.childCount > 0)
                {
                    foreach (Transform t in g.transform)
                    {
                        SetHairColorOnObject(mCol, t.gameObject);
                    }
                }
                else {
                    SetHairColorOnObject(mCol, g);
                }
            }

        }

        void SetHairColorOnObject(MyColor mCol, GameObject g)
        {
            g.GetComponent<SpriteMeshInstance>().color = mCol.col;

            // The shader tag picks the material: vivid and hard map to their own materials, and
            // any other tag, including null, maps to defaultMaterial.
            switch (mCol.shader)
            {
                case "vivid":
                    g.GetComponent<SpriteMeshInstance>().sharedMaterial = hairVivid;
                    break;
                case "hard":
                    g.GetComponent<SpriteMeshInstance>().sharedMaterial = hairHard;
                    break;
                default:
                    g.GetComponent<SpriteMeshInstance>().sharedMaterial = defaultMaterial;
                    break;
            }
        }

        /// <summary>
        /// Activates each hair piece whose name equals the back, front or side entry and
        /// deactivates all others, so only the chosen style shows.
        /// </summary>
        public void SetHair(HairType hairType)
        {
            foreach (GameObject g in listHair)
            {
                if (hairType.back == g.name)
                {
                    g.SetActive(true);
                }
                else if (hairType.front == g.name)
                {
                    g.SetActive(true);
                }
                else if (hairType.side == g.name)
                {
                    g.SetActive(true);
                }
                else
                {
                    g.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Keeps visible only the child named ACC_ plus the accessory name. If no child matches,
        /// every accessory is hidden.
        /// </summary>
        public void SetAccessories(HairAccessories hairAccessories){

            foreach (GameObject g in listAccessories)
            {
                if (g.name == "ACC_" + hairAccessories.name) {
                    g.SetActive(true);
                }
                else
                {
                    g.SetActive(false);
                }
            }

        }

        //boja eyes:
        public void SetEyeColor(Color col)
        {
            // Renderer.material gives each renderer its own material instance, so other renderers
            // that share the original material keep their colour.
            eyeLeft.material.color = col;
            eyeRight.material.color = col;
        }

        public void SetSkinColor(Color skinColor)
        {
            if (skinControl != null)
            {
                skinControl.ChangeSkinColor(skinColor);
            }
        }

        public void SetLipsColor(Color lipsColor)
        {
            if (skinControl != null)
            {
                skinControl.ChangeLipsColor(lipsColor);
            }
        }

        /// <summary>
        /// The type argument is not read; the avatar is reset to the default look.
        /// </summary>
        public void SetRealClothesActorMe(string type)
        {
            SetDefaultActorMe();
        }

        /// <summary>
        /// Writes id 0 for each avatar part into GlobalVariables first and then reads the values
        /// back, so the applied look matches what is stored. Hair accessories are not reset, only
        /// re-applied from their stored value.
        /// </summary>
        void SetDefaultActorMe()
        {

            string hairType = "0";
            string hairColor = "0";
            string eyeColor = "0";
            string clothesType = "0";
            string skinColor = "0";
            string lipsColor = "0";

            GlobalVariables.SetAvatartHairType(hairType);
            GlobalVariables.SetAvatartHairColor(hairColor);
            GlobalVariables.SetAvatartEyeColor(eyeColor);
            GlobalVariables.SetAvatartClothesType(clothesType);
            GlobalVariables.SetAvatartSkinColor(skinColor);
            GlobalVariables.SetAvatartLipsColor(lipsColor);

            SetHair(GlobalVariables.GetAvatartHairType());
            SetHairColor(GlobalVariables.GetAvatartHairColor());
            SetEyeColor(GlobalVariables.GetAvatartEyeColor().col);
            SetSkinColor(GlobalVariables.GetAvatartSkinColor().col);
            SetLipsColor(GlobalVariables.GetAvatartLipsColor().col);
            SetClothes(GlobalVariables.GetAvatartClothesType().idClothes);
            SetAccessories(GlobalVariables.GetAvatartHairAccessories());
        }

        /// <summary>
        /// Only the string On shows the weapon; any other value hides it. The value is also stored
        /// in GlobalVariables. If the path is missing, Find returns null and .gameObject throws.
        /// </summary>
        public void SetMeBowWepon(string onOff)
        {

            if (this.name == "Me")
            {

                GameObject weapon = this.transform.Find("SpriteMeshes/Body/SPRITE_Me_Weapon").gameObject;

                weapon.SetActive(onOff == "On");

                GlobalVariables.SetWeponBowOnMe(onOff);
            }
            else
            {
                Debug.LogError("Samo Me moze da nosi Bow!");
            }

        }

        public void SetHiroHelmet(string onOff)
        {

            // Only toggles the helmet object; unlike the bow, nothing is stored in
            // GlobalVariables.
            if (this.name == "Hiro"){

                GameObject weapon = this.transform.Find("BONE_Hips/BONE_Spine_1/BONE_Spine_2/BONE_Spine_3/BONE_Neck/BONE_Head/SPRITE_Hiroki_Slem").gameObject;

                weapon.SetActive(onOff == "On");

            }
            else
            {
                Debug.LogError("Samo Hiro moze da nosi Helmet!");
            }
        }


        //za TEST:
        public static ActorControl tempTestActor = null;

        // Svi public za unity editor Test:
        public void SetTestActor()
        {
            // tempTestActor is static, so one actor at a time is the test target across all
            // instances. The previous target is hidden and its talk flag is carried over before
            // this actor is shown and re-applies talking.
            if (tempTestActor != null)
            {
                RemoveTestActor(tempTestActor);
                isTalk = tempTestActor.isTalk;
            }

            tempTestActor = this;

            tempTestActor.gameObject.SetActive(true);

            tempTestActor.RefreshTalk();
        }

        void RemoveTestActor(ActorControl ac)
        {
            ac.gameObject.SetActive(false);
        }



        public void SetTestEmo(UnityEngine.UI.Button b)
        {
            if (tempTestActor != null && tempTestActor.myActorData != null)
            {

                // The button's child Text label serves as the emotion key; the emotion changes
                // only if the test actor's data has that key.
                if (tempTestActor.myActorData.dicEmoParameter.ContainsKey(b.GetComponentInChildren<UnityEngine.UI.Text>().text))
                {
                    tempTestActor.ChangeEmotion(b.GetComponentInChildren<UnityEngine.UI.Text>().text);
                }
                else
                {
                    Debug.LogError("Emotion : " + b.GetComponentInChildren<UnityEngine.UI.Text>().text + " : doesnt exist!!!");
                }

            }
        }

        public void SetTestClothes(Button b)
        {

            // The button name acts as a counter. Each press applies the clothes id held in the
            // name, then advances the name 1, 2, 3, 0 and back to 1. A name outside these four
            // does nothing.
            switch (b.name)
            {
                case "1":
                    SetClothes(b.name);
                    b.name = "2";
                    break;
                case "2":
                    SetClothes(b.name);
                    b.name = "3";
                    break;
                case "3":
                    SetClothes(b.name);
                    b.name = "0";
                    break;
                case "0":
                    SetClothes(b.name);
                    b.name = "1";
                    break;
            }

        }

        List<string> listTestHairType;
        int countHairType = 0;
        public void SetTestHairType()
        {

            if (listTestHairType == null)
            {
                // The key list is copied on first use, so later changes to the dictionary are not
                // seen here.
                listTestHairType = new List<string>(GlobalVariables.storyBook.dicHairType.Keys);
            }

            // The counter is incremented before use. With three keys, successive presses show
            // positions 1, 2, 0, 1, so the first press skips position 0.
            countHairType++;

            if (countHairType == listTestHairType.Count)
            {
                countHairType = 0;
            }

            SetHair(GlobalVariables.storyBook.GetHairType(listTestHairType[countHairType]));

        }

        List<string> listTestAccessories;
        int countAccessories = 0;

        public void SetTestAccessories() {

            if (listTestAccessories == null)
            {
                listTestAccessories = new List<string>(GlobalVariables.storyBook.dicHairAccessories.Keys);
            }

            // Same wrap as the hair test: reaching Count resets the counter to 0.
            countAccessories++;

            if (countAccessories == listTestAccessories.Count)
            {
                countAccessories = 0;
            }


            SetAccessories(GlobalVariables.storyBook.GetHairAccessories(listTestAccessories[countAccessories]));

        }

        /// <summary>
        /// Talk state shown by the test button; SetTestActor copies it to the next test actor.
        /// </summary>
        public bool isTalk = false;

        public void TestTalk(Button b)
        {
            // A green button means talking is off: the press turns talking on and paints the
            // button red. Red's zero green channel then sends the next press to the off branch.
            if (b.image.color.g > 0)
            {
                tempTestActor.isTalk = true;
                b.image.color = Color.red;
            }
            else {
                tempTestActor.isTalk = false;
                b.image.color = Color.green;
            }

            tempTestActor.RefreshTalk();
        }

        /// <summary>
        /// Applies this instance's isTalk to tempTestActor, which may be another actor;
        /// tempTestActor must be set.
        /// </summary>
        public void RefreshTalk()
        {
            if(isTalk){
                tempTestActor.Talk(true);
            }else{
                tempTestActor.Talk(false);
            }
        }

    }

}//namespace
