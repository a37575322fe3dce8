/*
 * Moves the samurai along the children of BaseObj as picks add up. Each pick adds its value to a
 * running total and plays the exit animation; one second later the samurai jumps to the child at
 * total minus one. Completion handlers chain exit, then entry after 1.2 seconds, then the looping
 * Animation. ResetValues clears the total and returns the samurai to its local origin.
 */
using UnityEngine;
using System.Collections;

public class SamuraiTranslate : MonoBehaviour {
	
	private int TotalIndex;
	public GameObject BaseObj;
	private GameObject CurrentGameObject;
	private SkeletonAnimation SamuraiAnimController;
	
	void Start () {
		CurrentGameObject = gameObject;
		SamuraiAnimController = GetComponent<SkeletonAnimation>();
	}
	
	public void SamuraiTranslation(int index) {
		// Example: picks of 3 then 2 move to child 2, then child 4, so BaseObj needs as many
		// children as the largest total.
		TotalIndex = index + TotalIndex;
		PlayExitSamuraiAnim("exit", false);
		// The move waits one second so the exit animation can play first. The child index is the
		// running total at the pick.
		StartCoroutine(ChangeSamuraiPosition(TotalIndex-1));
	}
	
	IEnumerator ChangeSamuraiPosition(int index) {
		yield return new WaitForSeconds(1.0f);
		CurrentGameObject.transform.position = BaseObj.transform.GetChild(index).position;
	}

	#region For Samurai's Anims
	void SamuraiExitAnimCompleted (Spine.AnimationState state, int trackIndex, int loopCount) {
		// Each handler unsubscribes on its first completion, so the chain runs once per pick.
		if (loopCount == 1) {
			SamuraiAnimController.state.Complete -= SamuraiExitAnimCompleted;
			SamuraiAnimController.loop = false;
			SamuraiAnimController.AnimationName = string.Empty;
			StartCoroutine(PlayEntrySamuraiAnim("Entry", false));	
		}
	}
	
	void SamuraiEntryAnimCompleted (Spine.AnimationState state, int trackIndex, int loopCount) {
		if (loopCount == 1) {
			SamuraiAnimController.state.Complete -= SamuraiEntryAnimCompleted;
			SamuraiAnimController.loop = false;
			SamuraiAnimController.AnimationName = string.Empty;
			SamuraiAnimController.Reset();
			PlayExitSamuraiAnim("Animation", true);
		}
	}
	
	void PlayExitSamuraiAnim(string animationName, bool isLoop) {
		SamuraiAnimController.loop = isLoop;
		SamuraiAnimController.AnimationName = animationName;
		if(animationName == "exit") {
			SamuraiAnimController.state.Complete += SamuraiExitAnimCompleted;
		}	
	}
	
	IEnumerator PlayEntrySamuraiAnim(string animationName, bool isLoop) {
		yield return new WaitForSeconds(1.2f);
		SamuraiAnimController.loop = isLoop;
		SamuraiAnimController.AnimationName = animationName;
		if(animationName == "Entry") {
			SamuraiAnimController.state.Complete += SamuraiEntryAnimCompleted;
		}
	}
	#endregion
	
	public void ResetValues() {
		// SamuraiAnimController is set in Start, so this may run before it exists; in that case
		// only the counter is reset.
		if(SamuraiAnimController != null) {
			SamuraiAnimController.loop = false;
			SamuraiAnimController.AnimationName = string.Empty;
			SamuraiAnimController.Reset();
			CurrentGameObject.transform.localPosition = new Vector3(0f,0f,0f);			
		}
		TotalIndex = 0;
	}
}
