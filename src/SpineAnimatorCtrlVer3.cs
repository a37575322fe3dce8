/*
 * Drives a character through three SkeletonAnimation objects for entry, idle and exit. PlayEntry
 * shows the entry object and plays its animation once. When that completes, EntryComplete marks
 * idle as ready and calls PlayIdle, which hides the entry object, shows the idle one and starts
 * the idle animation. PlayExit plays on the exit object alone. NewDisable clears and hides idle
 * and exit, while Disable also resets entry and idle and shows entry again.
 */
using UnityEngine;
using Spine;

public class SpineAnimatorCtrlVer3 : MonoBehaviour
{
    public SkeletonAnimation EntryAnimCtrl = null;
    public SkeletonAnimation IdleAnimCtrl = null;
    public SkeletonAnimation ExitAnimCtrl = null;
    /// <summary>
    /// Set only by EntryComplete, so PlayIdle does nothing until an entry animation has finished.
    /// </summary>
    bool ReadyToPlayIdle = false;

    void Start()
    {
        if (EntryAnimCtrl.enabled == false)
        {
            EntryAnimCtrl.gameObject.SetActive(true);
        }


    }

    public void PlayEntry(string animName)
    {
        if (EntryAnimCtrl.enabled == false)
        {
            EntryAnimCtrl.gameObject.SetActive(true);
        }

        if (EntryAnimCtrl == null || animName == null)
        {
            return;
        }

        // Removed before it is added, so one completion runs PlayIdle once however many entries
        // have played.
        EntryAnimCtrl.state.Complete -= EntryComplete;
        EntryAnimCtrl.state.Complete += EntryComplete;

        EntryAnimCtrl.state.SetAnimation(0, animName, false);
    }

    void EntryComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        ReadyToPlayIdle = true;
        PlayIdle("Animation", true);
    }

    public void PlayIdle(string animName, bool loopHack)
    {       
        if (ReadyToPlayIdle)
        {      
            EntryAnimCtrl.gameObject.SetActive(false);
            IdleAnimCtrl.gameObject.SetActive(true);

            if (IdleAnimCtrl == null || animName == null)
            {
                return;
            }

            // The animation plays once and then the same one is queued to loop with no delay;
            // IdleComplete returns the skeleton to its setup pose at each completion.
            if (loopHack)
            {
                IdleAnimCtrl.state.Complete -= IdleComplete;
                IdleAnimCtrl.state.Complete += IdleComplete;
                
                IdleAnimCtrl.state.SetAnimation(0, animName, false);
                IdleAnimCtrl.state.AddAnimation(0, animName, true, 0);
            }
            else
            {
                IdleAnimCtrl.state.SetAnimation(0, animName, true);
            }
            
        }
    }

    void IdleComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        IdleAnimCtrl.skeleton.SetToSetupPose();
    }

    public void PlayExit(string animName)
    {
        if ( ExitAnimCtrl == null || animName == null)
        {
            return;
        }
        
        ExitAnimCtrl.state.Complete += delegate
        {
            Debug.LogError("[SPINE] Add an animation-exit callback if it is required...");
        };
        
        ExitAnimCtrl.state.SetAnimation(0, animName, false);
    }

    public void NewDisable()
    {
        if (IdleAnimCtrl != null)
        {
            IdleAnimCtrl.state.ClearTracks();
            IdleAnimCtrl.gameObject.SetActive(false);
        }

        if (ExitAnimCtrl != null)
        {
            ExitAnimCtrl.state.ClearTracks();
            ExitAnimCtrl.gameObject.SetActive(false);
        }
    }

    public void Disable()
    {
        // Both are reset before idle and exit are hidden, leaving entry visible.
        EntryAnimCtrl.Reset();
        IdleAnimCtrl.Reset();
        NewDisable();
        
        EntryAnimCtrl.gameObject.SetActive(true);
    }
}
