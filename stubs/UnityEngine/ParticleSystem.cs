// Stand-in for UnityEngine.ParticleSystem (Unity 4): emissionRate is kept; Play and Stop do nothing, as nothing is drawn.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField]
        private float emissionRateValue = 10f;

        public float emissionRate
        {
            get { return emissionRateValue; }
            set { emissionRateValue = value; }
        }

        public void Play()
        {
        }

        public void Play(bool withChildren)
        {
        }

        public void Stop()
        {
        }

        public void Stop(bool withChildren)
        {
        }
    }
}
