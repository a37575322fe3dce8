/*
 * Stores this screen's object statically so any caller can show it, while the instance hides it
 * again.
 */
using UnityEngine;

public class BoostScreen : MonoBehaviour {

	static GameObject boostScreen_go;
	// Use this for initialization
	void Start () {
		boostScreen_go = gameObject;
		boostScreen_go.SetActive (false);
	}

	/// <summary>
	/// Works only after Start has stored the object and before OnDestroy clears it.
	/// </summary>
	public static void Active () {
		boostScreen_go.SetActive (true);
	}

	public void Deactive () {
		gameObject.SetActive (false);
	}

	void OnDestroy () {
		boostScreen_go = null;
	}

}
