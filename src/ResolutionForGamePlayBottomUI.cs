/*
 * Holds inspector references to two objects; Start does nothing.
 */
using UnityEngine;

public class ResolutionForGamePlayBottomUI : MonoBehaviour
{
    public GameObject SpinButton;
    public GameObject WinObjectContainer;

	void Start ()
	{
	}
    
}
