// Stand-in of UnityEngine.Video: a VideoPlayer plays its frameCount frames (indices 0 to frameCount - 1), one a
// frame, then stops on the last.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url;
        public ulong frameCount = 90;
        public long frame;
        bool playing;

        public Texture texture { get; } = new RenderTexture(1, 1, 0);

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Prepare()
        {
        }

        public void Play()
        {
            frame = 0;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (playing && ++frame >= (long)frameCount - 1)
            {
                playing = false;
            }
        }
    }
}
