using UnityEngine;
#if UNITY_5_6_OR_NEWER
using UnityEngine.Analytics;
#endif

public class UnityAnalyticsIntegration : MonoBehaviour {
    // Use this for initialization
    void Start () {
    
    }
}
