/*
 * Hands its assigned clip to the SoundManager singleton on Awake, and does nothing when no
 * SoundManager exists yet.
 */
using UnityEngine;

namespace Amnesia
{
    public class BackgroundMusicSwitcher : MonoBehaviour
    {
        public AudioClip backgroundMusic;

        void Awake()
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlayBackgroundMusic(backgroundMusic);
            }
        }
    }
}
