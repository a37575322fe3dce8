/*
 * Wraps the reel prefab that LoadMachine hands to GameController.SetSlotMachineView.
 */
using System;
using UnityEngine;

namespace Network.Data
{
    [Serializable]
    public class ReelData
    {
        public GameObject reel;
    }
}
