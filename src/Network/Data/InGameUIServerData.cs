/*
 * Carries the UI prefabs and effect objects that LoadMachine gathers for
 * GameController.SetInGameUI.
 */
using System;
using UnityEngine;

namespace Network.Data
{
    [Serializable]
    public class InGameUIServerData
    {
        public UnityEngine.Object[] UIObjectsArray;
        public UnityEngine.Object[] EffectObjectsArray;
    }
}
