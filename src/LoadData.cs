/*
 * Passes the assigned text asset's contents to EventManager.LoadMiniGame when the object starts.
 */
using UnityEngine;

public class LoadData : MonoBehaviour {
    public TextAsset txt;
    private void Start() {
        EventManager.LoadMiniGame(txt.text);
    }
}
