/*
 * Swaps the assigned renderer's sprite between a normal and a spirit image, resetting it to normal
 * whenever a mini-game starts.
 */
using UnityEngine;

public class ChangeAnimalEvent : MonoBehaviour {

    public Sprite NormalImg, SpiritImg;
    public SpriteRenderer AnimalRender;

    /// <summary>
    /// Subscribing here rather than in OnEnable keeps the handler registered while the object is
    /// disabled, until OnDestroy removes it.
    /// </summary>
    void Awake()
    {
        EventManager.StartMiniGameEvent += SetImgFirstTime;
    }

    void SetImgFirstTime(object betObj, object multiplier)
    {
        AnimalRender.sprite = NormalImg;
    }

    public void SetNormalImg()
    {
        AnimalRender.sprite = NormalImg;
    }

    public void SetSpiritImg()
    {
        AnimalRender.sprite = SpiritImg;
     }

    void OnDestroy()
    {
        EventManager.StartMiniGameEvent -= SetImgFirstTime;
    }
}
