/*
 * One selectable entry in an editor list. SelectItem forwards itself to the EditorChapterManager
 * picker for its category, then shows its mark; Deselect only hides the mark.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Amnesia
{
    public class EditorScrollItem : MonoBehaviour
    {
        public EditorChapterManager editor;
        public TYPE scrollItemType;
        public enum TYPE { HairType, HairColor, Clothes, SkinColor, LipsColor, EyesColor }
        /// <summary>
        /// Highlight shown while this item is the chosen one in its list.
        /// </summary>
        public GameObject selected;

        public void SelectItem()
        {
            switch (scrollItemType)
            {
                case TYPE.HairType:
                    editor.SetHairType(this);
                    break;
                case TYPE.HairColor:
                    editor.ColorPickerHair(this);
                    break;
                case TYPE.Clothes:
                    editor.SetClothesType(this);
                    break;
                case TYPE.SkinColor:
                    editor.ColorPickerSkin(this);
                    break;
                case TYPE.LipsColor:
                    editor.ColorPickerLips(this);
                    break;
                case TYPE.EyesColor:
                    editor.ColorPickerEye(this);
                    break;
                default:
                    break;
            }
            // Runs after the callback, so the mark stays on even though the callback deselects the
            // previous item, which can be this same one.
            selected.SetActive(true);
        }

        public void Deselect()
        {
            selected.SetActive(false);
        }
    }
}
