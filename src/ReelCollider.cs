/*
 * Attached to a camera, this turns mouse clicks on reel colliders into single-reel stop requests
 * while reels spin, and tracks touch swipes otherwise. The underSpin flags are all set when a spin
 * starts and cleared one by one as each reel reports that it stopped.
 */
using UnityEngine;

public class ReelCollider : MonoBehaviour {

	Camera cam;
	bool touched;
	float deltaChange;
	
	public float minDelta;
	
	Vector3 startPos;
	Vector3 endPos;
	
	bool []underSpin;

	// Use this for initialization
	void Start () {
		cam = GetComponent<Camera>();
		EventManager.StartSpinEvent += SpinningStarted;
		EventManager.SingleReelStoppedEvent += SpinningStopped;
	}

	void OnDestroy () {
		EventManager.StartSpinEvent -= SpinningStarted;
		EventManager.SingleReelStoppedEvent -= SpinningStopped;
	}
	
	void Update () {
		// Reallocating when the column count changes also clears every flag.
		if(underSpin == null || underSpin.Length != Model.Machine.SlotMachineBase.columnCount)
			underSpin = new bool[Model.Machine.SlotMachineBase.columnCount];
		for(int idx=0;idx<underSpin.Length;idx++)
		{
			// While any reel is still spinning, click handling replaces swipe tracking for that
			// frame.
			if(underSpin[idx])
			{
				SingleReelStop();
				return;
			}
		}
		SwipeSpin();
	}

	void SingleReelStop(){
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit, 100) && hit.collider.name.Contains("Reel"))
		{
			// Collider names carry a 1-based reel number after four characters, so "Reel3" gives
			// 3, which maps to reel index 2.
			int idx = int.Parse(hit.collider.name.Substring(4));
			if(underSpin[idx-1])
				EventManager.StopSingleSpin(idx-1);
		}
	}


	void SwipeSpin(){
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		if (Input.touchCount > 0) {
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 100) && hit.collider.name.Contains("Reel")) {

				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					touched = true;
					startPos = Input.GetTouch(0).position;
				} 
			}
			if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled && touched == true) {

				touched = false;
				endPos = Input.GetTouch(0).position;
				// The swipe length is the screen-pixel distance between where the touch began and
				// where it ended.
				deltaChange = Vector3.Distance (startPos, endPos);
				
				if (deltaChange > minDelta) {
				}
			}
		}
	}

	void SpinningStarted(){
		for(int idx=0;idx<underSpin.Length;idx++)
			underSpin[idx] = true;
	}

	void SpinningStopped(object reelNumber){
		// The event argument is a boxed 0-based reel index.
		underSpin[(int)reelNumber] = false;
	}
}
