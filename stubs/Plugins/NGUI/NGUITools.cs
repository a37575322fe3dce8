// Stand-in for NGUI's NGUITools and NGUIDebug: AddChild instantiates a prefab under a parent object (its layer, a
// reset local position, rotation and scale), and NGUIDebug.Log writes through Debug.Log.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, Object prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab, parent.transform);
        go.layer = parent.layer;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }
}

public static class NGUIDebug
{
    public static void Log(params object[] objs)
    {
        Debug.Log(string.Join(", ", objs));
    }
}
