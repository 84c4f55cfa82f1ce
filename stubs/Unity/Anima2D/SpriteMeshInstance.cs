// Stand-in of the Anima2D package: SpriteMeshInstance (a skinned sprite's colour and material).
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : MonoBehaviour
    {
        public Color color = Color.white;
        public Material sharedMaterial;
    }
}
