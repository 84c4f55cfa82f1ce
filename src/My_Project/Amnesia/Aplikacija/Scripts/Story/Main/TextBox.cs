/*
 * Shows one story line at a time in a speech bubble with a typewriter effect. StoryManager stores
 * a Line through ShowLine, and SetPosition attaches this box under the speaking actor. When no
 * open animation plays, SetPosition calls AnimScaleFinish, which formats the text and starts the
 * ShowText coroutine. ShowTextStarted, ShowTextEnded and EndOfLine keep the Next button, arrow,
 * MomentHolder writing flag and actor talking state in step with the typing. Next clears the box
 * and asks StoryManager for the next line.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using ArabicSupport;

namespace Amnesia
{
    public class TextBox : MonoBehaviour
    {
        StoryManager _storyManager;
        public ActorManager _actorManager;

        /// <summary>
        /// The TextMeshPro label under the child "Text". TextBoxShadow copies its text and
        /// alignment every frame.
        /// </summary>
        private TextMeshProUGUI textLine;
        private Transform imgArrow;
        private Button btnEndOfLine;
        /// <summary>
        /// Public, but replaced in Awake by the sibling "ButtonNext". It is hidden while a line
        /// types and shown when the line is complete.
        /// </summary>
        public Button btnNext;

        /// <summary>
        /// Set by ShowTextStarted and cleared by ShowTextEnded, SetText and EndOfLine.
        /// </summary>
        private bool isShowTextProgress;

        /// <summary>
        /// The line being shown. It is null during choices, which makes AnimScaleFinish and
        /// SetColor do nothing, and EndOfLine expects it to be set.
        /// </summary>
        private Line _line;
        private MenuManager _menuManager;

        /// <summary>
        /// Colour SetColor applies to the label for every new line.
        /// </summary>
        public Color colTextStart;
        public Color colTextName;


        #region Base Methodes
        void Awake()
        {

            _menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();
            _storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();
            // StoryManager's _textBox field is filled only here, so this must run before
            // StoryManager uses the text box.
            _storyManager._textBox = this;
            _actorManager = GameObject.Find("Aplikacija").GetComponent<ActorManager>();

            textLine = transform.Find("Text").GetComponent<TextMeshProUGUI>();
            btnNext = transform.parent.Find("ButtonNext").GetComponent<Button>();
            // The alignment is chosen once here, top right for "_ar" and "_ir" and top left
            // otherwise. It is not updated if the language changes later.
            if (LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
            {
                textLine.alignment = TextAlignmentOptions.TopRight;
            }
            else
            {
                textLine.alignment = TextAlignmentOptions.TopLeft;
            }
        }

        void Start()
        {
            // Next stays hidden until the first line finishes typing.
            btnNext.gameObject.SetActive(false);
            colTextName = _storyManager.actorText.transform.Find("Name/Text").GetComponent<TextMeshProUGUI>().color;
        }
        #endregion

        #region ShowText
        /// <summary>
        /// Started by name so that StopCoroutine("ShowText") can cancel it. The line arrives as an
        /// object because the string overload of StartCoroutine passes a single object argument.
        /// </summary>
        IEnumerator ShowText(object lineO)
        {
            Debug.Log("!!!!!!!!!IEnumerator ShowText(object lineO)");

            ShowTextStarted();
            string line = (string)lineO;
            textLine.text = string.Empty;


            if (LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
            {
                // For "_ar" and "_ir", the text is split on the same NewLine that FormatLine
                // inserts. Each line is revealed from its end, so "abc" shows "c", "bc", then
                // "abc" at 0.03 s per character, and finished lines are kept in oldStr with a
                // newline after each.
                string[] lines = line.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.None);

                string oldStr = string.Empty;
                for (int jj = 0; jj < lines.Length; jj++)
                {
                    string _str = lines[jj];

                    for (int i = 1; i <= _str.Length; i++)
                    {
                        // deo za prikazivanje u obrnutom smeru za arapski
                        textLine.text = oldStr + _str.Substring(_str.Length - i, i);
                        yield return new WaitForSeconds(0.03f);
                    }
                    oldStr = textLine.text;
                    oldStr += System.Environment.NewLine;
                    textLine.text = oldStr;
                    yield return new WaitForSeconds(0.03f);
                }
            }
            else
            {
                // Other languages reveal left to right at 0.03 s per character, so a 37-character
                // line takes about 1.1 s.
                for (int i = 1; i <= line.Length; i++)
                {
                    textLine.text = line.Substring(0, i);
                    yield return new WaitForSeconds(0.03f);
                }
            }

            ShowTextEnded();

        }
        #endregion

        #region ShowText Events
        /// <summary>
        /// Hides Next and the arrow so the reader cannot advance mid-line. imgArrow stays null
        /// until SetPosition finds one.
        /// </summary>
        void ShowTextStarted()
        {
            isShowTextProgress = true;
            btnNext.gameObject.SetActive(false);

            if(imgArrow != null)
                imgArrow.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reverses ShowTextStarted, then tells MomentHolder that writing has stopped and stops the
        /// actor's talking.
        /// </summary>
        void ShowTextEnded()
        {
            btnNext.gameObject.SetActive(true);
            isShowTextProgress = false;

            MomentHolder.instance.TextWritting(false);

            _actorManager.CurrentActorStopTalk();

            if (imgArrow != null)
                imgArrow.gameObject.SetActive(true);
        }
        #endregion

        public TextMeshProUGUI GetText()
        {
            return textLine;
        }
        /// <summary>
        /// Sets the text at once and cancels any typing. A leading '#' drops the first and last
        /// characters, so "#hi#" becomes "hi". Unlike EndOfLine, it does not touch Next, the arrow
        /// or MomentHolder.
        /// </summary>
        public void SetText(string strText)
        {
            StopCoroutine("ShowText");
            if(strText.Length > 0 && strText[0] == '#')
                textLine.text = FormatLine(strText.Substring(1, strText.Length - 2));
            else
                textLine.text = FormatLine(strText);
            isShowTextProgress = false;

            _actorManager.CurrentActorStopTalk();
        }

        #region End of line
        /// <summary>
        /// Skips the typewriter by showing the whole formatted _line at once, then restores the
        /// same UI that ShowTextEnded would.
        /// </summary>
        public void EndOfLine()
        {

            StopCoroutine("ShowText");
            if (_line.textLine.Length > 0 && _line.textLine[0] == '#')
                textLine.text = FormatLine(_line.textLine.Substring(1, _line.textLine.Length - 2));
            else
                textLine.text = FormatLine(_line.textLine);
            isShowTextProgress = false;
            btnNext.gameObject.SetActive(true);

            MomentHolder.instance.TextWritting(false);

            if (imgArrow != null)
                imgArrow.gameObject.SetActive(true);

            _actorManager.CurrentActorStopTalk();
        }
        #endregion

        #region Next line
        /// <summary>
        /// Decides whether a Next press may advance while a moment animation or video is involved.
        /// With nothing started, it advances. Once started and stopped, it first closes the moment
        /// or continues after the video if that end was called, then advances. While still running,
        /// it advances only for a started kind whose end has not been called.
        /// </summary>
        public void Next()
        {
            // Moment

            if (MomentHolder.instance.startedAnimation || MomentHolder.instance.startedVideo)
            {
                if (MomentHolder.instance.stoppedAnimation || MomentHolder.instance.stoppedVideo)
                {
                    if (MomentHolder.instance.momentEndCalled || MomentHolder.instance.videoEndCalled)
                    {
                        if (MomentHolder.instance.momentEndCalled)
                        {
                            MomentHolder.instance.CloseMoment();
                        }
                        else if (MomentHolder.instance.videoEndCalled)
                        {
                            MomentHolder.instance.ContinueAfterVideo();
                        }

                        NextCode();
                    }
                    else
                    {
                        NextCode();
                    }
                }
                else
                {
                    // Moment

                    if (MomentHolder.instance.startedAnimation && !MomentHolder.instance.momentEndCalled) NextCode();
                    if (MomentHolder.instance.startedVideo && !MomentHolder.instance.videoEndCalled) NextCode();
                }
            }
            else
            {
                NextCode();
            }
        }

        /// <summary>
        /// Hides the bubble images, clears the text, stops sound effects and hides Next before
        /// asking StoryManager for the next line. The resulting Show call sets the box up again.
        /// </summary>
        public void NextCode()
        {
            _storyManager.actorText.transform.Find("HolderTexBox/Image").gameObject.SetActive(false);
            _storyManager.actorText.transform.Find("HolderTexBox/Cloud").gameObject.SetActive(false);
            _storyManager.actorText.transform.Find("HolderTexBox/ImageNarator").gameObject.SetActive(false);
            textLine.text = string.Empty;
            SoundManager.StopAllEffect();

            btnNext.gameObject.SetActive(false);
            _storyManager.Next();
        }
        #endregion

        #region ShowLine
        /// <summary>
        /// Only stores the line; passing null clears it.
        /// </summary>
        public void ShowLine(Line tempLine)
        {
            _line = tempLine;
        }

        /// <summary>
        /// Starts typing the stored line once the box is in place. Any running ShowText is stopped
        /// first, so two coroutines never write the same label.
        /// </summary>
        public void AnimScaleFinish()
        {

            if (_line != null)
            {

                // A '#' line is typed in bold italics with only the cloud shown and the actor
                // stopped. Its first and last characters are removed, so "#Quiet.#" types
                // "Quiet.".
                if (_line.textLine.Length > 0 && _line.textLine[0] == '#')
                {
                    textLine.fontStyle = FontStyles.Bold | FontStyles.Italic;
                    _storyManager.actorText.transform.Find("HolderTexBox/Image").gameObject.SetActive(false);
                    _storyManager.actorText.transform.Find("HolderTexBox/Cloud").gameObject.SetActive(true);
                    _storyManager.actorText.transform.Find("HolderTexBox/ImageNarator").gameObject.SetActive(false);
                    StopCoroutine("ShowText");
                    StartCoroutine("ShowText", FormatLine(_line.textLine.Substring(1, _line.textLine.Length - 2)));
                    _actorManager.CurrentActorStopTalk();
                }
                else
                {
                    textLine.fontStyle = FontStyles.Bold;
                    // Ordinary lines show the actor image, unless the actor is "Narator", which
                    // gets the narrator image instead.
                    if (_line.actor != "Narator")
                    {
                        _storyManager.actorText.transform.Find("HolderTexBox/Image").gameObject.SetActive(true);
                        _storyManager.actorText.transform.Find("HolderTexBox/ImageNarator").gameObject.SetActive(false);
                    }
                    else
                    {
                        _storyManager.actorText.transform.Find("HolderTexBox/Image").gameObject.SetActive(false);
                        _storyManager.actorText.transform.Find("HolderTexBox/ImageNarator").gameObject.SetActive(true);
                    }
                    _storyManager.actorText.transform.Find("HolderTexBox/Cloud").gameObject.SetActive(false);
                    StopCoroutine("ShowText");
                    StartCoroutine("ShowText", FormatLine(_line.textLine));
                }

                // Moment
                MomentHolder.instance.TextWritting(true);
            }
            // Also runs when _line is null, in which case SetColor returns without changing
            // anything.
            SetColor();
        }
        #endregion

        /// <summary>
        /// Moves the box under the actor's HolderTexBox/PositionTexBox, draws it last among its
        /// siblings, picks up that actor's arrow (hidden until typing ends) and centres the box. If
        /// PlayOpenSingleAnimaton reports no animation, typing starts at once; otherwise only the
        /// colour is set here.
        /// </summary>
        public void SetPosition(Transform actor)
        {
            Debug.Log("!!!!!!!!! public void SetPosition(actor = " + actor.name + " )");

            transform.SetParent(actor.Find("HolderTexBox/PositionTexBox"));
            transform.SetAsLastSibling();
            imgArrow = actor.Find("HolderTexBox/Arrow");
            if (imgArrow != null)
                imgArrow.gameObject.SetActive(false);

            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            bool isStartAnimation = _menuManager.PlayOpenSingleAnimaton(gameObject.GetComponent<Animator>());
            if (!isStartAnimation)
                AnimScaleFinish();
            else
                SetColor();
        }

        /// <summary>
        /// Replaces "****" with the player's name. Lines longer than nBr characters (37, or 42 for
        /// "_ar" and "_ir") are wrapped at spaces, and for those two languages the result is then
        /// passed through SetTackaForArabian and ArabicFixer.
        /// </summary>
        private string FormatLine(string strLine)
        {
            int nBr = 37;
            if ( LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
            {
                nBr = 42;
            }
            string retLine = string.Empty;
            
            strLine = strLine.Replace("****", GlobalVariables.strMyName);
            
            if (strLine.Length > nBr)
            {
                string[] words = strLine.Split(' ');
                
                int brojac = 0;

                for (int i = 0; i < words.Length; i++)
                {

                    string s = words[i];
                    // brojac counts the current row plus one space per word, and a word moves to a
                    // new row when the count plus its length reaches nBr. For example, with nBr 37
                    // and brojac 34, a 5-letter word gives 39, so a newline goes before it and
                    // brojac becomes 6. A single word longer than nBr is never split.
                    if (brojac + s.Length < nBr)
                    {
                        brojac += s.Length + 1;
                    }
                    else
                    {
                        retLine += System.Environment.NewLine;
                        brojac = s.Length + 1;
                    }
                    retLine += (i == words.Length - 1) ? s : s + " ";
                }
            }
            else
            {
                retLine = strLine;
            }

            if (LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
            {
                GlobalVariables.SetTackaForArabian(ref retLine);
                retLine = ArabicFixer.Fix(retLine, false, false);
            }

            return retLine;
        }

        /// <summary>
        /// Every new line starts in colTextStart; nothing changes while no line is stored.
        /// </summary>
        void SetColor()
        {
            if (_line == null)
                return;

            textLine.color = colTextStart;

        }
    }
}
