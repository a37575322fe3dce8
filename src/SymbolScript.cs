using UnityEngine;

/// <summary>
/// On every reel symbol prefab (and on the expanding and sticky wild overlays). Each effect of
/// the symbol is a child object that is shown while it plays and hidden otherwise.
/// </summary>
public class SymbolScript : MonoBehaviour
{
    /// <summary>
    /// The dimmed copy of the symbol, laid over it while the paylines it isn't on are shown.
    /// </summary>
    public SpriteRenderer sprite;
    /// <summary>
    /// The win effect played while the symbol is on the payline on show.
    /// </summary>
    public GameObject effects;
    public GameObject splitAnimation;
    public GameObject randomWildAnimation;
    public GameObject flashScatter;
    public GameObject onReelBonusTransition;
    public GameObject expandingWild;
    /// <summary>
    /// Seconds the scatter flash stays on when the reel lands.
    /// </summary>
    public float flashTime = 1f;

    public Transform thisTransform
    {
        get { return transform; }
    }

    /// <summary>
    /// A symbol starts plain: nothing dimmed, no effect showing.
    /// </summary>
    void Awake()
    {
        DeactiveSprite();
        StopEffects();
        StopSplitAnimation();
        StopRandomWildAnimation();
        HideFlashScatter();
        HideOnReelBonusTransition();
        HideExpandingWild();
    }

    public void ActiveSprite()
    {
        sprite.enabled = true;
    }

    public void DeactiveSprite()
    {
        sprite.enabled = false;
    }

    public void PlayEffects()
    {
        effects.SetActive(true);
    }

    public void StopEffects()
    {
        effects.SetActive(false);
    }

    public bool isPlaying()
    {
        return effects.activeSelf;
    }

    public void PlaySplitAnimation()
    {
        splitAnimation.SetActive(true);
    }

    public void StopSplitAnimation()
    {
        splitAnimation.SetActive(false);
    }

    public void PlayRandomWildAnimation()
    {
        randomWildAnimation.SetActive(true);
    }

    public void StopRandomWildAnimation()
    {
        randomWildAnimation.SetActive(false);
    }

    public void ShowFlashScatter()
    {
        flashScatter.SetActive(true);
        CancelInvoke("HideFlashScatter");
        Invoke("HideFlashScatter", flashTime);
    }

    void HideFlashScatter()
    {
        flashScatter.SetActive(false);
    }

    public void ShowOnReelBonusTransition()
    {
        onReelBonusTransition.SetActive(true);
    }

    public void HideOnReelBonusTransition()
    {
        onReelBonusTransition.SetActive(false);
    }

    public void ShowExpandingWild()
    {
        expandingWild.SetActive(true);
    }

    public void HideExpandingWild()
    {
        expandingWild.SetActive(false);
    }

    /// <summary>
    /// A sticky Geisha/Samurai wild goes away whole, which frees its slot for the next free spin.
    /// </summary>
    public void HideStickyExpandingWild()
    {
        expandingWild.SetActive(false);
        gameObject.SetActive(false);
    }
}
