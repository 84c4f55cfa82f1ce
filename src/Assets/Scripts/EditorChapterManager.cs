/*
 * Drives the avatar editor screen. On Awake it fills the hair type, hair color, eye, skin and lips
 * lists by cloning a hidden template child once per entry, and marks the clothes item that matches
 * the stored value. Each EditorScrollItem click calls back into one picker method, which clears
 * the previous item's mark, previews the choice on actorMe, keeps its key in a choose field and
 * shows the reset button. Nothing is written back to GlobalVariables until SetAllParamOK copies
 * all six keys at once. Start then re-syncs the lists and the avatar with the stored values and
 * hides the reset button.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Amnesia
{
    public class EditorChapterManager : MonoBehaviour
    {
        /// <summary>
        /// Pending selection keys, one per category, set by the picker methods and committed only
        /// by SetAllParamOK. The "0" defaults are replaced at startup by the stored keys.
        /// </summary>
        private string chooseHairType = "0";
        private string chooseHairColor = "0";
        private string chooseEyeColor = "0";
        private string chooseClothesType = "0";
        private string chooseSkinColor = "0";
        private string chooseLipsColor = "0";

        /// <summary>
        /// Each color and hair type Content parent holds one template child, found by name in the
        /// Load methods, plus the clones made from it. clothesContent instead holds ready-made
        /// items named by clothes id.
        /// </summary>
        [Header("Content")]
        // contains hairtype items
        public GameObject hairTypeContent;
        // contains hair color items
        public GameObject hairColorContent;
        // contains eyes color items
        public GameObject eyesContent;
        // contains skin color items
        public GameObject skinContent;
        // contains lips color item
        public GameObject lipsContent;
        // contains clothes items
        public GameObject clothesContent;
        public GameObject snapHairAccessories;
        [Space]
        public Material hairVivid;
        public Material hairHard;
        [Space]
        public ActorControl actorMe;
        /// <summary>
        /// Shown by any picker call and hidden again at the end of Start.
        /// </summary>
        public Button btnReset;
        public TextMeshProUGUI textMyAvatarName;
        public TMP_InputField textMyAvatarNameInput;

        /// <summary>
        /// Currently highlighted category button. SelectedCategory switches it off before lighting
        /// the next one, so only one category is lit at a time.
        /// </summary>
        public EditorButton oldCategory;
        /// <summary>
        /// One sprite per hair style. The array index, as a string, becomes both the clone's name
        /// and the key passed to storyBook.GetHairType.
        /// </summary>
        public Sprite[] hairTypes;

        /// <summary>
        /// Last selected item per category. The picker methods use these to clear the old mark
        /// before a new item is marked.
        /// </summary>
        private EditorScrollItem oldhairType;
        public int pageHairType;

        private EditorScrollItem oldHairColorItem;
        private EditorScrollItem oldEyeColorItem;
        private EditorScrollItem oldSkinColorItem;
        private EditorScrollItem oldLipsColorItem;

        private EditorScrollItem oldClothesType;

        /// <summary>
        /// The lists are built in Awake so the clones already exist when Start's SetStartParameter
        /// walks the content children.
        /// </summary>
        void Awake()
        {
            LoadHairType();
            LoadHairColor();
            LoadEyeColor();
            LoadClothesType();
            LoadSkinColor();
            LoadLipsColor();
        }
        // Start is called before the first frame update
        void Start()
        {
            SetBtnMyAvatarName();
            SetStartParameter();
            actorMe.ChangeEmotion("Neutral");
            // SetStartParameter selects items through SelectItem, and those picker callbacks turn
            // the reset button on. Hiding it last keeps it off until the user actually changes
            // something.
            btnReset.gameObject.SetActive(false);
        }

        private void SetBtnMyAvatarName()
        {
            textMyAvatarName.text = GlobalVariables.strMyName;
            textMyAvatarNameInput.text = GlobalVariables.strMyName;
        }

        /// <summary>
        /// Stores the typed name globally, then refreshes both the label and the input field from
        /// GlobalVariables.strMyName so both show the stored value.
        /// </summary>
        public void SetMyAvatarName(TextMeshProUGUI txtName)
        {
            GlobalVariables.SetMyName(txtName.text);
            SetBtnMyAvatarName();
        }

        /// <summary>
        /// Loads the six stored keys into the choose fields and applies the stored looks to
        /// actorMe. It then walks each content list, marking the stored item and unmarking the
        /// rest.
        /// </summary>
        public void SetStartParameter()
        {
            chooseHairType = GlobalVariables.GetAvatartHairTypeKey();
            chooseHairColor = GlobalVariables.GetAvatartHairColorKey();
            chooseEyeColor = GlobalVariables.GetAvatartEyeColorKey();
            chooseSkinColor = GlobalVariables.GetAvatartSkinColorKey();
            chooseLipsColor = GlobalVariables.GetAvatartLipsColorKey();
            chooseClothesType = GlobalVariables.GetAvatartClothesTypeKey();

            actorMe.SetHair(GlobalVariables.GetAvatartHairType());
            actorMe.SetHairColor(GlobalVariables.GetAvatartHairColor());
            actorMe.SetEyeColor(GlobalVariables.GetAvatartEyeColor().col);
            actorMe.SetSkinColor(GlobalVariables.GetAvatartSkinColor().col);
            actorMe.SetLipsColor(GlobalVariables.GetAvatartLipsColor().col);
            actorMe.SetClothes(GlobalVariables.GetAvatartClothesType().idClothes);

            // idx starts at -1 because the first child is the template. It takes idx -1, is
            // deselected, and moves idx to 0, so clone n is compared with "n". A matching child
            // whose name contains "Item" is skipped without advancing idx. Example: with children
            // HairItem, 0, 1, 2 and stored "1", HairItem at -1 is deselected, "0" at 0 is
            // deselected, "1" at 1 is selected, and "2" at 2 is deselected.
            int idx = -1;
            foreach (Transform type in this.hairTypeContent.transform)
            {
                if (idx.ToString() == GlobalVariables.GetAvatartHairType().idHairType)
                {
                    if (!type.name.Contains("Item"))
                    {
                        type.gameObject.GetComponent<EditorScrollItem>().SelectItem();
                        idx++;
                    }
                }
                else
                {
                    type.gameObject.GetComponent<EditorScrollItem>().Deselect();
                    idx++;
                }
            }
            idx = -1;
            foreach (Transform color in this.hairColorContent.transform)
            {
                if (idx.ToString() == GlobalVariables.GetAvatartHairColor().idCol)
                {

                    if (!color.name.Contains("Item"))
                    {
                        color.gameObject.GetComponent<EditorScrollItem>().SelectItem();
                        idx++;
                    }
                }
                else
                {
                    color.gameObject.GetComponent<EditorScrollItem>().Deselect();
                    idx++;
                }
            }

            // Clothes items are not cloned from a template (see LoadClothesType), so counting
            // starts at 0 and the first child is compared with "0".
            idx = 0;
            foreach (Transform clothe in this.clothesContent.transform)
            {
                if (idx.ToString() == GlobalVariables.GetAvatartClothesType().idClothes)
                {

                    if (!clothe.name.Contains("Item"))
                    {
                        clothe.gameObject.GetComponent<EditorScrollItem>().SelectItem();
                        idx++;
                    }
                }
                else
                {
                    clothe.gameObject.GetComponent<EditorScrollItem>().Deselect();
                    idx++;
                }
            }
            idx = -1;
            foreach (Transform color in this.skinContent.transform)
            {
                if (idx.ToString() == GlobalVariables.GetAvatartSkinColor().idCol)
                {

                    if (!color.name.Contains("Item"))
                    {
                        color.gameObject.GetComponent<EditorScrollItem>().SelectItem();
                        idx++;
                    }
                }
                else
                {
                    color.gameObject.GetComponent<EditorScrollItem>().Deselect();
                    idx++;
                }
            }
            idx = -1;
            foreach (Transform color in this.lipsContent.transform)
            {
                if (idx.ToString() == GlobalVariables.GetAvatartLipsColor().idCol)
                {

                    if (!color.name.Contains("Item"))
                    {
                        color.gameObject.GetComponent<EditorScrollItem>().SelectItem();
                        idx++;
                    }
                }
                else
                {
                    color.gameObject.GetComponent<EditorScrollItem>().Deselect();
                    idx++;
                }
            }
            idx = -1;
            foreach (Transform color in this.eyesContent.transform)
            {
                if (idx.ToString() == GlobalVariables.GetAvatartEyeColor().idCol)
                {

                    if (!color.name.Contains("Item"))
                    {
                        color.gameObject.GetComponent<EditorScrollItem>().SelectItem();
                        idx++;
                    }
                }
                else
                {
                    color.gameObject.GetComponent<EditorScrollItem>().Deselect();
                    idx++;
                }
            }
        }

        /// <summary>
        /// Wired to the category buttons. The passed object must carry an EditorButton.
        /// </summary>
        public void SelectedCategory(GameObject button)
        {
            if (oldCategory != null)
            {
                oldCategory.ChangeMode(false);
            }
            oldCategory = button.GetComponent<EditorButton>();
            oldCategory.ChangeMode(true);
        }

        /// <summary>
        /// Called back from EditorScrollItem.SelectItem. item.name is the hair-type index string
        /// set in LoadHairType.
        /// </summary>
        public void SetHairType(EditorScrollItem item)
        {
            if (oldhairType != null)
            {
                oldhairType.Deselect();
            }
            oldhairType = item;
            actorMe.SetHair(GlobalVariables.storyBook.GetHairType(item.name));
            chooseHairType = item.name;

            this.btnReset.gameObject.SetActive(true);
        }

        /// <summary>
        /// Clones the HairItem template once per sprite, names each clone by its index, and selects
        /// the clone matching the stored key. The template is then hidden so only the clones show.
        /// </summary>
        private void LoadHairType()
        {
            GameObject hairItem = this.hairTypeContent.transform.Find("HairItem").gameObject;
            for (int i = 0; i < hairTypes.Length; i++)
            {
                GameObject empty = Instantiate(hairItem, hairItem.transform.position, hairItem.transform.rotation, hairTypeContent.transform);
                empty.name = i.ToString();
                empty.transform.GetChild(0).GetComponent<Image>().sprite = hairTypes[i];
                // SelectItem runs SetHairType, which updates the preview, chooseHairType and
                // oldhairType.
                if (empty.name == GlobalVariables.GetAvatartHairTypeKey())
                {
                    empty.GetComponent<EditorScrollItem>().SelectItem();
                }
                empty.SetActive(true);
            }
            hairItem.SetActive(false);
        }

        /// <summary>
        /// b.name is the color's idCol, assigned in LoadHairColor.
        /// </summary>
        public void ColorPickerHair(EditorScrollItem b)
        {
            if (oldHairColorItem != null)
            {
                oldHairColorItem.Deselect();
            }
            actorMe.SetHairColor(GlobalVariables.storyBook.GetHairColor(b.name));
            chooseHairColor = b.name;
            oldHairColorItem = b;

            this.btnReset.gameObject.SetActive(true);
        }

        private void LoadHairColor()
        {
            GameObject colorItem = this.hairColorContent.transform.Find("ColorItem").gameObject;

            // Only the key count is used. Entries are fetched by the index strings "0" to count-1.
            string[] idCols = new string[GlobalVariables.storyBook.dicColorHair.Keys.Count];
            GlobalVariables.storyBook.dicColorHair.Keys.CopyTo(idCols, 0);

            for (int i = 0; i < idCols.Length; i++)
            {
                GameObject empty = Instantiate(colorItem, colorItem.transform.position, colorItem.transform.rotation, hairColorContent.transform);
                empty.transform.GetChild(0).GetComponent<Image>().color = GlobalVariables.storyBook.GetHairColor(i.ToString()).col;
                // The clone is named by idCol, and that name is the key ColorPickerHair later
                // passes to GetHairColor.
                empty.name = GlobalVariables.storyBook.GetHairColor(i.ToString()).idCol;
                empty.transform.GetChild(0).name = GlobalVariables.storyBook.GetHairColor(i.ToString()).idCol;
                // Vivid and hard swatches get their own material copy, so setting its color
                // changes only this swatch and not the shared asset. Any other shader value keeps
                // the default material.
                switch (GlobalVariables.storyBook.GetHairColor(i.ToString()).shader)
                {
                    case "vivid":
                        empty.transform.GetChild(0).GetComponent<Image>().material = Instantiate(hairVivid);
                        empty.transform.GetChild(0).GetComponent<Image>().material.color = GlobalVariables.storyBook.GetHairColor(i.ToString()).col;
                        break;
                    case "hard":
                        empty.transform.GetChild(0).GetComponent<Image>().material = Instantiate(hairHard);
                        empty.transform.GetChild(0).GetComponent<Image>().material.color = GlobalVariables.storyBook.GetHairColor(i.ToString()).col;
                        break;
                    default:
                        break;
                }

                empty.SetActive(true);

                // oldHairColorItem is set before SelectItem, so ColorPickerHair first deselects
                // this same item. SelectItem then turns its mark back on as its last step.
                if (GlobalVariables.GetAvatartHairColor().idCol == GlobalVariables.storyBook.GetHairColor(i.ToString()).idCol)
                {
                    oldHairColorItem = empty.GetComponent<EditorScrollItem>();
                    oldHairColorItem.SelectItem();
                }
            }

            colorItem.SetActive(false);
        }

        /// <summary>
        /// Same build as LoadHairColor, except the swatch image is child 1 of the template rather
        /// than child 0, and there is no shader step.
        /// </summary>
        private void LoadEyeColor()
        {
            GameObject colorItem = this.eyesContent.transform.Find("EyeItem").gameObject;

            string[] idCols = new string[GlobalVariables.storyBook.dicColorEye.Keys.Count];
            GlobalVariables.storyBook.dicColorEye.Keys.CopyTo(idCols, 0);

            for (int i = 0; i < idCols.Length; i++)
            {
                GameObject empty = Instantiate(colorItem, colorItem.transform.position, colorItem.transform.rotation, eyesContent.transform);
                empty.transform.GetChild(1).GetComponent<Image>().color = GlobalVariables.storyBook.GetEyeColor(i.ToString()).col;
                empty.name = GlobalVariables.storyBook.GetEyeColor(i.ToString()).idCol;
                empty.transform.GetChild(1).name = GlobalVariables.storyBook.GetEyeColor(i.ToString()).idCol;
                empty.SetActive(true);

                if (GlobalVariables.GetAvatartEyeColor().idCol == GlobalVariables.storyBook.GetEyeColor(i.ToString()).idCol)
                {
                    oldEyeColorItem = empty.GetComponent<EditorScrollItem>();
                    oldEyeColorItem.SelectItem();
                }
            }

            colorItem.SetActive(false);
        }

        /// <summary>
        /// Like ColorPickerHair, except only the color's col value is passed to actorMe.
        /// </summary>
        public void ColorPickerEye(EditorScrollItem b)
        {
            if (oldEyeColorItem != null)
            {
                oldEyeColorItem.Deselect();
            }
            actorMe.SetEyeColor(GlobalVariables.storyBook.GetEyeColor(b.name).col);
            chooseEyeColor = b.name;
            oldEyeColorItem = b;

            this.btnReset.gameObject.SetActive(true);
        }

        /// <summary>
        /// Same build as LoadHairColor, with the swatch at child 0 and no shader step.
        /// </summary>
        private void LoadSkinColor()
        {
            GameObject colorItem = this.skinContent.transform.Find("SkinItem").gameObject;

            string[] idCols = new string[GlobalVariables.storyBook.dicColorSkin.Keys.Count];
            GlobalVariables.storyBook.dicColorSkin.Keys.CopyTo(idCols, 0);

            for (int i = 0; i < idCols.Length; i++)
            {
                GameObject empty = Instantiate(colorItem, colorItem.transform.position, colorItem.transform.rotation, skinContent.transform);
                empty.transform.GetChild(0).GetComponent<Image>().color = GlobalVariables.storyBook.GetSkinColor(i.ToString()).col;
                empty.name = GlobalVariables.storyBook.GetSkinColor(i.ToString()).idCol;
                empty.transform.GetChild(0).name = GlobalVariables.storyBook.GetSkinColor(i.ToString()).idCol;
                empty.SetActive(true);

                if (GlobalVariables.GetAvatartSkinColor().idCol == GlobalVariables.storyBook.GetSkinColor(i.ToString()).idCol)
                {
                    oldSkinColorItem = empty.GetComponent<EditorScrollItem>();
                    oldSkinColorItem.SelectItem();
                }
            }

            colorItem.SetActive(false);
        }

        public void ColorPickerSkin(EditorScrollItem b)
        {
            if (oldSkinColorItem != null)
            {
                oldSkinColorItem.Deselect();
            }
            actorMe.SetSkinColor(GlobalVariables.storyBook.GetSkinColor(b.name).col);
            chooseSkinColor = b.name;
            oldSkinColorItem = b;

            this.btnReset.gameObject.SetActive(true);
        }

        /// <summary>
        /// Same build as LoadEyeColor, with the swatch at child 1, using the lips color table.
        /// </summary>
        private void LoadLipsColor()
        {
            GameObject colorItem = this.lipsContent.transform.Find("LipsItem").gameObject;

            string[] idCols = new string[GlobalVariables.storyBook.dicColorLips.Keys.Count];
            GlobalVariables.storyBook.dicColorLips.Keys.CopyTo(idCols, 0);

            for (int i = 0; i < idCols.Length; i++)
            {
                GameObject empty = Instantiate(colorItem, colorItem.transform.position, colorItem.transform.rotation, lipsContent.transform);
                empty.transform.GetChild(1).GetComponent<Image>().color = GlobalVariables.storyBook.GetLipsColor(i.ToString()).col;
                empty.name = GlobalVariables.storyBook.GetLipsColor(i.ToString()).idCol;
                empty.transform.GetChild(1).name = GlobalVariables.storyBook.GetLipsColor(i.ToString()).idCol;
                empty.SetActive(true);

                if (GlobalVariables.GetAvatartLipsColor().idCol == GlobalVariables.storyBook.GetLipsColor(i.ToString()).idCol)
                {
                    oldLipsColorItem = empty.GetComponent<EditorScrollItem>();
                    oldLipsColorItem.SelectItem();
                }
            }

            colorItem.SetActive(false);
        }

        public void ColorPickerLips(EditorScrollItem b)
        {
            if (oldLipsColorItem != null)
            {
                oldLipsColorItem.Deselect();
            }
            actorMe.SetLipsColor(GlobalVariables.storyBook.GetLipsColor(b.name).col);
            chooseLipsColor = b.name;
            oldLipsColorItem = b;

            this.btnReset.gameObject.SetActive(true);
        }


        /// <summary>
        /// item.name must be a key known to storyBook.GetClothesType. For scene items this is the
        /// object's own name.
        /// </summary>
        public void SetClothesType(EditorScrollItem item)
        {
            if (oldClothesType != null)
            {
                oldClothesType.Deselect();
            }
            oldClothesType = item;
            actorMe.SetClothes(GlobalVariables.storyBook.GetClothesType(item.name).idClothes);
            chooseClothesType = item.name;

            this.btnReset.gameObject.SetActive(true);
        }

        /// <summary>
        /// The clothes items already exist under clothesContent. This only selects the first child
        /// whose name equals the stored clothes id, then stops.
        /// </summary>
        private void LoadClothesType()
        {
            foreach (Transform clothe in this.clothesContent.transform)
            {
                if (clothe.name == GlobalVariables.GetAvatartClothesType().idClothes)
                {
                    clothe.GetComponent<EditorScrollItem>().SelectItem();
                    break;
                }
            }
        }

        /// <summary>
        /// Commits all six pending keys to GlobalVariables in one go. Until then, picker choices
        /// only change the preview.
        /// </summary>
        public void SetAllParamOK()
        {
            GlobalVariables.SetAvatartHairType(chooseHairType);
            GlobalVariables.SetAvatartHairColor(chooseHairColor);
            GlobalVariables.SetAvatartEyeColor(chooseEyeColor);
            GlobalVariables.SetAvatartClothesType(chooseClothesType);
            GlobalVariables.SetAvatartSkinColor(chooseSkinColor);
            GlobalVariables.SetAvatartLipsColor(chooseLipsColor);
            actorMe.ChangeEmotion("Joy");
        }
    }
}
