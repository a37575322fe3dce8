/*
 * Fades this object's material alpha over frames. ResetValuesForStarting makes it transparent,
 * then ResetValues(0, 1) or ResetValues(1, 0) arms Update to step alpha until it passes the end
 * value.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour 
{
	private float alphaStartValue;
	private float alphaEndValue;

	private float tileAlphaChange;

	private bool changeValueFlag;

	public void ResetValues(float startValue, float endValue)
	{
		// Only the pairs (0, 1) and (1, 0) move alpha. Any other pair leaves the flag set with
		// nothing changing.
		changeValueFlag = true;

		alphaStartValue = startValue;
		alphaEndValue = endValue;
	}

	public void ResetValuesForStarting()
	{
		GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
		// The starting value lives only here: ResetValues leaves it alone, so a fade-out continues
		// from wherever the fade-in stopped.
		tileAlphaChange = 0f;
	}

	void Update()
	{
		if(changeValueFlag == true)
		{
			if(alphaStartValue == 0f && alphaEndValue == 1f)
			{
				// At 0.8 per second, 0 to 1 takes about 1.25 seconds. The fade-out at 1.7 per
				// second takes about 0.59.
				tileAlphaChange += Time.deltaTime * 0.8f;
				GetComponent<Renderer>().material.color = new Color(1, 1, 1, tileAlphaChange);

				if(tileAlphaChange >= alphaEndValue)
				{
					changeValueFlag = false;
					return;
				}
			}

			else if(alphaStartValue == 1f && alphaEndValue == 0f)
			{
				tileAlphaChange -= Time.deltaTime * 1.7f;
				GetComponent<Renderer>().material.color = new Color(1, 1, 1, tileAlphaChange);

				if(tileAlphaChange <= alphaEndValue)
				{
					changeValueFlag = false;
					return;
				}
			}
		}
	}
}
