/*
 * A pickable grave. When RaiseDead gets this object's name, it shows the value (or "FAIL" for
 * "0"), fades the label in and slides one of two images upward until it reaches distanceToMove.
 * Reset puts that image back.
 */
using UnityEngine;

public class GraveBehaviour : MonoBehaviour {
	private bool clicked;
	public float distanceToMove;
	public float duration;
	public float tweenDuration;
	private int indexToMove =-1;
	public Transform[] images;
	private float[] initialPos = new float[2];
	private bool translate;
	public UILabel valueLabel;

	
	public void RaiseDead(string[] value)
	{
		// Once clicked, further calls are ignored until Reset.
		if (value [0] == gameObject.name && !clicked) {
			clicked = true;
			if (value [1] == "0") {
				// Saves only the moving image's start height, which Reset restores.
				initialPos[1]=images [1].localPosition.y;
				valueLabel.text = "FAIL";
				indexToMove = 1;
				translate = true;
			} else {
				initialPos[0]=images [0].localPosition.y;
				valueLabel.text = value [1];
				indexToMove = 0;
				translate = true;
			}
			TweenAlpha.Begin (valueLabel.gameObject, tweenDuration, 1f);
		} else {
			return;
		}
	}

	public void Reset()
	{
		if(!clicked)
			return;
		Vector3 pos = images [indexToMove].localPosition;
		pos.y = initialPos [indexToMove];
		images [indexToMove].localPosition = pos;
		indexToMove = -1;
		translate = false;
		valueLabel.text = string.Empty;
		valueLabel.alpha = 0;
		clicked = false;
	}

	void FixedUpdate()
	{
		if (translate) {
			// Moves 0.1 units in local space per fixed step; stops once local y reaches
			// distanceToMove.
			images [indexToMove].Translate (new Vector3 (0, 0.1f, 0), Space.Self);
			if (images [indexToMove].localPosition.y >= distanceToMove) {
				translate = false;
			}
		}
	}
	void OnDisable()
	{
		translate = false;
	}
}
