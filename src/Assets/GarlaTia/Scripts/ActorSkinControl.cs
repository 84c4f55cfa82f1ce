/*
 * Applies one color to every listed skin part, both mesh and sprite renderers, and a separate
 * color to the lips sprites.
 */
using Anima2D;
using UnityEngine;

namespace Amnesia
{
public class ActorSkinControl : MonoBehaviour {
	public Material skinMaterial;
	[Header("SpriteMeshes with skin:")]
	public SpriteMeshInstance[] skinBody;
	[Header("SpriteRenderers with skin:")]
	public SpriteRenderer[] skinFace;
	[Header("SpriteRenderers for lips:")]
	public SpriteRenderer[] lips;

	public void ChangeSkinColor(Color skinColor) {
		foreach (SpriteMeshInstance body_SMI in skinBody) {
			body_SMI.color = skinColor;
		}
		foreach (SpriteRenderer sr in skinFace) {
			sr.color = skinColor;
		}
	}

	public void ChangeLipsColor(Color lipsColor) {
		foreach (SpriteRenderer sr in lips) {
			sr.color = lipsColor;
		}
	}
}
}
