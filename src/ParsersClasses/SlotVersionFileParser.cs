/*
 * Keeps, per machine number, the lists of math model, graphic asset and mini game versions and
 * which entry of each is current, loaded from JSON and written back to a per-machine file. The
 * constructor parses an array of machine records into slotversions. AddMachine must add a machine
 * before the Add*Version or getCurrent* methods use it, since every one of them throws for an
 * unknown machine. Adding a new version also makes it current. WriteJsonString serializes a list
 * of SlotVersion using the same field names that ParseFile reads, so a written file can be loaded
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SlotNetwork;

namespace ParsersClasses
{
    [System.Serializable]
    public class SlotVersionFileParser
    {
        public List<SlotVersion> slotversions;

        private string _json;

        public SlotVersionFileParser(string jsonstring)
        {
            _json = jsonstring;
            slotversions = new List<SlotVersion>();
            ParseFile(jsonstring);
        }

        /// <summary>
        /// Each array element must carry Machine and the three version arrays. Machine is read from
        /// its printed text, so 7 becomes 7 and a non-integer throws.
        /// </summary>
        void ParseFile(string jsonstring)
        {
            JSONObject _js = new JSONObject(jsonstring);
            for (int i = 0; i < _js.Count; i++)
            {
                int machine = int.Parse(_js[i].GetField("Machine").ToString());

                JSONObject mathversions = _js[i].GetField("MathVersions");

                List<string> math_versions = new List<string>();
                for (int k = 0; k < mathversions.Count; k++)
                {
                    math_versions.Add(mathversions[k].str);
                }

                JSONObject assets_versions = _js[i].GetField("AssetVersions");

                List<string> asset_versions = new List<string>();
                for (int k = 0; k < assets_versions.Count; k++)
                {
                    asset_versions.Add(assets_versions[k].str);
                }

                JSONObject miniverions = _js[i].GetField("MiniGameVersions");

                List<string> mini_versions = new List<string>();
                for (int k = 0; k < miniverions.Count; k++)
                {
                    mini_versions.Add(miniverions[k].str);
                }
                // A current version is looked up only when its list has entries. A machine with no
                // math versions therefore gets an empty current version even if MathCurrentVersion
                // is present in the file.
                string CurrentMathModel = string.Empty;
                if (math_versions.Count > 0)
                {
                    CurrentMathModel = _js[i].GetField("MathCurrentVersion").str;
                }
                else
                {
                    CurrentMathModel = string.Empty;
                }

                string CurrentMiniMathModel = string.Empty;
                if (mini_versions.Count > 0)
                {
                    CurrentMiniMathModel = _js[i].GetField("MiniMathCurrentVersion").str;
                }
                else
                {
                    CurrentMiniMathModel = string.Empty;
                }

                string CurrentAssetVersion = string.Empty;
                if (asset_versions.Count > 0)
                {
                    CurrentAssetVersion = _js[i].GetField("AssetCurrentVersion").str;
                }
                else
                {
                    CurrentAssetVersion = string.Empty;
                }

                // The arguments run in this order: the math, asset and mini lists, then the
                // current math, mini math and asset versions.
                SlotVersion slotVersion = new SlotVersion(machine, math_versions, asset_versions, mini_versions, CurrentMathModel, CurrentMiniMathModel, CurrentAssetVersion);
                slotversions.Add(slotVersion);
            }
        }

        /// <summary>
        /// Linear search that returns the first record with the number, or null when none matches.
        /// The Add and getCurrent methods rely on this null to detect an unknown machine.
        /// </summary>
        public SlotVersion getSlotbyMachineNumber(int _machine_number)
        {
            for (int i = 0; i < slotversions.Count; i++)
            {
                if (_machine_number == slotversions[i].machine_number)
                {
                    return slotversions[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Adding a number that is already present does nothing, so repeated calls leave
        /// slotversions unchanged and cannot add a duplicate through this method.
        /// </summary>
        public void AddMachine(int _machine_number)
        {
            if (getSlotbyMachineNumber(_machine_number) == null)
            {
                slotversions.Add(new SlotVersion(_machine_number));
            }
        }

        /// <summary>
        /// Throws when the machine has not been added, so AddMachine must run first. A new version
        /// becomes the current one; a version already present is ignored.
        /// </summary>
        public void AddMathVersion(int _machinenumber, string insert_mathversion)
        {
            Debug.Log("Operation in Add Math Version ");
            SlotVersion slot = getSlotbyMachineNumber(_machinenumber);
            if (slot == null)
            {
                throw new Exception("No machine number found ");
            }
            Debug.Log("Slot Machine Number " + slot.machine_number);
            // The list is created here if it is null, so the membership check and Add below never
            // see null.
            if (slot.mathversions == null)
            {
                slot.mathversions = new List<string>();
            }
            if (!SlotUtils.isMatch<string>(slot.mathversions, insert_mathversion))
            {
                slot.mathversions.Add(insert_mathversion);
                slot.currentmathmodelversion = insert_mathversion;
            }

        }

        /// <summary>
        /// Follows the same rules as AddMathVersion, applied to the asset list and
        /// currentassetversion.
        /// </summary>
        public void AddAssetVersions(int _machinenumber, string insert_assetversion)
        {
            SlotVersion slot = getSlotbyMachineNumber(_machinenumber);
            if (slot == null)
            {
                throw new Exception("No machine number found ");
            }
            if (slot.assetversions == null)
            {
                slot.assetversions = new List<string>();
            }

            if (!SlotUtils.isMatch<string>(slot.assetversions, insert_assetversion))
            {
                slot.assetversions.Add(insert_assetversion);
                slot.currentassetversion = insert_assetversion;
            }
        }

        /// <summary>
        /// Follows the same rules for mini game versions. The new current value lands in
        /// CurrentMiniMathModel, the field that getCurrentMiniMathModelVersion returns and
        /// WriteJsonString saves as MiniMathCurrentVersion.
        /// </summary>
        public void AddMiniGameAssetVersions(int _machine_number, string insert_minigameversion)
        {
            SlotVersion slot = getSlotbyMachineNumber(_machine_number);
            if (slot == null)
            {
                throw new Exception("No machine number found ");
            }
            if (slot.minigameversions == null)
            {
                slot.minigameversions = new List<string>();
            }

            if (!SlotUtils.isMatch<string>(slot.minigameversions, insert_minigameversion))
            {
                slot.minigameversions.Add(insert_minigameversion);
                slot.CurrentMiniMathModel = insert_minigameversion;
            }
        }


        /// <summary>
        /// Throws for an unknown machine. Returns an empty string when the math list is null or
        /// empty, even if currentmathmodelversion holds text; otherwise returns the stored current
        /// version.
        /// </summary>
        public string getCurrentGameMathModel(int machinenumber)
        {
            SlotVersion slot = getSlotbyMachineNumber(machinenumber);
            if (slot == null)
            {
                throw new Exception("No machine number found ");
            }

            if (slot.mathversions != null && slot.mathversions.Count > 0)
            {
                return slot.currentmathmodelversion;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Follows the same rules as getCurrentGameMathModel, using the asset list and
        /// currentassetversion.
        /// </summary>
        public string getCurrentAssetVersion(int machinenumber)
        {
            SlotVersion slot = getSlotbyMachineNumber(machinenumber);
            if (slot == null)
            {
                throw new Exception("No machine number found ");
            }

            if (slot.assetversions != null && slot.assetversions.Count > 0)
            {
                return slot.currentassetversion;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Follows the same rules, using the mini game list and CurrentMiniMathModel.
        /// </summary>
        public string getCurrentMiniMathModelVersion(int machinenumber)
        {
            SlotVersion slot = getSlotbyMachineNumber(machinenumber);
            if (slot == null)
            {
                throw new Exception("No machine number found ");
            }

            if (slot.minigameversions != null && slot.minigameversions.Count > 0)
            {
                return slot.CurrentMiniMathModel;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Serializes the given list, not necessarily slotversions, into a JSON array. The result
        /// is written as UTF-8 to FilePath.versioncontrolpath followed by machinenumber and
        /// ".json", so machine 7 gives a path ending in 7.json. machinenumber only selects the
        /// file: every record in the list is written, whichever machine it belongs to.
        /// </summary>
        public void WriteJsonString(List<SlotVersion> _slotversions, int machinenumber)
        {
            JSONObject _js = new JSONObject(JSONObject.Type.ARRAY);

            for (int i = 0; i < _slotversions.Count; i++)
            {
                JSONObject j = new JSONObject();
                j.AddField("Machine", _slotversions[i].machine_number);
                JSONObject mathversions = new JSONObject(JSONObject.Type.ARRAY);
                j.AddField("MathVersions", mathversions);
                // A null list is written as an empty array, which ParseFile reads back as an empty
                // list.
                if (_slotversions[i].mathversions != null)
                {
                    for (int k = 0; k < _slotversions[i].mathversions.Count; k++)
                    {
                        mathversions.Add(_slotversions[i].mathversions[k]);
                    }
                }

                JSONObject assetversions = new JSONObject(JSONObject.Type.ARRAY);
                j.AddField("AssetVersions", assetversions);
                if (_slotversions[i].assetversions != null)
                {
                    for (int k = 0; k < _slotversions[i].assetversions.Count; k++)
                    {
                        assetversions.Add(_slotversions[i].assetversions[k]);
                    }
                }

                JSONObject minigames_versions = new JSONObject(JSONObject.Type.ARRAY);
                j.AddField("MiniGameVersions", minigames_versions);
                if (_slotversions[i].minigameversions != null)
                {
                    for (int k = 0; k < _slotversions[i].minigameversions.Count; k++)
                    {
                        minigames_versions.Add(_slotversions[i].minigameversions[k]);
                    }
                }

                // The current versions are written even when their lists are empty, although
                // ParseFile ignores them in that case.
                j.AddField("MathCurrentVersion", _slotversions[i].currentmathmodelversion);
                j.AddField("MiniMathCurrentVersion", _slotversions[i].CurrentMiniMathModel);
                j.AddField("AssetCurrentVersion", _slotversions[i].currentassetversion);


                _js.Add(j);
            }

            // The same compact text that is logged here is encoded on the next line for the file.
            Debug.Log(_js.Print(false));

            byte[] data = System.Text.Encoding.UTF8.GetBytes(_js.Print(false));

            FileOperation.WriteByteToFile(data, FilePath.versioncontrolpath + machinenumber + ".json");


        }

    }
}
