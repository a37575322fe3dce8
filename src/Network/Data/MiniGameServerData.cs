/*
 * Carries the mini-game scene name, math text and prefab that LoadMachine passes to
 * GameController.SetMiniGame.
 */
using System;
using UnityEngine;

namespace Network.Data
{
    [Serializable]
    public class MiniGameServerData
    {
        public string miniGameSceneName;
        public TextAsset maths;
        public string miniGameMathText;
        public GameObject bundleData;
    }
}
