/*
 * At Start, sets every element of the inspector-assigned arrayX to zero in place; the ref
 * parameter is passed on but never reassigned.
 */
using UnityEngine;

public class ArrayTesting : MonoBehaviour {

    public int[] arrayX;
    void Start()
    {
        ChangeByReference(ref arrayX);
    }

    void ChangeByReference(ref int[] arr)
    {
        Change(arr);
    }
    void Change(int[] arr)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = 0;
        }
    }

    void Update()
    {

    }
}
