// Stand-in for UnityEngine.ParticleSystem (Unity 4): Play (with children), Stop, isPlaying and emissionRate are kept; nothing is drawn.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField]
        private float emissionRateValue = 10f;

        private bool playing;

        public float emissionRate
        {
            get { return emissionRateValue; }
            set { emissionRateValue = value; }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            SetPlaying(true, withChildren);
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            SetPlaying(false, withChildren);
        }

        private void SetPlaying(bool value, bool withChildren)
        {
            playing = value;
            if (withChildren)
            {
                foreach (var system in gameObject.GetComponentsInChildren<ParticleSystem>(!value))
                {
                    system.playing = value;
                }
            }
        }
    }
}
