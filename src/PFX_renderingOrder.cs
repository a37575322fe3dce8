using UnityEngine;

/// <summary>
/// Sets the renderer's sorting order once at start. Within the same sorting layer, a higher value
/// draws on top.
/// </summary>
public class PFX_renderingOrder : MonoBehaviour {

	public int RenderQue;
	// Use this for initialization
	void Start () {
		GetComponent<Renderer>().sortingOrder = RenderQue;
	}
}
