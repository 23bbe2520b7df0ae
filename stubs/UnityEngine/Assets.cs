// Stand-in for UnityEngine.Texture2D and UnityEngine.Material (Unity 4): plain asset objects holding the values the scripts set and read; nothing is drawn.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        [SerializeField]
        private byte[] data;

        public Texture2D()
        {
        }

        /// <summary>A texture holding encoded image bytes (as a downloaded one).</summary>
        internal Texture2D(string name, byte[] bytes)
        {
            this.name = name;
            data = bytes;
        }
    }

    public class Material : Object
    {
        public int renderQueue;
    }
}
