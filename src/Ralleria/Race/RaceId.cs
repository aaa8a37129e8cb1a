/*
 * Holds per-rider race state on each bike. FixedUpdate copies progress distance from the
 * WaypointProgressTracker, which placings sort on. Entering a Checkpoint trigger updates this
 * rider's lap, best lap and final time, then reports to the RaceController. The controller's phase
 * event in turn starts or stops the bike's player or AI control, and after a droid wins it marks
 * this rider to stop at its next counted lap if it is a droid.
 */
using System.Collections.Generic;
using UnityEngine;

using Ralleria.Common;
using Ralleria.Control;
using Managers;

namespace Ralleria.Race
{
    public class RaceId : MonoBehaviour, IComparer<RaceId>
    {
        private WaypointProgressTracker wpt;

        /// <summary>
        /// -1 means no lap time recorded yet; CurrentBestLapTime reports it as 0.
        /// </summary>
        private float currentBestLapTime = -1f;
        private float currentDistance;
        private int currentCheckpoint;
        private int currentLap;
        private float finalTime;

        /// <summary>
        /// Timer value at this rider's last counted start/finish crossing, starting from 0.
        /// </summary>
        private float lastLapStartTime;

        /// <summary>
        /// Starts true so the first start/finish crossing counts as lap 1; a repeat crossing
        /// without passing checkpoint 2 in between is not counted.
        /// </summary>
        private bool isWaitingForStartFinish = true;
        private bool isWaitingForPlayer;
        private bool isPlayer, isDroid;

        public bool IsPlayer
        {
            get { return isPlayer; }
        }

        public bool IsDroid
        {
            get { return isDroid; }
        }

        public float CurrentDistance
        {
            get { return currentDistance; }
        }

        public int CurrentLap
        {
            get { return currentLap; }
        }

        public float CurrentBestLapTime
        {
            get { return (currentBestLapTime < 0f) ? 0 : currentBestLapTime; }
        }

        public float FinalTime
        {
            get { return finalTime; }
        }

        /// <summary>
        /// Orders by distance descending, the same rule as RaceIdSortByPosition; equal distances
        /// compare as 0.
        /// </summary>
        public int Compare(RaceId x, RaceId y) {

            if (x.currentDistance < y.currentDistance)
            {
                return 1;
            }
            else if (x.currentDistance > y.currentDistance)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        private void OnEnable()
        {
            RaceController.OnRaceController += OnRaceController;
        }

        private void OnDisable()
        {
            RaceController.OnRaceController -= OnRaceController;
        }

        private void Start()
        {
            wpt = gameObject.GetComponent<WaypointProgressTracker>();

            // Role comes from the GameObject tag; a bike tagged neither way takes the AI branch in
            // OnRaceController.
            isPlayer = gameObject.CompareTag ("Player");
            isDroid = gameObject.CompareTag("Droid");
        }

        private void FixedUpdate()
        {
            currentDistance = wpt.progressDistance;
        }

        private void OnTriggerEnter (Collider other)
        {          
            if (other.CompareTag ("Checkpoint")) 
            {
                currentCheckpoint = other.GetComponent <RaceCheckpoint>().CheckPointId;
               
                if (currentCheckpoint == 0)
                {
                    if (isWaitingForStartFinish)
                    {
                        isWaitingForStartFinish = false;
                        currentLap++;

                        float currentTime = Manager.Game.RaceController.CurrentTimer.CurrentTime ();
                        float lapTime = currentTime - lastLapStartTime;
                        // record best lap time, from lap 2 onwards
                        if (currentLap > 1 && currentBestLapTime < 0)
                        {
                            currentBestLapTime = lapTime;
                        }
                        else if (currentLap > 1 && lapTime < currentBestLapTime)
                        {
                            currentBestLapTime = lapTime;
                        }
                        lastLapStartTime = currentTime;

                        // Overwritten on each counted crossing, so it ends as the timer value of
                        // this rider's last lap.
                        finalTime = currentTime;

                        // if we've been told to stop
                        if (isWaitingForPlayer)
                        {
                            if (isDroid)
                            {
                                gameObject.GetComponent<BikeAIControl>().StopRacing();
                            }
                            
                        }
                    }
                }
                else if (currentCheckpoint == 2)
                {
                    isWaitingForStartFinish = true;
                }
                // calll controller to update
                Manager.Game.RaceController.CheckpointTriggered (currentCheckpoint, this);
            }            
        }

        /// <summary>
        /// Started releases the bike and Finished stops it, through player control for the Player
        /// tag and AI control otherwise.
        /// </summary>
        private void OnRaceController(RaceControllerActivity activity)
        {
            if (activity == RaceControllerActivity.Started)
            {
                if (isPlayer)
                {
                    gameObject.GetComponent<BikePlayerControl>().StartRacing();
                }
                else
                {
                    gameObject.GetComponent<BikeAIControl>().StartRacing();
                }
            }
            // turn on flag - wait for player
            else if (activity == RaceControllerActivity.FinishedWaitForPlayer)
            {
                isWaitingForPlayer = true;
            }
            else if (activity == RaceControllerActivity.Finished)
            {
                // player finally finished
                if (isPlayer)
                {
                    gameObject.GetComponent<BikePlayerControl>().StopRacing();
                }
                else
                {
                    gameObject.GetComponent<BikeAIControl>().StopRacing();
                }
            }
        }
    }
}
