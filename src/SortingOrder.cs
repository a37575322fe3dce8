/*
 * Copies the inspector sortingOrder value onto this object's Renderer at Start, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingOrder : MonoBehaviour
{
    public int sortingOrder = 0;

    // Use this for initialization
    private void Start()
    {
        GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
}
