// Stand-in for Vectrosity's VectorLine (with LineType and Joins): a line through 2D points with a material and a
// width; it keeps its settings, and Draw has nothing to draw on.
using UnityEngine;

public enum LineType { Continuous }

public enum Joins { Weld }

public class VectorLine
{
    public string name;
    public Vector2[] points2;
    public Material material;
    public float lineWidth;
    public LineType lineType;
    public Joins joins;
    public bool active = true;

    public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType, Joins joins)
    {
        this.name = name;
        points2 = points;
        this.material = material;
        lineWidth = width;
        this.lineType = lineType;
        this.joins = joins;
    }

    public void AddNormals() { }

    public void Draw() { }

    /// <summary>Destroys the line and clears the caller's reference to it.</summary>
    public static void Destroy(ref VectorLine line)
    {
        if (line != null) line.active = false;
        line = null;
    }

    /// <summary>Destroys a line whose reference the caller keeps.</summary>
    public static void DestroyPointsWithoutRef(VectorLine line)
    {
        line.active = false;
        line.points2 = new Vector2[0];
    }
}
