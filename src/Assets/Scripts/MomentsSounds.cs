/*
 * Receives animation events from a moment's animator. It plays the next clip of audioInOrder on a
 * newly added AudioSource and forwards the animation's end to MomentHolder.instance. It also
 * triggers vibration and swaps the listed renderers between the normal and glitch materials.
 */
using UnityEngine;
using Anima2D;

namespace Amnesia{
	public class MomentsSounds : MonoBehaviour {

		public AudioClip [] audioInOrder;
		int counter;

		public SpriteMeshInstance [] spriteMesh;
		public SpriteRenderer [] spriteRenderer;
		public Material normal;
		public Material glitch;

		public void PlayNextSound()
		{
			// Each call adds a separate AudioSource, so earlier clips keep playing; counter is
			// never reset.
			AudioSource a = gameObject.AddComponent<AudioSource> ();
			a.clip = audioInOrder [counter];
			counter++;
			a.Play ();
		}

		public void AnimationEndEvent()
		{
			MomentHolder.instance.AnimationEndedEvent ();
		}

		public void Vibrate()
		{
			SoundManager.Vibrate ();
		}

		public void GlitchOn()
		{
			foreach (SpriteMeshInstance item in spriteMesh) {
				item.sharedMaterial = glitch;
			}
			foreach (SpriteRenderer item in spriteRenderer) {
				item.sharedMaterial = glitch;
			}
		}

		public void GlitchOff()
		{
			foreach (SpriteMeshInstance item in spriteMesh) {
				item.sharedMaterial = normal;
			}
			foreach (SpriteRenderer item in spriteRenderer) {
				item.sharedMaterial = normal;
			}
		}
	}
}
