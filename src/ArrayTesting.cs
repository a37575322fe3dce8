using UnityEngine;

public class ArrayTesting : MonoBehaviour {

    public int[] arrayX;
    void Start()
    {
        // Start sets every element of arrayX to zero in place. The array itself is not replaced.
        Change1(ref arrayX);
    }

    void Change1(ref int[] arr)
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
