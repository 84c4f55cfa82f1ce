/*
 * Runs a one-shot mini game. On Awake it shows the boar or the bear child, chosen by the static
 * animalName. Fire plays the kill trigger, restarts both particle systems and plays a matching
 * sound. LateUpdate then waits until the first system stops emitting, and MiniGameFinished clicks
 * the parent's ButtonNext and hides this object. animalName must be set before this object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Amnesia{
public class MiniGameInScene : MonoBehaviour {

		public static string animalName = "Boar";

		//Kontrolise ponasanje
		Button btnNext;

		GameObject boar,bear;
		GameObject animal;
		ParticleSystem particle1,particle2;

		bool isFireStarted;

		void Awake () {

			btnNext = transform.parent.Find("ButtonNext").GetComponent<Button>();
			boar = transform.Find("Boar").gameObject;
			bear = transform.Find("Bear").gameObject;



			particle1 = transform.Find ("Particle System").GetComponent<ParticleSystem> ();
			particle2 = transform.Find ("Particle System/Particle System").GetComponent<ParticleSystem> ();
			// Any value other than "Boar" selects the bear.
			if (MiniGameInScene.animalName == "Boar") {
				animal = boar;
				boar.SetActive (true);
				bear.SetActive (false);
			} else {
				animal = bear;
				bear.SetActive (true);
				boar.SetActive (false);
			}
		}

		void LateUpdate()
		{
			if (isFireStarted) {
				if (particle1.isEmitting == false) {
					isFireStarted = false;
					MiniGameFinished ();
				}
			}
		}

		public void Fire()
		{

			if (animal != null) {
				animal.GetComponent<Animator> ().SetTrigger ("isKilled");
				gameObject.GetComponent<Animator> ().SetTrigger ("isStoped");

				ParticleSystem.EmissionModule ps = particle1.emission;
				ps.enabled = true;
				// Calling Stop before Play restarts the effect from the beginning even if it is
				// still running.
				particle1.Stop ();
				particle1.Play ();

				ps = particle2.emission;
				ps.enabled = true;
				particle2.Stop ();
				particle2.Play ();

				// Set only after both systems are playing, so LateUpdate does not end the game on
				// a stale non-emitting state.
				isFireStarted = true;

				if (animalName == "Boar") {
					SoundManager.instance.SoundAction ("FireArrow");
				} else {
					SoundManager.instance.SoundAction ("FireBall");					
				}

			}
		}

		public void MiniGameFinished()
		{
			btnNext.onClick.Invoke();
			gameObject.SetActive (false);
		}

}
}
