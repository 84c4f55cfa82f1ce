// Stand-in of UnityEngine.Video: a VideoPlayer plays its frameCount frames, one a frame, then stops.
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
            if (playing && ++frame >= (long)frameCount)
            {
                playing = false;
            }
        }
    }
}
