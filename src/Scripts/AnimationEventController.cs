/*
 * Forwards parameterless or single int or string callbacks to scene-wide objects: ScenaControler
 * on Canvas, and StoryManager and ActorManager on Aplikacija, all found by name in Start. The two
 * managers are looked up only outside the MainMenu, EndMenu and EditorCharacter scenes, so methods
 * that use them fail in those scenes. Other methods move actors in and out of view, show the talk
 * box or close the prolog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Amnesia
{
    public class AnimationEventController : MonoBehaviour {

        private ScenaControler _scenaControler;
        private StoryManager _storyManager;
        private ActorManager _actorManager;

        void Start()
        {
            _scenaControler = GameObject.Find("Canvas").GetComponent<ScenaControler>();

            if (SceneManager.GetActiveScene().name != "MainMenu"
                && SceneManager.GetActiveScene().name != "EndMenu"
                && SceneManager.GetActiveScene().name != "EditorCharacter")
            {
                _storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();
                _actorManager = GameObject.Find("Aplikacija").GetComponent<ActorManager>();
            }
        }

        public void GoToNextScene()
        {
            // GlobalVariables.isNextScene picks the destination: 3 opens the editor, 2 the end
            // menu, 1 the next scene, and any other value goes home.
            if (GlobalVariables.isNextScene == 3)
                _scenaControler.GoToEditorCharacterAfterAnim();
            else if (GlobalVariables.isNextScene == 2)
                _scenaControler.GoToEndMenuAfterAnim();
            else if (GlobalVariables.isNextScene == 1)
                _scenaControler.GoToNextSceneAfterAnima();     
            else
                _scenaControler.GoToHomeAfterAnim();       
        }

        public void ActorFinishLeftToRigh()
        {
            Transform s = this.gameObject.transform; 
            // Objects named Choiceser are ignored. Only Actor_Me moves the text box; other actors
            // just log.
            if (s != null && this.gameObject.name != "Choiceser")
            {
                if (s.name == "Actor_Me")
                {
                    _storyManager._textBox.SetPosition(s);
                }
                else
                {
                    Debug.Log("-+-" + s.name + " izlazi sa scene");
                }
            }
        }

        public void ActorFinishRightToLeft()
        {
            Transform s = this.gameObject.transform;
            if (s != null && this.gameObject.name != "Choiceser")
            {
                // Mirror of the left-to-right case: here every actor except Actor_Me finishes the
                // text box scale animation.
                if (s.name != "Actor_Me")
                {
                    _storyManager._textBox.AnimScaleFinish();
                }
                else
                {
                    Debug.Log("-+-" + s.name + " izlazi sa scene");
                }
            }
        }

        public void AnswerShow(int i)
        {
            _storyManager.AnswerAnimation(i);
        }

        public void SetActiveCurrentActor(int isShow)
        {
            // An argument of 1 shows the current actor; any other value hides it.
            _actorManager.ShowCurrentActor(isShow == 1);
        }

        public void SoundOn(string clip)
        {
            SoundManager.instance.SoundAction(clip);
        }

        public void ChoiceserFinish()
        {
            _actorManager.CheckFinishChoiceser();
        }

        public void KissAnimationFinish()
        {
            _storyManager._textBox.Next();
        }

        public void ChoiserAnima(int flag)
        {
            GlobalVariables.isChoserAnima = flag;
        }

        public void CameraOnActor()
        {
        }

        /// <summary>
        /// Parks every child of Actors at y 50 and brings the one named GlobalVariables.actorToShow
        /// back to the origin. Transform.Find searches direct children only; if none matches, all
        /// actors stay parked and the talk box is left unchanged.
        /// </summary>
        public void CameraOutActor()
        {
            // posle prekretka kamera se vraca na aktora:
            // aktori van scene:
            Transform t = GameObject.Find("Actors").transform;

            foreach(Transform tr in t){
                tr.localPosition = new Vector3(0, 50f, 0);
            }

            Transform tt = t.Find(GlobalVariables.actorToShow);

            // aktor na sce:
            if(tt != null){
                tt.localPosition = new Vector3(0,0, 0);

                tt = GameObject.Find("Canvas/Panel/Talk/Actor_Text").transform;

                // The text box is positioned on Actor_Text, then that object's CanvasGroup is made
                // visible and clickable.
                _storyManager._textBox.SetPosition(tt);

                // pokazi talk box
                tt.GetComponent<CanvasGroup>().alpha = 1;
                tt.GetComponent<CanvasGroup>().blocksRaycasts = true;
                tt.GetComponent<CanvasGroup>().interactable = true;
            }

        }

        public void PrologFinished()
        {
            // GameObject.Find returns only active objects, so these must still be active when this
            // runs. The last call fires the Next button's click listeners as if it were pressed.
            GameObject.Find("Canvas/Panel/Talk/BackgroundProlog").gameObject.SetActive(false);
            GameObject.Find("Canvas/Panel/Talk/ChapterName").gameObject.SetActive(false);
            GameObject.Find("Canvas/Panel/Talk/ButtonNext").GetComponent<Button>().onClick.Invoke();
        }
    }
}
