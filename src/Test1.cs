using UnityEngine;

public class Test1 : MonoBehaviour
{
	/// <summary>
	/// Static fields keep only the object that ran Start last, so Show acts on that object alone.
	/// </summary>
	private static Transform thisTransform;
	private static GameObject _gameObject;

	void Start()
	{
		thisTransform = GetComponent<Transform>();

		// The object named Cube1 handles MoveEvent, and every other object handles ScaleEvent.
		if (name == "Cube1") 
		{
			Test2.MoveEvent += Move;
		}
		else 
		{
			Test2.ScaleEvent += Scale;
		}

		_gameObject = gameObject;
	}

	void OnDestroy()
	{
		Test2.MoveEvent -= Move;
		Test2.ScaleEvent -= Scale;
	}

	public static void Show()
	{
		_gameObject.SetActive (true);
	}
	
	public void Move()
	{
		// Activate gameobject before change the transform
		gameObject.SetActive (true);
		transform.position = Vector3.zero;
	}
	
	public void Scale()
	{
		transform.localScale = Vector3.one * 2;
	}
}
