/*
 * Each frame builds one translate-rotate-scale matrix from the three inspector fields and applies
 * it to the mesh's starting vertices, so edits take effect live and never build up across frames.
 */
using UnityEngine;

public class RotationMatrix : MonoBehaviour
{
    public Vector3 translation;
    public Vector3 eulerAngles;
    public Vector3 scale = new Vector3(1f, 1f, 1f);
    MeshFilter mf;
    private Vector3[] origVerts;
    private Vector3[] newVerts;

    void Start()
    {
        mf = GetComponent<MeshFilter>();
        // Captured once; every Update transforms these, not the current mesh vertices.
        origVerts = mf.mesh.vertices;
        newVerts = new Vector3[origVerts.Length];
    }

    void Update()
    {
        Quaternion rotation = Quaternion.Euler(
            eulerAngles.x,
            eulerAngles.y,
            eulerAngles.z
        );

        Matrix4x4 m = new Matrix4x4();
        m.SetTRS(translation, rotation, scale);

        for (int i = 0; i < origVerts.Length; i++)
            newVerts[i] = m.MultiplyPoint3x4(origVerts[i]);

        mf.mesh.vertices = newVerts;
    }
}
