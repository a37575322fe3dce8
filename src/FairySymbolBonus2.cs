/*
 * One card of the fairy bonus. It keeps its index and click flag, plays its reveal animation and
 * lays out its label for a prize kind. The label's first child is a second text mesh that only the
 * free-spin layout shows, and the dim, undim and reset methods change either the label or that
 * child.
 */
using UnityEngine;

public class FairySymbolBonus2 : MonoBehaviour
{
	public bool clicked = false;
	/// <summary>
	/// Assigned by FairyBonus2 from the card's array position.
	/// </summary>
	public int index { get; private set; }
	public EasyFontTextMesh label;

	public void SetIndex(int val)
	{
		index = val;
	}

	public void ShowTransition()
	{
		GetComponentInChildren<Animator> ().SetBool ("Play", true);
	}

	/// <summary>
	/// layout: 0 Bonus, 1 cash multiplier, 2 free spins (also turns on the child
	/// text). Other values only hide the child.
	/// </summary>
	public void ShowText(string text, int layout,bool dimmedFreeSpins = false)
	{
		if (dimmedFreeSpins) {
			Dimm (true);
		}
		// The child is hidden first, so only layout 2 leaves it visible.
		label.gameObject.transform.GetChild (0).gameObject.SetActive (false);
		if (layout == 0) {
			label.transform.localPosition = new Vector3(-0.946f,-0.065f,-1.4f);
			label.Size = 0.64f;
			label.Text = text;
		} else if (layout == 1) {
			label.transform.localPosition = new Vector3(-0.45f,-0.032f,-1.4f);
			label.Size = 0.64f;
			label.Text = text;
		} else if (layout == 2) {
			label.transform.localPosition = new Vector3(-0.636f,0.0f,-1.4f);
			label.Size = 0.76f;
			label.Text = text;
			label.gameObject.transform.GetChild (0).gameObject.SetActive (true);
		}
	}

	public void ResetSymbols()
	{
		UnDimm ();
		label.gameObject.transform.GetChild (0).gameObject.SetActive (false);
		label.Text = string.Empty;
		GetComponentInChildren<Animator> ().SetBool ("Play", false);
	}

	public void Dimm(bool dimmFreeSpins = false)
	{
		EasyFontTextMesh effect = null;
		if (dimmFreeSpins) {
			effect = label.gameObject.transform.GetChild (0).GetComponent<EasyFontTextMesh>();
		} else {
			effect = label;
		}
		// Color is a struct, so each color is copied, given half alpha and written back.
		Color tempColor = effect.FontColorTop;
		tempColor.a = 0.5f;
		effect.FontColorTop = tempColor;
		tempColor = effect.FontColorBottom;
		tempColor.a = 0.5f;
		effect.FontColorBottom = tempColor;
	}
	public void UnDimm()
	{
		Color tempColor = label.FontColorTop;
		tempColor.a = 1;
		label.FontColorTop = tempColor;
		tempColor = label.FontColorBottom;
		tempColor.a = 1;
		label.FontColorBottom = tempColor;

		// Both meshes are restored to full alpha because either one may have been dimmed.
		EasyFontTextMesh freeSpinEffect = label.gameObject.transform.GetChild (0).GetComponent<EasyFontTextMesh>();
		tempColor = freeSpinEffect.FontColorTop;
		tempColor.a = 1;
		freeSpinEffect.FontColorTop = tempColor;
		tempColor = freeSpinEffect.FontColorBottom;
		tempColor.a = 1;
		freeSpinEffect.FontColorBottom = tempColor;
	}
}
