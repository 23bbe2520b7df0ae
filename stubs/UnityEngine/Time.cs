// Stand-in for UnityEngine.Time (Unity 4): simulated time kept by Engine; time and deltaTime are scaled by timeScale, realtimeSinceStartup is not.
namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)Engine.time; }
        }

        public static float deltaTime
        {
            get { return Engine.deltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)Engine.realtime; }
        }

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = value < 0f ? 0f : value; }
        }
    }
}
