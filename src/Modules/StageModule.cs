/*
 * Loads, checks and saves the player's stage progress and answers the menus' questions about it.
 * Start builds fresh data and tries to read the encrypted file through FileSerializer. It then
 * either validates that data or falls back to defaults, saving whenever the data was replaced or
 * changed. After a race, UpgradeStage marks the track passed on a win, moves the progress marker
 * on and unlocks the next stage, and UpdateRaceTime keeps the best time; both save right away.
 * Options packs three per-bike or per-track flags for the UI.
 */
using UnityEngine;
using System;

using Extensions;
using Managers;
using Utilities;

namespace Modules
{
    /// <summary>
    /// Three flags in menu order: the bike classes Lagenda, LC135 and Petronas, or the tracks
    /// Malaysia, Indonesia and Japan.
    /// </summary>
    public class Options
    {
        public bool item1;
        public bool item2;
        public bool item3;

        public Options() {
            item1 = true;   // true is locked
            item2 = true;
            item3 = true;
        }

        public Options(bool a, bool b, bool c) {
            item1 = a;
            item2 = b;
            item3 = c;
        }
    }

    public class StageModule : MonoBehaviour
    {
        private StageData stageData;

        /// <summary>
        /// Relative file name handed to FileSerializer for both reading and writing.
        /// </summary>
        private string stageFile = "stage.dat";

        public StageData Data
        {
            get { return stageData; }
        }


        //---------------------------
        // Start
        //---------------------------
        void Start()
        {
            // Replaced through the out parameter when the file exists, and by StagesDefault if
            // loading fails.
            stageData = new StageData();

            if (StagesLoad()) {
                // StagesCheck returns false when it reset or opened the stages, so the changed
                // data is written back at once.
                if (StagesCheck()) {
                    Manager.Debug.Display("Stages check, loaded stages", MessageType.Success);
                }
                else {
                    StagesSave();
                }
            }
            else {
                // Reached both when the file is missing and when it cannot be read, so a first run
                // also logs this error.
                Manager.Debug.Display("Stage data is corrupted, so will use defaults", MessageType.Error);
                StagesDefault();
                StagesSave();
            }
        }


        //-----------------------------
        // Save / Load
        //-----------------------------
        public void Save()
        {
            StagesSave();
        }


        //-----------------------------
        // Set Bike & Color
        //-----------------------------
        public void ChangeBike (UIGlobals.BikeClass bikeClass)
        {
            // Only the selection changes here; nothing is written until Save or a race update
            // calls StagesSave.
            stageData.CurrentBike = bikeClass;
        }

        public void ChangeBikeColor (UIGlobals.BikeColors bikeColor)
        {
            stageData.CurrentBikeColor = bikeColor;
        }

        public void ChangeRiderColor (UIGlobals.RiderColors riderColor)
        {
            stageData.CurrentRiderColor = riderColor;
        }


        //------------------------
        // Current Stage actions
        //------------------------
        // Return if its a new bike / new track / completed all / just completed stage
        public UIGlobals.UpgradedStage UpgradeStage (int placing, float raceTime)
        {
            // Casting the selection to int relies on enum values matching the Bikes slots and each
            // bike's Tracks indices.
            int bikeClassIndex = (int)stageData.CurrentBike;
            int trackLocationIndex = (int)stageData.CurrentTrack;
            UIGlobals.UpgradedStage upgrade = UIGlobals.UpgradedStage.None;

            // A progress bike of Any means everything is finished, so any race then reports
            // Completed_All.
            if (stageData.ProgressBike != UIGlobals.BikeClass.Any)
            {
                if (stageData.CurrentBike == stageData.ProgressBike)
                {
                    // Only a race on the progress track can advance; a placing other than 1 there
                    // leaves upgrade as None.
                    if (stageData.CurrentTrack == stageData.ProgressTrack)
                    {
                        if (placing == 1)
                        {
                            stageData.Bikes[bikeClassIndex].Tracks[trackLocationIndex].Passed = true;
                            upgrade = UIGlobals.UpgradedStage.NewTrack;
                            trackLocationIndex++;
                            // Reaching the last TrackLocation index wraps to the next bike.
                            // Example: with four names, a win on index 2 gives 3, which is at
                            // least 3, so the track becomes 0 and the bike index moves on.
                            if (trackLocationIndex >= Enum.GetNames(typeof(UIGlobals.TrackLocation)).Length-1) {
                                // Passed last track, move to first track on next class
                                trackLocationIndex = 0;
                                upgrade = UIGlobals.UpgradedStage.NewBike;
                                bikeClassIndex++;
                                if (bikeClassIndex >= Enum.GetNames(typeof(UIGlobals.BikeClass)).Length-1) {
                                    // Passed all the 9 races
                                    upgrade = UIGlobals.UpgradedStage.Completed_All;
                                    // Held at the last BikeClass value, which the next check
                                    // compares with Any; progress ends only if Any is that last
                                    // member.
                                    bikeClassIndex = Enum.GetNames(typeof(UIGlobals.BikeClass)).Length-1;
                                }
                            }
                            stageData.ProgressBike = (UIGlobals.BikeClass)bikeClassIndex;
                            if (stageData.ProgressBike == UIGlobals.BikeClass.Any) {
                                stageData.ProgressTrack = UIGlobals.TrackLocation.Any;
                            }
                            else {
                                // Unlock the next class/track
                                stageData.Bikes[bikeClassIndex].Locked = false;
                                // Both flags are cleared so the new class and its first track, or
                                // the next track of the same class, become playable.
                                stageData.Bikes[bikeClassIndex].Tracks[trackLocationIndex].Locked = false;
                                stageData.ProgressTrack = (UIGlobals.TrackLocation)trackLocationIndex;
                            }
                        }
                    }
                    else if (stageData.Bikes[bikeClassIndex].Tracks[trackLocationIndex].Passed) {
                        // Replaying a track that is not the progress track reports Completed_Stage
                        // only if it was passed before; otherwise the result stays None.
                        upgrade = UIGlobals.UpgradedStage.Completed_Stage;
                    }
                }
                else if (stageData.Bikes[bikeClassIndex].Tracks[trackLocationIndex].Passed) {
                    upgrade = UIGlobals.UpgradedStage.Completed_Stage;
                }
            }
            else {
                upgrade = UIGlobals.UpgradedStage.Completed_All;
            }
            // Saved on every call, even when nothing changed.
            StagesSave();
            return upgrade;
        }

        // Just update best time only IF faster
        // Returns true if a better time
        public bool UpdateRaceTime (float raceTime)
        {
            int bikeClassIndex = (int)stageData.CurrentBike;
            int trackLocationIndex = (int)stageData.CurrentTrack;

            // A BestTime of 0 counts as no time yet, so the first finish always sets it; after
            // that only strictly faster times replace it.
            if (stageData.Bikes[bikeClassIndex].Tracks[trackLocationIndex].BestTime == 0 ||
                raceTime < stageData.Bikes[bikeClassIndex].Tracks[trackLocationIndex].BestTime) {
				stageData.Bikes[bikeClassIndex].Tracks[trackLocationIndex].BestTime = raceTime;
                StagesSave();
                return true;
            }
            return false;
        }

        // Return all Locked
        public Options CurrentBikes()
        {
            // Flags follow the bike slots (item1 Lagenda, item2 LC135, item3 Petronas), and true
            // means locked.
            Options options = new Options(
                stageData.Lagenda.Locked,
                stageData.LC135.Locked,
                stageData.Petronas.Locked
            );
            return options;
        }

        // Return current Bike Locked states
        public Options CurrentTracks()
        {
            Options options = new Options();
            
            if (stageData.CurrentBike == UIGlobals.BikeClass.LC135) {
                options.item1 = stageData.LC135.Malaysia.Locked;
                options.item2 = stageData.LC135.Indonesia.Locked;
                options.item3 = stageData.LC135.Japan.Locked;
            }
            else if (stageData.CurrentBike == UIGlobals.BikeClass.Petronas) {
                options.item1 = stageData.Petronas.Malaysia.Locked;
                options.item2 = stageData.Petronas.Indonesia.Locked;
                options.item3 = stageData.Petronas.Japan.Locked;
            }
            else {
                options.item1 = stageData.Lagenda.Malaysia.Locked;
                options.item2 = stageData.Lagenda.Indonesia.Locked;
                options.item3 = stageData.Lagenda.Japan.Locked;
            }
            return options;
        }

        // Return current Bike Passed states
        public Options CurrentPassed()
        {
            // Uses the same bike choice and fallback as CurrentTracks, but reads Passed instead of
            // Locked.
            Options options = new Options();
            
            if (stageData.CurrentBike == UIGlobals.BikeClass.LC135) {
                options.item1 = stageData.LC135.Malaysia.Passed;
                options.item2 = stageData.LC135.Indonesia.Passed;
                options.item3 = stageData.LC135.Japan.Passed;
            }
            else if (stageData.CurrentBike == UIGlobals.BikeClass.Petronas) {
                options.item1 = stageData.Petronas.Malaysia.Passed;
                options.item2 = stageData.Petronas.Indonesia.Passed;
                options.item3 = stageData.Petronas.Japan.Passed;
            }
            else {
                options.item1 = stageData.Lagenda.Malaysia.Passed;
                options.item2 = stageData.Lagenda.Indonesia.Passed;
                options.item3 = stageData.Lagenda.Japan.Passed;
            }
            return options;
        }


        //-----------------------------
        // Reset
        //-----------------------------
        public void ResetAndSave()
        {
            Manager.Debug.Display("Reset Game Progress", MessageType.Debug);
            
            StagesDefault();
            StagesSave();
        }


        //------------------------
        // Default Stages
        //------------------------
        private void StagesDefault()
        {
            Manager.Debug.Display("Using default stages", MessageType.Debug);
            
            // Replacing the whole object discards all loaded progress; only the Lagenda class and
            // its Malaysia track are then unlocked here.
            stageData = new StageData();

            // Defaults: Lagenda opened
            stageData.Lagenda.Locked = false;
            stageData.Lagenda.Malaysia.Locked = false;
        }

        //-----------------------------
        // Test Stages
        //-----------------------------
        private void StagesAllOpen()
        {
            // Only reached from StagesCheck under the Test release. It edits the loaded data in
            // place, so existing times and passed flags remain, and it also marks Lagenda's
            // Malaysia track passed.
            Manager.Debug.Display("Using DEBUG stages", MessageType.Debug);

            stageData.Lagenda.Locked = false;
            stageData.Lagenda.Malaysia.Locked = false;
            
            stageData.Lagenda.Malaysia.Passed = true;
            stageData.Lagenda.Indonesia.Locked = false;
            stageData.Lagenda.Japan.Locked = false;
            
            stageData.LC135.Locked = false;
            stageData.LC135.Malaysia.Locked = false;
            stageData.LC135.Indonesia.Locked = false;
            stageData.LC135.Japan.Locked = false;
            
            stageData.Petronas.Locked = false;
            stageData.Petronas.Malaysia.Locked = false;
            stageData.Petronas.Indonesia.Locked = false;
            stageData.Petronas.Japan.Locked = false;
        }

        //-----------------------
        // Load
        //-----------------------
        private bool StagesLoad()
        {
            // Try to read the serialized file
            if (FileSerializer.Exists(stageFile) &&
                FileSerializer.DeSerialize<StageData>(stageFile, MODE.CRYPTO, out stageData))
            {
                // We have read it fine
                return true;
            }
            else {
                // Corrupted Data file, so will just have to use default
                return false;
            }
        }

        //-----------------------------
        // Save
        //-----------------------------
        private bool StagesSave()
        {
            Manager.Debug.Display("Saving stages", MessageType.Debug);

            // Stamping the running build's release and version before writing lets the next
            // StagesCheck accept the file.
            stageData.Release = Manager.Preference.Release;
            stageData.Version = Manager.Preference.DataVersion;

            if (FileSerializer.Serialize(stageFile, stageData, MODE.CRYPTO)) {
                return true;
            }
            
            Manager.Debug.Display("Error saving Stage data", MessageType.Error);
            return false;
        }


        //------------------------
        // Validate Stages
        //------------------------
        private bool StagesCheck()
        {
            // Want to open every stages?
            if (Manager.Preference.Release == UIGlobals.ReleaseSetting.Test) {
                // Open every stage
                StagesAllOpen();
                // False makes Start save the opened stages.
                return false;
            }

            // Check release and version against the running build's
            if (stageData.Release != Manager.Preference.Release || 
                stageData.Version != Manager.Preference.DataVersion) 
            {
                // Reset everything to default
                StagesDefault();
                // A release or version mismatch discards the loaded progress; Start then saves the
                // defaults with the new stamps.
                return false;
            }

            // Stages file is good
            return true;
        }


	}
}
