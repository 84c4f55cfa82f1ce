/*
 * Each LateUpdate copies the text and alignment of the main text box's label, reached through
 * StoryManager._textBox, onto this object's own TextMeshProUGUI, so it follows the typewriter
 * effect frame by frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Amnesia
{
    public class TextBoxShadow : MonoBehaviour
    {

        TextMeshProUGUI myText;
        StoryManager _storyManager;

        void Start()
        {
            myText = GetComponent<TextMeshProUGUI>();
            _storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();
        }

        void LateUpdate()
        {
            myText.text = _storyManager._textBox.GetText().text;
            myText.alignment = _storyManager._textBox.GetText().alignment;
        }
    }
}
