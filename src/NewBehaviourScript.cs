/*
 * Raises EventManager.StartMiniGame with 5 and 3 each time this object is enabled.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {


	void OnEnable () {
		EventManager.StartMiniGame (5f, 3);
	}
}
