// Stand-in for Vectrosity's VectorLine, LineType and Joins (namespace Vectrosity): a line of 3D points that keeps what the scripts set (points3, active, layer); nothing is drawn.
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
            this.name = name;
            points3 = points;
            active = true;
        }

        public string name { get; private set; }

        public Vector3[] points3 { get; private set; }

        public bool active { get; set; }

        public int layer { get; set; }

        public void Resize(Vector3[] newPoints)
        {
            points3 = newPoints;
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
