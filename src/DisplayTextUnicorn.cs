/*
 * Shows a revealed reward on a unicorn bonus tile. It switches on either the free-spin or the
 * multiplier badge, writes the count to the label and sets the Animator's "Play" flag.
 * ResetBonusGame reverses all of this and hides the tile.
 */
using UnityEngine;

public class DisplayTextUnicorn : MonoBehaviour
{
	public GameObject freeSpin;
	public GameObject Multiplier;
	public EasyFontTextMesh label;

	public void ShowFreeSpin(int count)
	{
		freeSpin.SetActive (true);
		label.Text = count.ToString ();
		GetComponent<Animator> ().SetBool ("Play", true);
	}

	public void ShowMultiplier(int count)
	{
		Multiplier.SetActive (true);
		label.Text = count.ToString ();
		GetComponent<Animator> ().SetBool ("Play", true);
	}

	public void ResetBonusGame()
	{
		gameObject.SetActive (false);
		Multiplier.SetActive (false);
		freeSpin.SetActive (false);
		label.Text = string.Empty;
		GetComponent<Animator> ().SetBool ("Play", false);
	}
}
