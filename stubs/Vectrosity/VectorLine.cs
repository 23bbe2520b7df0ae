// Stand-in for Vectrosity's VectorLine, LineType and Joins (namespace Vectrosity): a line of 3D points that keeps active and layer as the scripts set them; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
    public enum LineType
    {
        Continuous,
        Discrete
    }

    public enum Joins
    {
        Fill,
        Weld,
        None
    }

    public class VectorLine
    {
        public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins)
        {
            active = true;
        }

        public bool active { get; set; }

        public int layer { get; set; }

        public void Resize(Vector3[] newPoints)
        {
        }

        public void Draw3D()
        {
        }

        public static void Destroy(ref VectorLine line)
        {
            line = null;
        }
    }
}
