/*
 * A component with no members, so attaching it adds no behavior.
 */
using UnityEngine;

using Facebook.Unity;

public class FaceBookControl : MonoBehaviour {
}
