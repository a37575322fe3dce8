/*
 * Empty component: Start has no body, so adding it changes nothing.
 */
using UnityEngine;

public class ScreenResolutionManagement : MonoBehaviour
{
    void Start ()
	{
	}
}
