/*
 * Sets the renderer's material render queue to queueOrder once at start.
 */
using UnityEngine;

public class SortingOrderScript : MonoBehaviour
{
	public int queueOrder;

	private void Start()
	{
		GetComponent<Renderer>().material.renderQueue = queueOrder;
	}
}
