// Stand-in of the Unity editor's tester menu (not part of the game): buttons on the test panel call
// HelpTest's static tools and write what they found on the panel.
using Amnesia;
using TMPro;
using UnityEngine;

namespace Player
{
    public class TesterTools : MonoBehaviour
    {
        public TextMeshProUGUI report;

        public void CopyAction()
        {
            HelpTest.ActionToClipBoard("ShowItem", "Key_On", "SoundAction", "Door");
        }

        public void CopyActionLine()
        {
            HelpTest.ActionToClipBoardEmpty("MiniGame", "Boar");
        }

        public void ResetData()
        {
            HelpTest.ResetPlayerPrefs();
            report.text = "Saved data deleted";
        }

        public void Screenshot()
        {
            HelpTest.SaveScreenShoot();
            report.text = "Screenshot saved";
        }

        public void CheckScene()
        {
            GameObject canvas = GameObject.Find("Canvas");
            HelpTest.AddScirptToGuiELements(canvas);
            GameObject nan = null, spring = null;
            foreach (GameObject root in UnityEngine.Engine.Roots)
            {
                nan = nan ?? HelpTest.CheckInfinityError(root);
                spring = spring ?? HelpTest.CheckSpringManager(root);
                HelpTest.ChangeStiffnessForce(root.transform);
            }
            report.text = "NaN bounds: " + (nan == null ? "none" : nan.name) + ", SpringManager without actor: " + (spring == null ? "none" : spring.name);
        }
    }
}
