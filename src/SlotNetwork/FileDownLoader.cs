/*
 * Downloads one machine file (an asset bundle, math file or mini-game file), writes it to disk and
 * records its version. Each of the three coroutines requests the URL with a fixed User-Agent
 * header, writes the bytes to writepath through FileOperation, then calls AddServerJson. That
 * method updates SlotVersionFileParser for the mode, saves its JSON, sets the matching processed
 * flag and, in level 2, tells MachineDownLoader everything finished. On failure they log, show a
 * warning popup and report EventManager.Downloading(machinenumber, false). Only AssetLoadURL also
 * watches for stalls, through ProgressDoOperation, whose tracking fields are shared by the
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ParsersClasses;
using UnityEngine;

namespace SlotNetwork
{
    [System.Serializable]
    public class FileDownLoader
    {
        /// <summary>
        /// Per-mode completion flags, all cleared by the constructor and set only by AddServerJson.
        /// </summary>
        public bool isMathProcessed = false;
        public bool isMiniGameProcessed = false;
        public bool isAssetProcessed = false;
        public bool isFileWriteProcessed = false;
        public float progress;

        MachineDownLoader _machineDownLoader;

        public FileDownLoader(MachineDownLoader _machineDownLoader)
        {
            this._machineDownLoader = _machineDownLoader;
            isAssetProcessed = isMathProcessed = isMiniGameProcessed = isFileWriteProcessed = false;
        }

        /// <summary>
        /// Stall-tracking state; AssetLoadURL resets LastProgress and isFailed at its start, and
        /// startTime is refreshed on the first progress above zero.
        /// </summary>
        private float startTime = 0f, LastProgress = 0f; bool isFailed = false;

        /// <summary>
        /// Flags a stall when progress has not risen for over 10 seconds of Time.time: progress 0.4
        /// at 3 s and still 0.4 at 13.5 s fails. Zero progress never starts the clock.
        /// </summary>
        private void ProgressDoOperation(int machinenumber, float prog)
        {
            if (prog > 0)
            {
                if (prog > LastProgress)
                {
                    LastProgress = prog; startTime = Time.time;
                }
                else if ((Time.time - startTime) > 10)
                {
                    Logger.UnityLog("Error 1 : ProgressDoOperation ");
                    GeneralPopUpSingle.ShowPopUp("Warning", "Download Failed  \n \n Please check internet connection", "Ok", null);
                    EventManager.Downloading(machinenumber, false);
                    isFailed = true;
                }
            }
        }
        public IEnumerator AssetLoadURL(SlotVersionFileParser _serverparser, SLOTVERSIONMODE vermode, int machinenumber, string propertyname, string downloadurl, string writepath)
        {
            // Waits about one frame's duration before starting the request.
            yield return new WaitForSeconds(Time.deltaTime);

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("User-Agent", "slots-android");

            var downloadingwww = new WWW(downloadurl, null, dict);
            var iserror = false;

            isFailed = false;
            LastProgress = 0f;

            // Runs each frame until done; an error, even after completion, leaves the loop through
            // the error branch.
            while (!downloadingwww.isDone || !string.IsNullOrEmpty(downloadingwww.error))
            {
                if (!string.IsNullOrEmpty(downloadingwww.error))
                {
                    iserror = true;
                    Logger.UnityLog("Error 2 : " + downloadingwww.error);
                    GeneralPopUpSingle.ShowPopUp("Warning", "Download Failed  \n \n Please check internet connection", "Ok", null); ;
                    EventManager.Downloading(machinenumber, false);
                    yield break;
                }
                progress = downloadingwww.progress;
                ProgressDoOperation(machinenumber, progress);
                // Leaves when ProgressDoOperation has flagged a stall; it already showed the popup
                // and reported the failure.
                if (iserror || isFailed)
                {
                    yield break;
                }
                else
                {
                    yield return null;
                }
            }

            yield return downloadingwww;

            // Writes and records the version only on a clean finish, setting progress to 1 first.
            if (downloadingwww.isDone && string.IsNullOrEmpty(downloadingwww.error))
            {
                progress = 1f;
                FileOperation.WriteByteToFile(downloadingwww.bytes, writepath);
                AddServerJson(_serverparser, vermode, machinenumber, propertyname);
            }

            downloadingwww.Dispose();
        }

        /// <summary>
        /// Unlike AssetLoadURL, waits for the whole response with no progress or stall tracking;
        /// any non-null error aborts before anything is written.
        /// </summary>
        public IEnumerator MathLoadURL(SlotVersionFileParser _serverparser, SLOTVERSIONMODE vermode, int machinenumber, string propertyname, string downloadurl, string writepath)
        {
            yield return new WaitForSeconds(Time.deltaTime);

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("User-Agent", "slots-android");

            var downloadingwww = new WWW(downloadurl, null, dict);

            yield return downloadingwww;

            if (downloadingwww.error != null)
            {
                Logger.UnityLog("Error 2 : " + downloadingwww.error);
                GeneralPopUpSingle.ShowPopUp("Warning", "Download Failed  \n \n Please check internet connection", "Ok", null); ;
                EventManager.Downloading(machinenumber, false);
                yield break;
            }

            if (downloadingwww.isDone)
            {
                FileOperation.WriteByteToFile(downloadingwww.bytes, writepath);
                AddServerJson(_serverparser, vermode, machinenumber, propertyname);
            }
            downloadingwww.Dispose();
        }

        /// <summary>
        /// Same flow as MathLoadURL for the mini-game file, logging Error 3 on failure.
        /// </summary>
        public IEnumerator MiniLoadURL(SlotVersionFileParser _serverparser, SLOTVERSIONMODE vermode, int machinenumber, string propertyname, string downloadurl, string writepath)
        {
            yield return new WaitForSeconds(Time.deltaTime);

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("User-Agent", "slots-android");

            var downloadingwww = new WWW(downloadurl, null, dict);

            yield return downloadingwww;

            if (downloadingwww.error != null)
            {
                Logger.UnityLog("Error 3 : " + downloadingwww.error);
                GeneralPopUpSingle.ShowPopUp("Warning", "Download Failed  \n \n Please check internet connection", "Ok", null);
                EventManager.Downloading(machinenumber, false);
                yield break;
            }

            if (downloadingwww.isDone)
            {
                FileOperation.WriteByteToFile(downloadingwww.bytes, writepath);
                AddServerJson(_serverparser, vermode, machinenumber, propertyname);
            }
            downloadingwww.Dispose();
        }

        /// <summary>
        /// vermode picks which version list of the parser gets propertyname for this machine; the
        /// parser's JSON is saved after the update.
        /// </summary>
        private void AddServerJson(SlotVersionFileParser _serverparser, SLOTVERSIONMODE vermode, int machinenumber, string propertyname)
        {
            if (vermode == SLOTVERSIONMODE.ASSETMODE)
            {
                Debug.Log("ASSETMODE MODEL ******************************************************");
                _serverparser.AddAssetVersions(machinenumber, propertyname);
                _serverparser.WriteJsonString(_serverparser.slotversions, machinenumber);
                isAssetProcessed = true;
            }
            if (vermode == SLOTVERSIONMODE.MATHMODE)
            {
                Debug.Log("MATH MODEL ******************************************************");
                _serverparser.AddMathVersion(machinenumber, propertyname);
                _serverparser.WriteJsonString(_serverparser.slotversions, machinenumber);
                isMathProcessed = true;
            }
            if (vermode == SLOTVERSIONMODE.MINIGAMEMODE)
            {
                Debug.Log("MINIGAME MODE *********************************************************");
                _serverparser.AddMiniGameAssetVersions(machinenumber, propertyname);
                _serverparser.WriteJsonString(_serverparser.slotversions, machinenumber);
                isMiniGameProcessed = true;
            }

            // This write and isFileWriteProcessed run for every mode, even one matching none of
            // the three checks.
            _serverparser.WriteJsonString(_serverparser.slotversions, machinenumber);
            isFileWriteProcessed = true;

            // Only when the scene at build index 2 is loaded is MachineDownLoader told; elsewhere
            // only the flags show completion.
            if (Application.loadedLevel == 2)
            {
                _machineDownLoader.AllProcessFinished();
            }
        }
    }
}
