/*
 * Runs the dialogue by pulling lines from the global storyBook and handing each one to the text
 * box, actor manager and action manager. When a story item runs out of lines, it either opens one
 * of two answer panels or moves on to the next item, then the next scene, chapter and story.
 * Answer buttons call back into ChoseAnswer or ChoseAnswerQuest, which record the chosen index in
 * storyBook, close the panel and resume. LateUpdate works with GlobalVariables.isChoserAnima to
 * move the text box into the Choices panel, and it remembers the box's old parent so the answer
 * handlers can put it back. The methods after ConfirmChoseAnswer switch scene objects, animations
 * or particles, mostly found by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Amnesia;
using UnityEngine.SceneManagement;
using TMPro;
using ArabicSupport;

namespace Amnesia
{
    public class StoryManager : MonoBehaviour
    {
        /// <summary>
        /// Found by name in Awake and used to play and stop the answer panel animations.
        /// </summary>
        private MenuManager _menuManager;
        /// <summary>
        /// Whatever the Inspector holds for these two is replaced in Awake by the components on the
        /// object named "Aplikacija".
        /// </summary>
        public ActorManager _actorManager;
        public ActionManager _actionManager;
        /// <summary>
        /// Not looked up here: TextBox.Awake assigns itself to this field, and every method below
        /// that touches the text box relies on that having happened.
        /// </summary>
        public TextBox _textBox;

        public GameObject actorText;


        /// <summary>
        /// Full-screen cover behind the answer panels. It is shown by moving it to anchored (0,0)
        /// and hidden by moving it to (0,3000).
        /// </summary>
        public GameObject _blackCoverChoiceser;
        /// <summary>
        /// Must be set in the Inspector, because Awake searches under it for
        /// "TextHolder/PositionTexBox". It is the panel used for Choices items.
        /// </summary>
        public GameObject choiceser;
        /// <summary>
        /// While the Choices panel opens, LateUpdate reparents the text box here once the box's
        /// world y drops to this object's y.
        /// </summary>
        public GameObject choiceserTextHolder;
        /// <summary>
        /// Panel used for ChoicesQuest items. Its answer labels are legacy UI Text rather than
        /// TextMeshPro.
        /// </summary>
        public GameObject choiceserQuest;
        /// <summary>
        /// Both lists need at least four entries, because the show methods index 0 to 3
        /// unconditionally. A button's position in its list is the answer index sent to storyBook.
        /// </summary>
        public List<GameObject> listBtnAnswers;
        public List<GameObject> listBtnAnswersQuest;

        /// <summary>
        /// Captured once per opening animation in LateUpdate, guarded by isSetOldValue. The answer
        /// handlers use oldChoiceserParent to reparent the text box back.
        /// </summary>
        private Transform oldChoiceserParent;
        private bool isSetOldValue;
        private Vector3 oldChoiceserTextHolder = Vector3.zero;

        /// <summary>
        /// Every lookup uses GameObject.Find, which only finds active objects, so "Canvas",
        /// "Aplikacija" and "Talk" must be active when this runs.
        /// </summary>
        void Awake()
        {
            _menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();
            _actorManager = GameObject.Find("Aplikacija").GetComponent<ActorManager>();
            _actionManager = GameObject.Find("Aplikacija").GetComponent<ActionManager>();

            _blackCoverChoiceser = GameObject.Find("Talk").transform.Find("BlackCoverChoiceser").gameObject;
            actorText = GameObject.Find("Talk").transform.Find("Actor_Text").gameObject;
            choiceserTextHolder = choiceser.transform.Find("TextHolder/PositionTexBox").gameObject;

        }

        /// <summary>
        /// The scene must be read into storyBook before StartStory asks for its current line.
        /// StartStory is invoked by name after 0.3 s, so renaming it breaks this call.
        /// </summary>
        void Start()
        {
            GlobalVariables.storyBook.ReadCurrentScene();
            Invoke("StartStory", 0.3f);
        }

        // moze da se poziva na tako neki globalni dugme, ali tek kad se stories izmenjaju
        public void ResetStory()
        {
            GlobalVariables.ResetStory();
            StartStory();
        }

        // moze da se poziva kad se preide sa jednog na drug StoryItem
        public void StartStory()
        {
            Line _line = GlobalVariables.storyBook.GetCurrentLine();
            Show(_line);
        }

        // moze da se poziva po potrebi kad se odradi ispis jednog segmenta iz StoryItem-a (npr kad se klkne na dugme next)
        public void Next()
        {
            Line _line = GlobalVariables.storyBook.GetNextLine();
            Show(_line);
        }

        /// <summary>
        /// Recurses through story items. When an item has no more lines and is not a choice item,
        /// it advances to the next item and shows that item's current line. That line may itself be
        /// null, which repeats the step, and when no items remain it falls through to EndOfScene.
        /// </summary>
        public void Show(Line _line)
        {
            if (_line != null)
            {
                // ShowLine only stores the line. The typewriter effect is started later by
                // TextBox.AnimScaleFinish.
                _textBox.ShowLine(_line);
                _actorManager.SetActor(_line);

                // actions
                foreach (ActionStory _action in _line.actions)
                    _actionManager.DoAction(_action);

                // Exact text match: a line reading "THE END !!!" hides the Next button, so the
                // reader cannot advance past it.
                if (_line.textLine == "THE END !!!")
                {
                    _textBox.btnNext.gameObject.SetActive(false);
                }
            }
            else // ako nema vise linija u objektu
            {
                // Choice items are only recognised after their lines are used up, so any lines
                // they contain are shown before the answer panel opens.
                if (GlobalVariables.storyBook.GetCurrentType() == GlobalEnum.StoryItemType.Choices)
                {
                    ShowChoiceser();
                }
                else if (GlobalVariables.storyBook.GetCurrentType() == GlobalEnum.StoryItemType.ChoicesQuest)
                {
                    ShowChoiceserQuests();
                }
                else
                {
                    Debug.Log("dosli smo do kraja, treba preci na sledeci StoryItem");
                    StoryItem _storyItem = GlobalVariables.storyBook.GetNextStoryItem();
                    if (_storyItem != null)
                    {
                        Show(GlobalVariables.storyBook.GetCurrentLine());
                    }
                    else // dosli smo do kraja scene
                    {
                        EndOfScene();
                    }
                }
            }
        }

        /// <summary>
        /// Hides the Next button, actor label and actors before asking storyBook to advance a
        /// scene. A non-null next scene is loaded through ScenaControler; otherwise the chapter end
        /// is handled.
        /// </summary>
        public void EndOfScene()
        {
            Debug.Log("dosli smo do kraja, treba preci na sledecu scenu");
            _textBox.btnNext.gameObject.SetActive(false);
            actorText.SetActive(false);
            _actorManager.CloseAll();
            StoryScene _nextScene = GlobalVariables.storyBook.GetNextScene();
            if (_nextScene != null)
            {
                GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToNextScene();
            }
            else // dosli smo do kraja chaptera
            {
                EndOfChapter();
            }
        }

        /// <summary>
        /// When a next chapter exists, this goes to the end menu rather than straight on.
        /// EndOfStory runs only when GetNextChapter returns null.
        /// </summary>
        public void EndOfChapter()
        {
            Debug.Log("dosli smo do kraja chaptera, treba preci na sledeci");
            StoryChapter _nextChapter = GlobalVariables.storyBook.GetNextChapter();
            if (_nextChapter != null)
            {
                GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToEndMenu();
            }
            else // dosli smo do kraja price
            {
                EndOfStory();
            }
        }

        /// <summary>
        /// Outside the scene named "MainMenu" this opens the end menu. Inside it, the global story
        /// state is reset before the next scene is loaded.
        /// </summary>
        public void EndOfStory()
        {
            Debug.Log("dosli smo do kraja price, treba preci na sledecu aplikaciju");
            if (SceneManager.GetActiveScene().name != "MainMenu")
            {
                GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToEndMenu();
            }
            else
            {
                GlobalVariables.ResetStory();
                GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToNextScene();
            }
        }



        /// <summary>
        /// At isChoserAnima 0 nothing happens. At 1 (opening), the panel takes over the text box
        /// once the box has moved down to the holder's height. Any other positive value is treated
        /// as closing: once the box is back at or below its saved height, the saved values are
        /// released so the next choice captures them again.
        /// </summary>
        void LateUpdate()
        {
            if (GlobalVariables.isChoserAnima > 0)
            {
                if (!isSetOldValue)
                {
                    oldChoiceserTextHolder = _textBox.transform.position;
                    oldChoiceserParent = _textBox.transform.parent;
                    isSetOldValue = true;
                }
                if (GlobalVariables.isChoserAnima == 1)
                {
                    if (_textBox.transform.position.y <= choiceserTextHolder.transform.position.y)
                    {
                        _textBox.transform.SetParent(choiceserTextHolder.transform);
                        // SetParent keeps the world position by default, so only the local y snaps
                        // to 10, while x and z stay as they are.
                        _textBox.transform.localPosition = new Vector3(_textBox.transform.localPosition.x, 10, _textBox.transform.localPosition.z);
                    }
                }
                else // nazad se krece
                {
                    if (_textBox.transform.position.y <= oldChoiceserTextHolder.y)
                        isSetOldValue = false;
                }

            }
        }

        /// <summary>
        /// Turns the current question into the Choices panel. The question text is set instantly
        /// instead of typed, the actor is set from the question but stopped from talking, and up to
        /// four answer buttons are filled.
        /// </summary>
        public void ShowChoiceser()
        {
            _menuManager.PlayOpenSingleAnimaton(choiceser.GetComponent<Animator>());

            _textBox.btnNext.gameObject.SetActive(false);
            // Clearing the stored line makes a later AnimScaleFinish or SetColor on the text box
            // do nothing, so the question text set next is not replaced by a typed line.
            _textBox.ShowLine(null);
            _textBox.SetText(GlobalVariables.storyBook.GetCurrentQuestion().textLine);
            _actorManager.SetActor(GlobalVariables.storyBook.GetCurrentQuestion());

            _actorManager.CurrentActorStopTalk();

            _blackCoverChoiceser.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            // The actor label group is faded out only here; ShowChoiceserQuests leaves it visible.
            actorText.GetComponent<CanvasGroup>().alpha = 0;
            List<Answer> _listAnswer = GlobalVariables.storyBook.GetListAnswer();
            for (int i = 0; i < 4; i++) // 4 je uvek najveci broj odgovora
            {
                // With 2 answers, buttons 0 and 1 are filled and shown, while buttons 2 and 3 are
                // hidden and relabelled "Answer2" and "Answer3".
                if (i < _listAnswer.Count)
                {
                    listBtnAnswers[i].gameObject.SetActive(true);

                    string _str = _listAnswer[i].textAnswer;
                    // For "_ar" and "_ir", the answer goes through SetTackaForArabian and
                    // ArabicFixer before the "****" placeholder is replaced, so the player's name
                    // is inserted after the fix.
                    if (LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
                    {
                        GlobalVariables.SetTackaForArabian(ref _str);
                        _str = ArabicFixer.Fix(_str, false, false);
                    }
                    _str = _str.Replace("****", GlobalVariables.strMyName);

                    listBtnAnswers[i].transform.Find("Text").GetComponent<TextMeshProUGUI>().text = _str;
                }
                else
                {
                    listBtnAnswers[i].gameObject.SetActive(false);
                    listBtnAnswers[i].transform.Find("Text").GetComponent<TextMeshProUGUI>().text = "Answer" + i;
                }
            }
        }
        /// <summary>
        /// Same steps as ShowChoiceser, but for the quest panel and listBtnAnswersQuest, with
        /// legacy Text labels and the actor label left visible.
        /// </summary>
        public void ShowChoiceserQuests()
        {

            _menuManager.PlayOpenSingleAnimaton(choiceserQuest.GetComponent<Animator>());

            _textBox.btnNext.gameObject.SetActive(false);
            _textBox.ShowLine(null);
            _textBox.SetText(GlobalVariables.storyBook.GetCurrentQuestion().textLine);
            _actorManager.SetActor(GlobalVariables.storyBook.GetCurrentQuestion());
            _actorManager.CurrentActorStopTalk();

            _blackCoverChoiceser.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            List<Answer> _listAnswer = GlobalVariables.storyBook.GetListAnswer();
            for (int i = 0; i < 4; i++) // 4 je uvek najveci broj odgovora
            {
                if (i < _listAnswer.Count)
                {
                    listBtnAnswersQuest[i].gameObject.SetActive(true);

                    string _str = _listAnswer[i].textAnswer;
                    if (LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
                    {
                        GlobalVariables.SetTackaForArabian(ref _str);
                        _str = ArabicFixer.Fix(_str, false, false);
                    }
                    _str = _str.Replace("****", GlobalVariables.strMyName);

                    listBtnAnswersQuest[i].transform.Find("Text").GetComponent<Text>().text = _str;
                }
                else
                {
                    listBtnAnswersQuest[i].gameObject.SetActive(false);
                    listBtnAnswersQuest[i].transform.Find("Text").GetComponent<Text>().text = "Answer" + i;
                }
            }
        }

        /// <summary>
        /// Waits one frame, then 0.5 s before each active button's open animation, so active
        /// buttons appear one after another. Hidden buttons add no delay.
        /// </summary>
        IEnumerator AnswerAnimation()
        {
            yield return null;
            for (int i = 0; i < listBtnAnswers.Count; i++)
            {
                if (listBtnAnswers[i].gameObject.activeSelf)
                {
                    yield return new WaitForSeconds(0.5f);
                    _menuManager.PlayOpenSingleAnimaton(listBtnAnswers[i].GetComponent<Animator>());
                }
            }
        }
        /// <summary>
        /// Plays the open animation of one answer button, but only if that button is active. The
        /// index must lie within listBtnAnswers.
        /// </summary>
        public void AnswerAnimation(int i)
        {
            if (listBtnAnswers[i].gameObject.activeSelf)
            {
                _menuManager.PlayOpenSingleAnimaton(listBtnAnswers[i].GetComponent<Animator>());

            }
        }

        /// <summary>
        /// If the button is not in listBtnAnswersQuest, IndexOf gives -1 and no answer is recorded,
        /// but the panel still closes and the story resumes.
        /// </summary>
        public void ChoseAnswerQuest(GameObject goBtn)
        {
            // premesti Question nazad u Story od StoryItem

            List<ActionStory> listAction = null;

            int index = listBtnAnswersQuest.IndexOf(goBtn);
            if (index >= 0)
            {
                listAction = GlobalVariables.storyBook.SetAnswer(index);
            }

            // Returns the text box to the parent saved by LateUpdate and centres it, undoing the
            // move into the panel.
            _textBox.transform.SetParent(oldChoiceserParent);
            _textBox.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            _textBox.SetText(string.Empty);
            _blackCoverChoiceser.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 3000);
            actorText.GetComponent<CanvasGroup>().alpha = 1;

            _menuManager.PlayStopSingleAnimaton(choiceserQuest.GetComponent<Animator>());
            _textBox.btnNext.gameObject.SetActive(true);

            // The answer's actions run after StartStory, so they act after the line storyBook now
            // reports as current has been shown.
            StartStory();

            if (listAction != null)
            {
                foreach (ActionStory _action in listAction)
                    _actionManager.DoAction(_action);
            }
        }



        /// <summary>
        /// Same flow as ChoseAnswerQuest, but the index comes from listBtnAnswers. The panel to
        /// close is picked by the button's parent name, so a button under an object named
        /// "ChoiceserQuest" closes the quest panel.
        /// </summary>
        public void ChoseAnswer(GameObject goBtn)
        {

            List<ActionStory> listAction = null;

            int index = listBtnAnswers.IndexOf(goBtn);
            if (index >= 0)
            {
                listAction = GlobalVariables.storyBook.SetAnswer(index);
            }

            _textBox.transform.SetParent(oldChoiceserParent);
            _textBox.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            _textBox.SetText(string.Empty);
            _blackCoverChoiceser.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 3000);
            actorText.GetComponent<CanvasGroup>().alpha = 1;

            if (goBtn.transform.parent.name == "ChoiceserQuest")
            {
                _menuManager.PlayStopSingleAnimaton(choiceserQuest.GetComponent<Animator>());
            }
            else
            {
                _menuManager.PlayStopSingleAnimaton(choiceser.GetComponent<Animator>());
            }

            _textBox.btnNext.gameObject.SetActive(true);

            StartStory();

            if (listAction != null)
            {
                foreach (ActionStory _action in listAction)
                    _actionManager.DoAction(_action);
            }
        }

        /// <summary>
        /// Records no answer, keeps the actor label faded out, restores Next and shows the current
        /// line. It then resets the local position of the actor called "Me".
        /// </summary>
        public void ConfirmChoseAnswer()
        {
            _blackCoverChoiceser.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 3000);
            actorText.GetComponent<CanvasGroup>().alpha = 0;
            _textBox.btnNext.gameObject.SetActive(true);

            StartStory();
            _actorManager.ResetLocalPosition("Me");
        }


        /// <summary>
        /// The name is looked up with GeneralGlobalVariables.strMyLanguage in the current chapter's
        /// dicNameLanguages, so the chapter needs an entry for that language or the dictionary
        /// lookup throws.
        /// </summary>
        public void ShowChapterName()
        {
            // turn on the black pipe
            GameObject _gameObjBackgProlog = GameObject.Find("Canvas/Panel/Talk/BackgroundProlog");
            _gameObjBackgProlog.SetActive(true);

            GameObject _gameObject = GameObject.Find("Canvas/Panel/Talk/ChapterName");
            _gameObject.SetActive(true);
            _gameObject.transform.Find("Holder/Text").GetComponent<TextMeshProUGUI>().text = GlobalVariables.storyBook.GetCurrentChapter().dicNameLanguages[GeneralGlobalVariables.strMyLanguage];
        }

        public void BallAnimation(string trigger)
        {
            Animator animBall = GameObject.Find("Canvas/Panel/Talk/BasketballMoving/Ball").GetComponent<Animator>();
            // Any trigger string other than "Fly" sets the "Catch" trigger.
            if (trigger == "Fly")
            {
                animBall.SetTrigger("Fly");
            }
            else
            {
                animBall.SetTrigger("Catch");
            }
        }

        public void BallSetActive(string active)
        {
            // Only the exact string "On" activates the object; any other value deactivates it.
            // Sentinel and ShowItem follow the same rule.
            GameObject.Find("Canvas/Panel/Talk/BasketballMoving").SetActive(active == "On");
        }

        public void PaperAnimation()
        {
            GameObject _gameObject = GameObject.Find("Canvas/Panel/Talk/PaperFlaying");
            _gameObject.SetActive(true);
        }

        public void PhotoAnimation()
        {
            GameObject _gameObject = GameObject.Find("Canvas/Panel/Talk/FoundPhoto");
            _gameObject.SetActive(true);
        }

        public void FoundItem()
        {
            GameObject _gameObject = GameObject.Find("Canvas/Panel/Talk/FoundItem");
            _gameObject.SetActive(true);
        }

        public void FoundItem2()
        {
            GameObject _gameObject = GameObject.Find("Canvas/Panel/Talk/FoundItem2");
            _gameObject.SetActive(true);
        }
        public void UnconsciousAnimation()
        {
            GameObject _gameObject = GameObject.Find("Canvas/Panel/Talk/Unconscious");
            _gameObject.SetActive(true);
        }

        public void MomentAnimation() {
            GameObject _gameObject = GameObject.Find("Moment");
            _gameObject.SetActive(true);
        }

        public void MomentAnimationStay(string active) {
            MomentHolder.instance.Toggle(active);
        }

        public void MomentAnimationShare()
        {
            GameObject _gameObject = GameObject.Find("Canvas/Panel/Talk/MomentShare");
            _gameObject.SetActive(true);
        }

        /// <summary>
        /// With "On", the object is enabled and emission and playback start. Any other value only
        /// stops emission and playback and leaves the object active. The emission module is a
        /// handle onto the system, so setting em.enabled changes the system itself.
        /// </summary>
        public void ParticleOn(string onOff)
        {
            GameObject _gameObject = GameObject.Find("Canvas/Panel/Talk/Particle");
            var em = _gameObject.GetComponentInChildren<ParticleSystem>().emission;
            if (onOff == "On")
            {
                _gameObject.SetActive(true);
                em.enabled = true;
                _gameObject.GetComponentInChildren<ParticleSystem>().Play();
            }
            else
            {
                em.enabled = false;
                _gameObject.GetComponentInChildren<ParticleSystem>().Stop();
            }
        }

        public void MiniGame(string animalName)
        {
            // The static animal name is set before the mini-game object is switched on, so it is
            // already in place when that object becomes active.
            MiniGameInScene.animalName = animalName;
            GameObject _gameObject = GameObject.Find("Canvas/Panel/Talk/MiniGame");
            _gameObject.SetActive(true);
        }

        public void Sentinel(string active)
        {
            // Both sentinel objects are switched together from the same flag.
            GameObject _gameObject = GameObject.Find("CanvasBack/Panel/Background/Image1/Sentinel1");
            _gameObject.SetActive(active == "On");
            _gameObject = GameObject.Find("CanvasBack/Panel/Background/Image1/Sentinel2");
            _gameObject.SetActive(active == "On");
        }


        public void ShowItem(string itemToShow, string active)
        {
            // The object name is built from the argument, for example "Key" gives
            // "Canvas/Panel/Talk/ShowItem_Key".
            GameObject _gameObject = GameObject.Find("Canvas/Panel/Talk/ShowItem_" + itemToShow);
            _gameObject.SetActive(active == "On");
        }
    }
}
