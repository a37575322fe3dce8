/*
 * Static helpers for the deal popup: ShowDeal spawns a deal prefab once per run, isWeekend
 * classifies a date, and givenDealAfterConcession adds the day's concession percentage to a coin
 * value.
 */
using UnityEngine;

public class DealsCalculator
{
    /// <summary>
    /// Because the flag is static, only the first ShowDeal call in the process shows a deal, and
    /// every later call returns false.
    /// </summary>
    static bool isDealShown;
    public static bool ShowDeal()
    {
        if (!isDealShown)
        {
            isDealShown = true;
            // LastDealTime, which sets the weekday deadline, is reset only after DealsGap days
            // have passed, so showing the deal sooner keeps the old deadline.
            if (System.DateTime.Now.Subtract(Game.SlotGame.Server.PlayerLocalData.LastDealTime).TotalDays >= Constants.DealsGap)
            {
                Game.SlotGame.Server.PlayerLocalData.LastDealTime = System.DateTime.Now;
            }
            int index = 1;
            if (isWeekend(System.DateTime.Now))
            {
                index = 2;
            }
            // Loads "Deals/1_index_deal" on weekdays or "Deals/2_index_deal" on weekends and
            // parents it under the first grandchild of the DontDestroyOnLoad(Clone) object.
            GameObject deal = Object.Instantiate(Resources.Load("Deals/" + index + "_index_deal", typeof(GameObject))) as GameObject;
            deal.transform.parent = GameObject.Find("DontDestroyOnLoad(Clone)").transform.GetChild(0).GetChild(0);
            deal.transform.localPosition = new Vector3(0f, 0f, 0f);
            deal.transform.localScale = new Vector3(1f, 1f, 1f);

            return true;
        }
        return false;
    }

    public static bool isWeekend(System.DateTime dtToValidate)
    {
        return dtToValidate.DayOfWeek == System.DayOfWeek.Sunday || dtToValidate.DayOfWeek == System.DayOfWeek.Saturday;
    }

    public static long givenDealAfterConcession(long dealValue, int dealNo)
    {
        if (DealsCalculator.isWeekend(System.DateTime.Now))
        {
            // Integer arithmetic truncates; for example, at 15 percent, 1000 gives 1000 +
            // 15000/100 = 1150, and 999 gives 999 + 149 = 1148.
            return dealValue + dealValue * Constants.weekendDealConcession[dealNo] / 100;
        }
        return dealValue + dealValue * Constants.weekDaysDealConcession[dealNo] / 100;
    }
}
