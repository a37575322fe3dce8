using UnityEngine;

/// <summary>
/// Flies its star (a trail of star dust) from where this object stands to a point: the Fairy's
/// wand to a rose or a reel cell, or an XP symbol to the XP bar.
/// </summary>
public class StarPathAnimator : MonoBehaviour
{
    public GameObject star;
    /// <summary>
    /// Seconds the flight takes.
    /// </summary>
    public float duration = 0.6f;

    Vector3 startPoint;
    Vector3 endPoint;
    float elapsed;
    bool flying;
    bool stayAtEnd;

    void Awake()
    {
        star.SetActive(false);
    }

    /// <summary>
    /// Starts a flight to the world point. With stayAtEnd false the star goes away when it
    /// arrives; with true it stays there.
    /// </summary>
    public void PlayAnimationEndPoint(Vector3 worldPoint, bool stayAtEnd)
    {
        startPoint = transform.position;
        endPoint = worldPoint;
        this.stayAtEnd = stayAtEnd;
        elapsed = 0;
        flying = true;
        star.transform.position = startPoint;
        star.SetActive(true);
    }

    void Update()
    {
        if (!flying)
        {
            return;
        }
        elapsed += Time.deltaTime;
        star.transform.position = Vector3.Lerp(startPoint, endPoint, elapsed / duration);
        if (elapsed >= duration)
        {
            flying = false;
            if (!stayAtEnd)
            {
                star.SetActive(false);
            }
        }
    }
}
