/*
 * Empty component: Start and Update have no bodies.
 */
using UnityEngine;
using Spine;

public class UnitySpriteTesting : MonoBehaviour
{
	void Start ()
    {
	}
	
    void Update () {
    }
}
