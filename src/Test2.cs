using UnityEngine;

///  event key word is used to encapsulte delegate 
///  and prevent others from calling it directly
public class Test2 : MonoBehaviour
{	
	/// <summary>
	/// Static events keep their handlers until they are removed, even after the owning objects are
	/// destroyed.
	/// </summary>
	public static event TestEvent MoveEvent;
	public static event TestEvent ScaleEvent;

	void OnGUI()
	{
		if (GUI.Button(new Rect(0, 0, 50, 50), "Show"))
		{ 		
			Test1.Show();
		}
	}
}
