/*
 * Holds a player's slot-game progress, coin balance, celebration tallies, per-machine spin counts
 * and free-spin and bonus state, and persists each field as a string in Unity PlayerPrefs under
 * keys prefixed "Data_". SaveDataToFile writes the main fields and then calls SaveFBData, which
 * writes the free-spin and bonus fields and flushes PlayerPrefs with Save. GetDataFromFile reads
 * the same keys back, using a default for any missing key, and finishes by calling GetFBData. The
 * celebration arrays are stored as comma-terminated lists and rebuilt by ExtractCelebrations.
 */
using Game.SlotGame.Server;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.SlotGame.Server
{
    public class SaveData
    {
        public int level; // level we are currently playing
        /// <summary>
        /// Backing field for the totalCoins property, which adds no logic; the save and load
        /// methods go through the property.
        /// </summary>
        private double TotalCoins; // coins we have
        public double totalXp; // xp to next level
        /// <summary>
        /// One slot per celebration kind. After loading, the length equals the number of entries in
        /// the stored string, not the enum size.
        /// </summary>
        public int[] celebrationCount; // how many celebration we had
        public long[] celebrationReward; // the coins we won in celebration part
        /// <summary>
        /// Defaults to 1, not 0, when no saved value exists.
        /// </summary>
        public int lockMask; // auto lock mask


        public long version;
        public int loyality; // current loyality
        /// <summary>
        /// Backing field for TotalIAPmade. GetDataFromFile writes this field directly, so loading
        /// does not recompute loyality; it comes from its own key.
        /// </summary>
        private int totalIAPmade;

        // RESTORE DATA
        public int betIndex; // restore last bet, but we need to calculate it if change
        /// <summary>
        /// Defaults to 1 on load when no saved value exists.
        /// </summary>
        public long betPerLine; // restore last bet, but we need to calculate it if change

        // FREE SPINS
        public int currentFreeSpins; // we were in the session
        public int freeSpinMultiplier;
        public int freeSpinMathModel;
        public int totalFreeSpins;
        public int freeSpinsBetIndex;
        public long freeSpinsWinnedCoins;
        /// <summary>
        /// Saved by enum name and parsed back with Enum.Parse, defaulting to None.
        /// </summary>
        public MachineType freeSpinMachine;

        // BONUS GAME
        public bool bonusGameWinned;
        public MachineType bonusMachine;

        // STATS SINCE LAST START
        public long totalSpins;
        public double coinsWon;
        public double coinsLost;
        public float totalBets;

        // STATS UNTILL NOW
        //Machines

        public long secondmachineSpins;
        public long firstmachineSpins;
        public long atlantisSpins;
        public long wildsafariSpins;
        public long vampireSpins;
        public long geishaSpins;
        public long gladiatorSpins;
        public long pirateSpins;
        public long goldSpins;
        public long junglemadnessSpins;
        public long mayanSpins;
        public long unicornSpins;
        public long lvlSpins;

        public SaveData()
        {
        }
        /// <summary>
        /// Plain pass-through to TotalCoins, with no validation or clamping.
        /// </summary>
        public double totalCoins
        {
            get
            {
                return TotalCoins;
            }

            set
            {
                TotalCoins = value;
            }
        }

        public int TotalIAPmade
        {
            set
            {
                totalIAPmade = value;
                // Each assignment through this setter also recomputes loyality from the new
                // purchase count, so the two stay in step when the property is used.
                loyality = EconomyManager.data.GetLoyaltyReward(TotalIAPmade);
            }
            get
            {
                return totalIAPmade;
            }
        }

        public void SaveDataToFile()
        {
            // check if valid
            if (this.celebrationCount == null)
            {
                // When null, sized to the number of WinCelebration names, so each celebration kind
                // gets a zero slot before saving.
                this.celebrationCount = new int[Enum.GetNames(typeof(Model.Machine.WinCelebration)).Length];
            }

            if (this.celebrationReward == null)
            {
                this.celebrationReward = new long[Enum.GetNames(typeof(Model.Machine.WinCelebration)).Length];
            }

            // Construct the celebration save string
            string count = string.Empty;
            // Each value is followed by a comma, e.g. {2,0,5} becomes "2,0,5,".
            // ExtractCelebrations depends on that trailing comma when it drops the last split
            // element.
            foreach (int x in this.celebrationCount)
            {
                count += x + ",";
            }

            // Construct the celebration win reward string
            string reward = string.Empty;
            foreach (long x in this.celebrationReward)
            {
                reward += x + ",";
            }

            // Convert all info to string
            PlayerPrefs.SetString("Data_level", this.level.ToString());

            PlayerPrefs.SetString("Data_betIndex", this.betIndex.ToString());
            PlayerPrefs.SetString("Data_totalCoins", this.totalCoins.ToString());
            PlayerPrefs.SetString("Data_totalXp", this.totalXp.ToString());
            PlayerPrefs.SetString("Data_betPerLine", this.betPerLine.ToString());

            PlayerPrefs.SetString("Data_celebrationCount", count);
            PlayerPrefs.SetString("Data_celebrationReward", reward);

            PlayerPrefs.SetString("Data_lockMask", this.lockMask.ToString());

            PlayerPrefs.SetString("Data_totalSpins", this.totalSpins.ToString());
            PlayerPrefs.SetString("Data_coinsWon", this.coinsWon.ToString());
            PlayerPrefs.SetString("Data_coinsLost", this.coinsLost.ToString());
            PlayerPrefs.SetString("Data_totalBets", this.totalBets.ToString());


            PlayerPrefs.SetString("Data_version", version.ToString());
            PlayerPrefs.SetString("Data_loyality", loyality.ToString());
            PlayerPrefs.SetString("Data_totalIAPmade", totalIAPmade.ToString());

            PlayerPrefs.SetString("Data_lvlSpins", lvlSpins.ToString());

            PlayerPrefs.SetString("Data_secondmachineSpins", secondmachineSpins.ToString());
            PlayerPrefs.SetString("Data_firstmachineSpins", firstmachineSpins.ToString());
            PlayerPrefs.SetString("Data_atlantisSpins", atlantisSpins.ToString());
            PlayerPrefs.SetString("Data_wildsafariSpins", wildsafariSpins.ToString());
            PlayerPrefs.SetString("Data_vampireSpins", vampireSpins.ToString());
            PlayerPrefs.SetString("Data_geishaSpins", geishaSpins.ToString());
            PlayerPrefs.SetString("Data_gladiatorSpins", gladiatorSpins.ToString());
            PlayerPrefs.SetString("Data_pirateSpins", pirateSpins.ToString());
            PlayerPrefs.SetString("Data_goldSpins", goldSpins.ToString());
            PlayerPrefs.SetString("Data_junglemadnessSpins", junglemadnessSpins.ToString());
            PlayerPrefs.SetString("Data_mayanSpins", mayanSpins.ToString());
            PlayerPrefs.SetString("Data_unicornSpins", unicornSpins.ToString());

            // The flush to storage happens in SaveFBData's PlayerPrefs.Save, so the fields set
            // above are written by that call.
            SaveFBData();
        }

        public void GetDataFromFile()
        {
            // Missing keys fall back to level 1 and 0 for most other values. int.Parse and its
            // siblings throw FormatException if a stored string is not a number.
            this.level = int.Parse(PlayerPrefs.GetString("Data_level", "1"));

            this.betIndex = int.Parse(PlayerPrefs.GetString("Data_betIndex", "0"));
            this.totalCoins = double.Parse(PlayerPrefs.GetString("Data_totalCoins", "0"));
            this.totalXp = double.Parse(PlayerPrefs.GetString("Data_totalXp", "0"));
            this.betPerLine = long.Parse(PlayerPrefs.GetString("Data_betPerLine", "1"));

            this.lockMask = int.Parse(PlayerPrefs.GetString("Data_lockMask", "1"));

            this.totalSpins = long.Parse(PlayerPrefs.GetString("Data_totalSpins", "0"));
            this.coinsWon = double.Parse(PlayerPrefs.GetString("Data_coinsWon", "0"));
            this.coinsLost = double.Parse(PlayerPrefs.GetString("Data_coinsLost", "0"));
            this.totalBets = float.Parse(PlayerPrefs.GetString("Data_totalBets", "0"));


            this.version = long.Parse(PlayerPrefs.GetString("Data_version", "0"));
            this.loyality = int.Parse(PlayerPrefs.GetString("Data_loyality", "0"));
            // Assigned to the field, bypassing the TotalIAPmade setter, so the loyality read on
            // the line above is kept.
            this.totalIAPmade = int.Parse(PlayerPrefs.GetString("Data_totalIAPmade", "0"));
            // The defaults give five zero entries for each array when nothing was saved.
            ExtractCelebrations(PlayerPrefs.GetString("Data_celebrationCount", "0,0,0,0,0,"),
                PlayerPrefs.GetString("Data_celebrationReward", "0,0,0,0,0,"));

            this.lvlSpins = long.Parse(PlayerPrefs.GetString("Data_lvlSpins", "0"));

            this.secondmachineSpins = long.Parse(PlayerPrefs.GetString("Data_secondmachineSpins", "0"));
            this.firstmachineSpins = long.Parse(PlayerPrefs.GetString("Data_firstmachineSpins", "0"));
            this.atlantisSpins = long.Parse(PlayerPrefs.GetString("Data_atlantisSpins", "0"));
            this.wildsafariSpins = long.Parse(PlayerPrefs.GetString("Data_wildsafariSpins", "0"));
            this.vampireSpins = long.Parse(PlayerPrefs.GetString("Data_vampireSpins", "0"));
            this.geishaSpins = long.Parse(PlayerPrefs.GetString("Data_geishaSpins", "0"));
            this.gladiatorSpins = long.Parse(PlayerPrefs.GetString("Data_gladiatorSpins", "0"));
            this.pirateSpins = long.Parse(PlayerPrefs.GetString("Data_pirateSpins", "0"));
            this.goldSpins = long.Parse(PlayerPrefs.GetString("Data_goldSpins", "0"));
            this.junglemadnessSpins = long.Parse(PlayerPrefs.GetString("Data_junglemadnessSpins", "0"));
            this.mayanSpins = long.Parse(PlayerPrefs.GetString("Data_mayanSpins", "0"));
            this.unicornSpins = long.Parse(PlayerPrefs.GetString("Data_unicornSpins", "0"));

            // Restores the free-spin and bonus state last, after the main fields.
            GetFBData();
        }

        public void SaveFBData()
        {
            PlayerPrefs.SetString("Data_currentFreeSpins", currentFreeSpins.ToString());
            PlayerPrefs.SetString("Data_freeSpinMultiplier", freeSpinMultiplier.ToString());
            PlayerPrefs.SetString("Data_freeSpinMathModel", freeSpinMathModel.ToString());
            PlayerPrefs.SetString("Data_freeSpinWinnedCoins", freeSpinsWinnedCoins.ToString());
            PlayerPrefs.SetString("Data_totalFreeSpins", totalFreeSpins.ToString());
            // freeSpinMachine is saved under the key "Data_machine". ToString writes the enum
            // name, which GetFBData parses back; a name not in MachineType makes Enum.Parse throw
            // ArgumentException.
            PlayerPrefs.SetString("Data_machine", freeSpinMachine.ToString());
            PlayerPrefs.SetString("Data_freeSpinsIndex", freeSpinsBetIndex.ToString());

            PlayerPrefs.SetString("Data_bonusGameWinned", bonusGameWinned.ToString());
            PlayerPrefs.SetString("Data_bonusMachine", bonusMachine.ToString());
            // Commits all pending PlayerPrefs changes, including those set earlier by
            // SaveDataToFile.
            PlayerPrefs.Save();
        }


        public void GetFBData()
        {
            currentFreeSpins = int.Parse(PlayerPrefs.GetString("Data_currentFreeSpins", "0"));
            freeSpinMultiplier = int.Parse(PlayerPrefs.GetString("Data_freeSpinMultiplier", "0"));
            freeSpinMathModel = int.Parse(PlayerPrefs.GetString("Data_freeSpinMathModel", "0"));
            freeSpinsWinnedCoins = long.Parse(PlayerPrefs.GetString("Data_freeSpinWinnedCoins", "0"));
            totalFreeSpins = int.Parse(PlayerPrefs.GetString("Data_totalFreeSpins", "0"));
            // The default "None" must be a MachineType name for a first load to succeed.
            freeSpinMachine = (MachineType)Enum.Parse(typeof(MachineType), PlayerPrefs.GetString("Data_machine", "None"));
            // NumberStyles.None accepts digits only, with no sign or whitespace, so a stored
            // negative index throws FormatException.
            freeSpinsBetIndex = int.Parse(PlayerPrefs.GetString("Data_freeSpinsIndex", "0"), System.Globalization.NumberStyles.None);

            // bool.ToString writes "True" or "False", so the lowercase comparison restores it. Any
            // other text reads as false.
            bonusGameWinned = PlayerPrefs.GetString("Data_bonusGameWinned", "false").ToLower() == "true";
            bonusMachine = (MachineType)Enum.Parse(typeof(MachineType), PlayerPrefs.GetString("Data_bonusMachine", "None"));
        }

        private void ExtractCelebrations(string count, string rewards)
        {
            // Splitting "2,0,5," gives {"2","0","5",""}, and Length - 1 drops the trailing empty
            // piece, giving 3 entries. Empty pieces in between stay 0. An empty input string
            // splits to {""} and yields a zero-length array.
            string[] result = count.Split(',');
            celebrationCount = new int[result.Length - 1];
            for (int i = 0; i < result.Length - 1; i++)
            {
                if (result[i] != null && result[i].Length > 0)
                {
                    celebrationCount[i] = int.Parse(result[i]);
                }
            }

            // Same scheme for rewards, parsed as long, so the two arrays can differ in length if
            // their stored strings do.
            result = rewards.Split(',');
            celebrationReward = new long[result.Length - 1];
            for (int i = 0; i < result.Length - 1; i++)
            {
                if (result[i] != null && result[i].Length > 0)
                {
                    celebrationReward[i] = long.Parse(result[i]);
                }
            }
        }

    }
}
