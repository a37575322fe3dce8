/*
 * Runs a tile-picking level. Start gives each tile its sprite, and while the left mouse button is
 * held, Update reports the tile under the pointer through EventManager.SelectItem with the running
 * pick count and 1. The start event activates this object, and OnEnable resets the count and
 * status each time it becomes active.
 */
using UnityEngine;

public class MultiLevel : MonoBehaviour {
    private MiniGameLogic MiniGameLogicRef;
    public Sprite[] LevelTileImgs;
    public Transform[] LevelTileTransform;
    private int LevelCount;
    private string GameStatus;
    private int WinningMultiplier;
    
    private void Awake() {
        EventManager.StartMiniGameEvent += ActiveGame;
    }
    
    private void OnDestroy() {
        EventManager.StartMiniGameEvent -= ActiveGame;
    }
    
    private void Start() {
        MiniGameLogicRef = new MiniGameLogic();
        //Loading Tile images
        for (int i = 0; i < LevelTileTransform.Length; i++) {
            LevelTileTransform[i].GetComponent<SpriteRenderer>().sprite = LevelTileImgs[i];
        }
    }
    
    private void OnEnable() {
        LevelCount = 0;
        GameStatus = null;
    }
    
    private void Update() {
        if (Input.GetMouseButton(0) && GameStatus != "End")
        {
            Vector2 mouseWorldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A zero direction makes the raycast test only the point under the pointer.
            RaycastHit2D hit = Physics2D.Raycast(mouseWorldPoint, Vector2.zero);
            
            if (hit.collider != null)
            {
                // Disabling the hit collider keeps a held button from picking the same tile again
                // on the following frames.
                hit.collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                
                LevelCount++;
                EventManager.SelectItem(hit.collider.gameObject, LevelCount, 1);
                EffectAfterClick();
            }
        }
    }
    
    private void ActiveGame (object betObject, object multiplier) {
        gameObject.SetActive(true);
    }
    
    private void EffectAfterClick() {
    }
}
