/*
 * Drives the mini game's UI from EventManager events. The start event activates this object and
 * its start dialog, and an item click keeps the clicked object and plays the photo tween forward,
 * which ReversePhotoEffect plays back. Handlers are added in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class MiniGameNgui : MonoBehaviour {
    public UITweener PhotoEffectSprite;
    public UILabel WinningMultiplier;
    public UILabel LevelNo;
    public GameObject[] Frames;
    private GameObject HitObject;
    public GameObject BonusStartDialogBox;

    private void Awake () {
        EventManager.OnItemClick += PlayPhotoEffect;
        EventManager.StartMiniGameEvent += ActiveGame;
    }

    private void OnDestroy () {
        EventManager.OnItemClick -= PlayPhotoEffect;
        EventManager.StartMiniGameEvent -= ActiveGame;
    }

    private void ActiveGame (object betObject, object multiplier) {
        gameObject.SetActive (true);
        BonusStartDialogBox.SetActive (true);
    }

    /// <summary>
    /// Only the clicked object is kept, for DelayActivationInFrames to read.
    /// </summary>
    private void PlayPhotoEffect (object hitObject, object levelNo, object winningAmount) {
        HitObject = (GameObject)hitObject;
        PhotoEffectSprite.PlayForward ();
    }

    public void ReversePhotoEffect () {
        PhotoEffectSprite.PlayReverse ();
    }

    private void ShowLevelNo (int levelNo) {
        LevelNo.text = levelNo.ToString ();
        
    }

    /// <summary>
    /// Turns on the frame for the last clicked object's name, at indexes 0 to 4; any other name
    /// changes nothing.
    /// </summary>
    private void DelayActivationInFrames () {
        switch (HitObject.name) {
            case "FirstLionPic":
            Frames [0].SetActive (true);
            break;
            case "SecondLionPic":
            Frames [1].SetActive (true);
            break;
            case "ThirdLionPic":
            Frames [2].SetActive (true);
            break;
            case "ForthLionPic":
            Frames [3].SetActive (true);
            break;
            case "FifthLionPic":
            Frames [4].SetActive (true);
            break;
        }
    }
    
    private void ResetFrames () {
        for (int i = 0; i < Frames.Length; i++) {
            Frames [i].SetActive (false);
        }
    }
}
