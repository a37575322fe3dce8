/*
 * Runs a tile level that reports picks with mode 2. Start fetches the sibling CommonBehaviour,
 * gives each tile its sprite and has CommonBehaviour scale the tiles up. While the left button is
 * held, Update reports each hit through EventManager.SelectItem with the pick count. Picking has
 * no end condition here; each tile counts once because its collider is disabled when hit.
 */
using UnityEngine;

public class MultipleLevel : MonoBehaviour {
    private int LevelCount;
    private float[] ProbabilityLevel1 = new float[] { 0.19f, 0.20f, 0.2f, 0.2f, 0.21f };
    private int[] BonusLevel1 = new int[] { 1, 2, 3, 4, 5 };
    public Sprite[] LevelTileImgs;
    private CommonBehaviour CommonBehaviourRef;
    public Transform[] LevelTileTransform;
    public MiniGameLogic MiniGameLogicRef;
    
    private void Start() {
        // CommonBehaviour must be on the same GameObject, or StartTheLevel gets a null reference.
        CommonBehaviourRef = GetComponent<CommonBehaviour>();
        
        for (int i = 0; i < LevelTileTransform.Length; i++) {
            LevelTileTransform[i].GetComponent<SpriteRenderer>().sprite = LevelTileImgs[i];
        }
        StartTheLevel();
    }
    
    private void StartTheLevel() {
        CommonBehaviourRef.ScalingUPTiles(LevelTileTransform);
    }
    
    private void Update() {
        if (Input.GetMouseButton(0))
        {
            Vector2 mouseWorldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(mouseWorldPoint, Vector2.zero);
            
            if (hit.collider != null)
            {
                hit.collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                
                LevelCount++;
                EventManager.SelectItem(hit.collider.gameObject, LevelCount, 2);
            }
        }
    }
    
    private void EffectOnTile_AfterClick() {
    }
    
    private void EndTheLevel() {
    }
}
