using UnityEngine;

public class MySpineCtrl : MonoBehaviour
{
	SpineAnimatorCtrlVer3 spineCtrlInChild;

	// Use this for initialization
	void Start ()
    {
		// Null when no child has the component, and the key handlers below then throw.
		spineCtrlInChild = GetComponentInChildren<SpineAnimatorCtrlVer3> ();     
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyUp(KeyCode.E))
        {
            spineCtrlInChild.PlayEntry("Entry");
        }

        if (Input.GetKeyUp(KeyCode.I))
        {
            spineCtrlInChild.PlayIdle("Animation", true);
        }
    }
}
