/*
 * Draws a polyline that grows from its first point to its last as Progress rises from 0 to 1,
 * using a Vectrosity VectorLine, with an optional LineFx marker kept at the tip. Draw splits the
 * positions into segments weighted by length and starts a TweenLineProgress on this line. Each
 * Progress change rebuilds the visible points and resizes the line. Through IPoolable, Free hides
 * the line and marks it reusable, and Use shows it again.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

public class Line : MonoBehaviour, IPoolable
{
    [SerializeField]
    protected int renderQueue = 3000;

    [SerializeField]
    protected LineFx lineFxPrefab;

    [SerializeField]
    protected float lineWidth = 25f;

    [SerializeField]
    protected Material lineMaterial;

    private LineFx lineFx;

    private VectorLine line;
    private List<Segment> lineSegments;
    /// <summary>
    /// Fraction of the whole path to draw, from 0 to 1. Assigning it redraws only when the value
    /// actually changes.
    /// </summary>
    private float progress;

    private TweenLineProgress tween;

    public float Progress
    {
        get
        {
            return progress;
        }
        set
        {
            if (Mathf.Abs(progress - value) > float.Epsilon)
            {
                progress = value;
                Draw(progress);
            }
        }
    }
 
    
    /// <summary>
    /// Set true by Free and false by Use.
    /// </summary>
    public bool FreeToUse { get; private set; }

    public GameObject Prefab { get; set; }
    
    /// <summary>
    /// The VectorLine and the fx already exist after the first draw, so reuse only reactivates them
    /// and resets the tween.
    /// </summary>
    public void Use()
    {
        if (tween != null)
        {
            tween.Reset();
        }
        if (line != null)
        {
            line.active = true;
        }
        if (lineFx != null)
        {
            lineFx.Show();
        }
        FreeToUse = false;
    }

    #region Mono

    protected void Awake()
    {
        lineMaterial.renderQueue = renderQueue;
    }

    protected void OnDestroy()
    { 
        VectorLine.Destroy(ref line);
        if (lineFx != null)
        {
            Destroy(lineFx.gameObject);
            lineFx = null;
        }
    }

    #endregion

    public virtual void Draw(Vector3[] positions, float time)
    {
        Initialize(positions);
        // A tween on this line that runs toward 1 over time seconds. Because ignoreTimeScale is
        // false, it follows Time.timeScale.
        tween = TweenLineProgress.Begin(this, time, 1);
        tween.method = UITweener.Method.EaseIn;
        tween.ignoreTimeScale = false;
    }

    public void Free()
    {
        if (tween != null)
        {
            // The tween is disabled before Progress is reset so the tween cannot drive Progress
            // again after the reset.
            tween.enabled = false;
        }
        Progress = 0f; 
        if (line != null)
        {
            // The line is shrunk to two points far off to the side and then deactivated, which
            // hides the old path while keeping the same VectorLine.
            line.Resize(new[]
                        {
                            new Vector3(-20000, 0, 0),
                            new Vector3(-20001, 0, 0)
                        });
            line.active = false;
        }
        if (lineFx != null)
        {
            lineFx.Hide();
        }
        FreeToUse = true;
    }

    private void Draw(float persent)
    {
        // A zero or negative fraction draws nothing, so the reset in Free leaves the line as Free
        // set it.
        if (persent > 0)
        {
            var points = GetLinePoints(persent);
            if (points.Count > 0)
            {
                RepositionEndElement(points[points.Count - 1]);
                // The first drawable call creates the VectorLine on the NGUI layer, and later
                // calls resize and redraw the same line.
                if (line == null)
                {
                    line = new VectorLine("line", points.ToArray(), lineMaterial, lineWidth, LineType.Continuous, Joins.Weld)
                           {
                               layer = Constants.NGUI_LAYER
                           };
                
                }
                else
                { 
                    line.Resize(points.ToArray());
                    line.Draw3D();
                }
            }
        }
    } 

    /// <summary>
    /// Example: for points (0,0), (30,0) and (30,10), the weights are 0.75 and 0.25. At 0.5 the
    /// method returns (0,0) and (20,0); at 1 it returns all three points.
    /// </summary>
    private List<Vector3> GetLinePoints(float persent)
    {
        var list = new List<Vector3>();

        var totalWeight = 0f;
        foreach (var segment in lineSegments)
        {
            totalWeight += segment.Weight;
            list.Add(segment.StartPoint);

            if (totalWeight > persent)
            {
                var oldWeight = totalWeight - segment.Weight;
                var deltaWeight = persent - oldWeight;
                var lerpValue = deltaWeight / segment.Weight;

                var lerpPoint = segment.GetLerpPoint(lerpValue);
                list.Add(lerpPoint);
                break;
            }
        }
        // This is reached when the fraction covers every segment; the final end point is added
        // because the loop adds only start points.
        if (totalWeight <= persent)
        {
            var lastPoint = lineSegments[lineSegments.Count - 1].EndPoint;
            list.Add(lastPoint);
        }
        return list;
    }

    private void Initialize(Vector3[] positions)
    {
        // Each segment's weight is its share of the total length, so all the weights add up to 1.
        float distance = 0;
        lineSegments = new List<Segment>();
        for (var i = 0; i < positions.Length-1; i++)
        {
            var segment = new Segment(positions[i], positions[i+1]);
            distance += segment.Length;
            lineSegments.Add(segment);
        }

        foreach (var segment in lineSegments)
        {
            segment.Weight = segment.Length / distance;
        }
    }

    private void RepositionEndElement(Vector3 position)
    {
        if (lineFxPrefab != null)
        {
            // The marker is created lazily as a child on the first drawn frame and is reused
            // afterwards.
            if (lineFx == null)
            {
                var fx = NGUITools.AddChild(gameObject, lineFxPrefab.gameObject);
                fx.layer = lineFxPrefab.gameObject.layer;
                lineFx = fx.GetComponent<LineFx>();
                lineFx.Show();
            }
            
            lineFx.CachedTransform.position = position;
        }
    }

    #region Nested type: Segment

    /// <summary>
    /// One straight piece of the path, with its length and its weight in the whole path.
    /// </summary>
    private class Segment
    {
        public Segment(Vector3 startPoint, Vector3 endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            Length = (endPoint - startPoint).magnitude;
        }

        public Vector3 EndPoint { get; private set; }

        public float Length { get; private set; }

        public Vector3 StartPoint { get; private set; }

        public float Weight { get; set; }

        public Vector3 GetLerpPoint(float lerpValue)
        {
            return Vector3.Lerp(StartPoint, EndPoint, lerpValue);
        }
    }

    #endregion
}
