using UnityEngine;

/// <summary>
/// On the XP (star/diamond) symbol: shows the XP the symbol is worth at the current bet, a
/// quarter of the total bet, rounded up. Before each spin every live XP symbol is told to refresh.
/// </summary>
public class StarSymbolValueChanger : MonoBehaviour
{
    static event System.Action UpdateDiamondSymbolEvent;

    public EasyFontTextMesh label;

    public static void TriggerUpdateDiamondSymbolEvent()
    {
        if (UpdateDiamondSymbolEvent != null)
        {
            UpdateDiamondSymbolEvent();
        }
    }

    void OnEnable()
    {
        UpdateDiamondSymbolEvent += UpdateValue;
        UpdateValue();
    }

    void OnDisable()
    {
        UpdateDiamondSymbolEvent -= UpdateValue;
    }

    void UpdateValue()
    {
        label.Text = Mathf.Ceil(BetHandler.totalBet * 0.25f).ToString();
    }
}
