using UnityEngine;

/// <summary>
/// Paytable screen: a set of pages shown one at a time. The tutorial opens it on the first page,
/// steps it with ClickRightButton (the last page wraps to the first) and closes it with
/// DeactiveForTutorial.
/// </summary>
public class PayTable : MonoBehaviour
{
    /// <summary>
    /// The pages in order; only the current one is active.
    /// </summary>
    public GameObject[] Pages;

    static GameObject PayTable_go;
    static PayTable instance;

    UITweener UITweenAlpha;
    int currentPage = 0;

    void Start()
    {
        // The static members read these, so Start must have run before they are called.
        PayTable_go = gameObject;
        UITweenAlpha = transform.GetComponent<UITweener>();
        instance = this;
        PayTable_go.SetActive(false);
    }

    void OnEnable()
    {
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayForward();
        }
    }

    public static void Activate()
    {
        PayTable_go.SetActive(true);
        instance.ShowPage(0);
    }

    public static void ClickRightButton()
    {
        instance.ShowPage((instance.currentPage + 1) % instance.Pages.Length);
    }

    /// <summary>
    /// Hides the paytable at once and puts it back on the first page; safe when it is not open.
    /// </summary>
    public static void DeactiveForTutorial()
    {
        if (PayTable_go == null)
        {
            return;
        }
        instance.ShowPage(0);
        PayTable_go.SetActive(false);
    }

    void ShowPage(int page)
    {
        currentPage = page;
        for (int index = 0; index < Pages.Length; ++index)
        {
            Pages[index].SetActive(index == page);
        }
    }

    void OnDestroy()
    {
        PayTable_go = null;
        instance = null;
    }
}
