/*
 * Routes a story action, already split into a function name and a list of string parameters, to
 * whatever carries it out. The targets are the StoryManager or ActorManager on this GameObject,
 * GlobalVariables, the CMS singleton, the Canvas's ScenaControler, the glitch effect or the
 * SoundManager. Awake must run before DoAction, because it caches the two sibling components.
 * Parameters arrive as text and are converted here: numbers are parsed with the invariant culture,
 * and the word "On" becomes true. A function name with no matching case is only logged.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Amnesia
{
    public class ActionManager : MonoBehaviour
    {
        private StoryManager _storyManager;
        private ActorManager _actorManager;

        void Awake()
        {
            // Both components are looked up on this same GameObject, not on its children or
            // parents.
            _storyManager = GetComponent<StoryManager>();
            _actorManager = GetComponent<ActorManager>();
        }

        // runs one action of a line or an answer: "Function_param1_param2"
        public void DoAction(ActionStory action)
        {
            // Each case reads only as many entries as it uses. A list shorter than that throws
            // ArgumentOutOfRangeException, and any extra entries are ignored.
            List<string> param = action.listParameter;
            switch (action.function)
            {
                case "Finished":
                    GlobalVariables.SetFinished(param[0]);
                    break;
                case "LoadFBVideo":
                    // The name and parameters are joined back with underscores. For example,
                    // LoadFBVideo with parameters [a, b] is sent as "LoadFBVideo_a_b", and the
                    // analytics case below builds its event name the same way.
                    ZenvirixCMS.Instance.StartCMSAction(action.function + "_" + string.Join("_", param));
                    break;
                case "AnalitcStoryItem":
                    ZenvirixCMS.Instance.FlurryEvent(action.function + "_" + string.Join("_", param));
                    break;

                // StoryManager
                case "ShowChapterName":
                    _storyManager.ShowChapterName();
                    break;
                case "BallAnimation":
                    _storyManager.BallAnimation(param[0]);
                    break;
                case "BallSetActive":
                    _storyManager.BallSetActive(param[0]);
                    break;
                case "PaperAnimation":
                    _storyManager.PaperAnimation();
                    break;
                case "PhotoAnimation":
                    _storyManager.PhotoAnimation();
                    break;
                case "FoundItem":
                    _storyManager.FoundItem();
                    break;
                case "FoundItem2":
                    _storyManager.FoundItem2();
                    break;
                case "UnconsciousAnimation":
                    _storyManager.UnconsciousAnimation();
                    break;
                case "MomentAnimation":
                    _storyManager.MomentAnimation();
                    break;
                case "MomentAnimationStay":
                    _storyManager.MomentAnimationStay(param[0]);
                    break;
                case "MomentAnimationShare":
                    _storyManager.MomentAnimationShare();
                    break;
                case "ParticleOn":
                    _storyManager.ParticleOn(param[0]);
                    break;
                case "MiniGame":
                    _storyManager.MiniGame(param[0]);
                    break;
                case "Sentinel":
                    _storyManager.Sentinel(param[0]);
                    break;
                case "ShowItem":
                    _storyManager.ShowItem(param[0], param[1]);
                    break;

                // ActorManager
                case "MoveActor":
                    // The second parameter is parsed with the invariant culture, so "1.5" reads as
                    // 1.5 whatever the device locale. A malformed number throws FormatException
                    // and stops this action.
                    _actorManager.MoveActor(param[0], float.Parse(param[1], CultureInfo.InvariantCulture));
                    break;
                case "ResetLocalPosition":
                    _actorManager.ResetLocalPosition(param[0]);
                    break;
                case "ChangeClothes":
                    _actorManager.ChangeClothes(param[0], param[1]);
                    break;
                case "AddRemoveClothes":
                    // Only the exact, case-sensitive text "On" gives true. "on", "Off" or any
                    // other text gives false, and the same holds for AnimationClock.
                    _actorManager.AddRemoveClothes(param[0], param[1] == "On");
                    break;
                case "ChangeHairStyle":
                    _actorManager.ChangeHairStyle(param[0], param[1]);
                    break;
                case "AnimationActor":
                    // The animation name is passed through the shared GlobalVariables.strAnimActor
                    // rather than as an argument, so it has to be stored before
                    // AnimationActorCurrActor runs; this order ensures that.
                    GlobalVariables.strAnimActor = param[0];
                    _actorManager.AnimationActorCurrActor();
                    break;
                case "AnimationClock":
                    _actorManager.AnimationClock(param[0] == "On");
                    break;
                case "ClockSet":
                    // Both values are parsed as integers with the invariant culture; a value such
                    // as "7.5" throws FormatException.
                    _actorManager.ClockSet(int.Parse(param[0], CultureInfo.InvariantCulture), int.Parse(param[1], CultureInfo.InvariantCulture));
                    break;
                case "FinishAnimationClock":
                    _actorManager.FinishAnimationClock();
                    break;
                case "KissAnimation":
                    _actorManager.KissAnimation(param[0], param[1]);
                    break;
                case "FlowerAnimation":
                    _actorManager.FlowerAnimation(param[0], param[1]);
                    break;
                case "SetBowMe":
                    _actorManager.SetBowMe(param[0]);
                    break;
                case "SetHelmetHiro":
                    _actorManager.SetHelmetHiro(param[0]);
                    break;

                // others
                case "ShowEditorButton":
                    // The Canvas is looked up by name on every call. If no active object is named
                    // "Canvas", GameObject.Find gives null and this case fails.
                    GameObject.Find("Canvas").GetComponent<ScenaControler>().ShowEditorButton(param[0]);
                    break;
                case "SetNextScene":
                    GlobalVariables.SetNextScene(param[0]);
                    break;
                case "StartGlitching":
                    TemporaryGlitch.instance.StartGlitching();
                    break;
                case "SoundAction":
                    // SoundManager.instance is set in SoundManager.Awake, so a SoundManager must
                    // have woken before a story sends this action.
                    SoundManager.instance.SoundAction(param[0]);
                    break;
                default:
                    // An unknown name is logged rather than thrown, so the rest of the story keeps
                    // running past it.
                    Debug.LogError("ActionManager - unknown action: " + action.function);
                    break;
            }
        }
    }
}
