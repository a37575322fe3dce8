/*
 * This plays the Entry animation once and then loops Idle through a completion handler. PlayExit
 * plays Exit once and then deactivates the skeleton and its parent, or deactivates them
 * immediately when Exit is empty.
 */
using UnityEngine;

public class SpineAnimatorController : MonoBehaviour {

	public SkeletonAnimation animController;

	public string Entry = "Entry";
	public string Idle = "Run";
	public string Exit = "exit";

	public void PlayEntry(){
		animController.gameObject.SetActive(true);
		Play(Entry, false);
	}

	public void PlayExit(){
		if(string.IsNullOrEmpty(Exit))	Disable();
		else {
			animController.loop = false;
			animController.Reset();
			animController.AnimationName = Exit;
			animController.state.Complete += ExitStateComplete;
		}
	}

	public void Play(string animationName, bool isLoop){
		animController.loop = isLoop;
		animController.AnimationName = animationName;
		// Only the Entry animation subscribes, so the switch to Idle happens after Entry's first
		// completed loop on track 0.
		if(animationName == Entry)
			animController.state.Complete += state_Complete;
	}

	void state_Complete(Spine.AnimationState state, int trackIndex, int loopCount){
		if(trackIndex == 0 && loopCount == 1){
			Play(Idle, true);
		}
	}

	public void Disable(){
		animController.loop = false;
		animController.Reset();
		animController.AnimationName = string.Empty;
		animController.gameObject.SetActive(false);
		// The parent is hidden as well, so the whole group disappears.
		transform.parent.gameObject.SetActive(false);
	}

	void ExitStateComplete(Spine.AnimationState state, int trackIndex, int loopCount){
		Disable();	
	}
}
