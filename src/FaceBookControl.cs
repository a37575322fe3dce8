using UnityEngine;

using Facebook.Unity;
using Game.SlotGame.Common;

/// <summary>
/// Has no members, so attaching it adds no behaviour.
/// </summary>
public class FaceBookControl : MonoBehaviour {
}
