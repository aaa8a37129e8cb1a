/*
 * Drives one race from scene start to results and broadcasts each phase through the static
 * OnRaceController event. Start loads rider prefabs for the chosen bike class, spawns droids and
 * the player on the grid, adds the HUD scene, and creates audio sources, a Timer and Scoring. The
 * phases then run Introduction or Standby; StartRace for placings and countdown; Countdown and
 * Started from RaceCountdown's event; and Finished and Results as bikes report checkpoints through
 * CheckpointTriggered. currentState is written only by PublishEvent, and the checkpoint and
 * placing logic branches on it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Managers;
using Modules;
using Ralleria.Common;
using Ralleria.Common.MSK;
using Ralleria.Control;

namespace Ralleria.Race
{
    public class RaceController : MonoBehaviour {

        /// <summary>
        /// Raised by PublishEvent right after currentState is updated, once per phase change.
        /// </summary>
        public delegate void RaceControllerEvent(RaceControllerActivity activity);
        public static event RaceControllerEvent OnRaceController;

        /// <summary>
        /// Raised for every start/finish crossing by any bike while the race is unfinished, not
        /// only the player's, so handlers must check the RaceId themselves.
        /// </summary>
        public delegate void RaceControllerPlayerEvent(RaceId player);
        public static event RaceControllerPlayerEvent OnRaceControllerPlayer;

        public enum RaceSound { Time, Boost, Logo }

        /// <summary>
        /// When false, no droids spawn and the player takes spawn point 0.
        /// </summary>
        [SerializeField]
        private bool useDroids;

        [Header ("Camera")]
        public RalleriaCamera bikeCamera;

        [Header ("Racer Prefabs (Set from Resources)")]

        [SerializeField]
        private GameObject playerRider;

        [SerializeField]
        private GameObject droidRider;

        [Header ("Opening Camera Animation")]

        [SerializeField]
        private bool playOpeningAnimation;

        /// <summary>
        /// May be left unset when playOpeningAnimation is false; Start then skips Hide and
        /// publishes no Standby there.
        /// </summary>
        [SerializeField]
        private RaceIntroduction raceIntroduction;

        [SerializeField]
        [Header ("Music")]
        private bool playMusic;

        [SerializeField]
        private AudioClip raceMusicTrack;

        [Header ("Sound FX")]

        [SerializeField]
        private AudioClip collectableTime;

        [SerializeField]
        private AudioClip collectableBoost;

        [SerializeField]
        private AudioClip collectableLogo;

        [Header ("Race Params")]

        [SerializeField]
        private int numberOfLaps = 3;

        /// <summary>
        /// Copied onto the player's BikeControl in SpawnRacers.
        /// </summary>
        [SerializeField]
        private float delayForCrash = 2f;

        private RaceControllerActivity currentState;
        private List <RaceId> currentPlacings;
        private Timer currentTimer;
        private Scoring currentScore;
        /// <summary>
        /// One lap count for the whole field, advanced by whichever bike first crosses start/finish
        /// after any bike passes checkpoint 2; it is not per rider.
        /// </summary>
        private int currentLaps;
        /// <summary>
        /// Starts true so the first start/finish crossing counts as lap 1.
        /// </summary>
        private bool isWaitingForStartFinish = true;

        /// <summary>
        /// Seconds between placing re-sorts in Update.
        /// </summary>
        private float delay = 1f;
        private RaceIdSortByPosition sortByPosition;

        /// <summary>
        /// Droid i gets entry i as its plate number, and only for the Petronas class, so the droid
        /// count must stay within these six entries.
        /// </summary>
        private int[] bikeNumbers = new int[6] { 91, 92, 93, 94, 95, 96 };

        
        private AudioSource raceMusicSource;
        private AudioSource raceSoundFxSource;
        private RaceCountdown raceCountdown;

        /// <summary>
        /// Time of the last placing sort; seeded in Start so the first sort waits a full delay.
        /// </summary>
        private float previousUpdate;

        /// <summary>
        /// Null until StartRace; afterwards ordered by distance with the leader first.
        /// </summary>
        public List <RaceId> CurrentPlacings
        {
            get { return currentPlacings; }
        }

        public  Timer CurrentTimer
        {
            get { return currentTimer; }
        }

        public Scoring CurrentScore
        {
            get { return currentScore; }
        }

        public int TotalLaps
        {
            get { return numberOfLaps; }
        }

        public int CurrentLaps
        {
            get { return currentLaps; }
        }

        /// <summary>
        /// Subscribes to the introduction and countdown events and applies QualityMode graphics;
        /// OnDisable undoes both, so a QualityMode must sit on this GameObject.
        /// </summary>
        private void OnEnable()
        {
            RaceIntroduction.OnIntroductionComplete += OnIntroductionComplete;
            RaceCountdown.OnRaceCountdown += OnRaceCountdown;

            gameObject.GetComponent<QualityMode>().SetGraphics();
        }

        private void OnDisable()
        {
            RaceIntroduction.OnIntroductionComplete -= OnIntroductionComplete;
            RaceCountdown.OnRaceCountdown -= OnRaceCountdown;

            gameObject.GetComponent<QualityMode>().Revert();
        }

        /// <summary>
        /// Registers in Awake so the game manager knows this controller before any Start runs.
        /// </summary>
        private void Awake()
        {
            Manager.Game.RegisterController(this);
        }

        private void Start()
        {
            // Prefabs must be loaded first because SpawnRacers instantiates the fields LoadRacers
            // fills.
            LoadRacers();
            SpawnRacers();

            Manager.Scene.AddScene(UIGlobals.SceneNames.GameHUD);

            // set up audio

            raceSoundFxSource = gameObject.AddComponent<AudioSource>();
            // Volumes are read once here, so later audio setting changes do not reach these
            // sources.
            raceSoundFxSource.volume = Manager.Audio.SoundFxVolume;

            raceMusicSource = gameObject.AddComponent<AudioSource>();
            raceMusicSource.volume = Manager.Audio.MusicVolume;

            raceCountdown = gameObject.GetComponent<RaceCountdown>();

            // setup timer
            currentTimer = gameObject.AddComponent<Timer>();
            // The timer is prepared now but only started when the countdown reports Done.
            currentTimer.InitTimer();

            currentScore = gameObject.AddComponent<Scoring>();

            previousUpdate = Time.time;

            // Both paths lead to Standby: directly when the introduction is skipped, or through
            // OnIntroductionComplete once it ends.
            if (playOpeningAnimation)
            {
                raceIntroduction.Show();
                PublishEvent(RaceControllerActivity.Introduction);
            }
            else
            {
                if (raceIntroduction)
                {
                    raceIntroduction.Hide();
                    PublishEvent(RaceControllerActivity.Standby);
                }
            }

            if (playMusic && raceMusicTrack)
            {
                raceMusicSource.loop = true;
                raceMusicSource.clip = raceMusicTrack;
                raceMusicSource.PlayDelayed(0.5f);
            }
        }

        private void Update()
        {
            // Re-sorts at most once per delay (1 s) while the race runs: Started, or Continue once a
            // pause is closed. currentPlacings stays null until StartRace, and placings stop updating
            // once the race finishes.
            if ((currentState == RaceControllerActivity.Started || currentState == RaceControllerActivity.Continue && currentPlacings != null)
                && Time.time > previousUpdate + delay)
            {
                // sort list by distance travelled
                currentPlacings.Sort(sortByPosition);
                previousUpdate = Time.time;
            }
        }

        /// <summary>
        /// Collects every RaceId in the scene, so it must run after SpawnRacers. It republishes
        /// Standby and hands the effects source to the countdown, whose Counting and Done events
        /// continue the flow in OnRaceCountdown.
        /// </summary>
        public void StartRace ()
        {
            // get list of all riders

            currentPlacings = FindObjectsOfType <RaceId>().ToList ();
            sortByPosition = new RaceIdSortByPosition();

            Manager.Debug.Display ("Number of riders: " + currentPlacings.Count);

            PublishEvent(RaceControllerActivity.Standby);

            raceCountdown.StartCountdown(raceSoundFxSource);
        }

        /// <summary>
        /// Each branch toggles timeScale rather than setting it: pause true turns 1 into 0, and
        /// pause false turns 0 into 1. The matching Pause or Continue phase is published either
        /// way.
        /// </summary>
        public void PauseRace (bool pause)
        {
            if (pause)
            {
                Time.timeScale = (Time.timeScale == 0) ? 1 : 0;
                PublishEvent(RaceControllerActivity.Pause);
            }
            else
            {
                Time.timeScale = (Time.timeScale == 1) ? 0 : 1;
                PublishEvent(RaceControllerActivity.Continue);
            }
        }

        /// <summary>
        /// Called by RaceId for every checkpoint a bike enters. While the race is unfinished,
        /// checkpoint 2 arms the shared start/finish flag and checkpoint 0 consumes it to count a
        /// lap. Any other checkpoint id does nothing here.
        /// </summary>
        public void CheckpointTriggered(int checkpoint, RaceId bike)
        {
            if (currentState != RaceControllerActivity.Finished && currentState != RaceControllerActivity.FinishedWaitForPlayer)
            {
                if (checkpoint == 0)
                {
                    if (isWaitingForStartFinish)
                    {
                        isWaitingForStartFinish = false;
                        currentLaps++;

                        // Example with numberOfLaps 3: crossings raise currentLaps to 1, 2, 3,
                        // then 4, which is clamped back to 3 and ends the race. The result is
                        // Finished if the crossing bike is not a droid, otherwise
                        // FinishedWaitForPlayer.
                        if (currentLaps == numberOfLaps + 1)
                        {
                            currentLaps = numberOfLaps;

                            if (bike.IsDroid)
                            {
                                // player has not finished, so send delayed event to get player bike to finish
                                PublishEvent(RaceControllerActivity.FinishedWaitForPlayer);
                            }
                            else
                            {
                                // player has finished race
                                PublishEvent(RaceControllerActivity.Finished);
                                // Results follow two seconds after Finished.
                                StartCoroutine(DelayForResults(2f));
                            }
                        }
                    }                  
                    // show lap counter
                    PublishPlayerEvent(bike);
                }
                else if (checkpoint == 2)
                {
                    isWaitingForStartFinish = true;
                }
            }
            else if (currentState == RaceControllerActivity.FinishedWaitForPlayer)
            {
                if (checkpoint == 0 && bike.IsPlayer)
                {
                    PublishEvent(RaceControllerActivity.Finished);
                    StartCoroutine(DelayForResults(2f));
                }
            }
        }

        /// <summary>
        /// Plays the matching collectable clip as a one-shot on the effects source; an unassigned
        /// clip is skipped without sound.
        /// </summary>
        public void PlaySound (RaceSound sound)
        {
            AudioClip clip;

            switch (sound) {
                case RaceSound.Time:
                    clip = collectableTime;
                    break;
                case RaceSound.Boost:
                    clip = collectableBoost;
                    break;
                case RaceSound.Logo:
                    clip = collectableLogo;
                    break;
                default:
                    return;
            }

            if (clip)
            {
                raceSoundFxSource.PlayOneShot(clip);
            }
        }

        /// <summary>
        /// Picks the player and droid prefab names under Resources/BikeRacing from the selected
        /// bike class, with the last pair as the fallback for any other class; a name with no
        /// matching resource leaves its field null.
        /// </summary>
        private void LoadRacers()
        {
            string path = "BikeRacing/";

            string licensedRider;
            string droidRider;

            if (Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.LC135)
            {
                licensedRider = "135LC_Race";
                droidRider = "135LC_Race_Droid";
            }
            else if (Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Petronas)
            {
                licensedRider = "Yamah-CKJ_Race";
                droidRider = "Yamah-CKJ_Race_Droid";
            }
            else
            {
                licensedRider = "Lagenda_Race";
                droidRider = "Lagenda_Race_Droid";
            }

            playerRider = (GameObject) Resources.Load (path + licensedRider, typeof (GameObject));
            // this. is required because the local droidRider string shadows the prefab field.
            this.droidRider = (GameObject) Resources.Load(path + droidRider, typeof(GameObject));
        }

        /// <summary>
        /// Droids fill spawn points 0 to count-1 and the player takes point count, so the grid
        /// needs count+1 points. For example, with count 5 the player starts on the sixth point.
        /// The droid count follows the graphics preference, and every spawn is shifted by offset.
        /// </summary>
        private void SpawnRacers ()
        {
            RaceGrid grid = FindObjectOfType<RaceGrid>();

            Vector3 offset = new Vector3(-0.9f, 1.0f, 0f);

            int count = 0;

            if (useDroids)
            {
                if (Manager.Preference.Data.Graphics == UIGlobals.GraphicSetting.Good)
                {
                    count = UIGlobals.Riders.Good;
                }
                else if (Manager.Preference.Data.Graphics == UIGlobals.GraphicSetting.Advanced)
                {
                    count = UIGlobals.Riders.Advanced;
                }
                else
                {
                    count = UIGlobals.Riders.Fast;
                }

                for (int i = 0; i < count; i++)
                {
                    GameObject droid = (GameObject) Instantiate (droidRider, grid.SpawnPoint[i].transform.position + offset, grid.SpawnPoint[i].transform.rotation);
                    if (Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Petronas)
                    {
                        droid.GetComponent<RaceNumber>().SetNumber(bikeNumbers[i]);
                    }
                }
            }

            GameObject player = (GameObject) Instantiate (playerRider, grid.SpawnPoint[count].transform.position + offset, grid.SpawnPoint[count].transform.rotation);
            if (Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Petronas)
            {
                player.GetComponent<RaceNumber>().SetNumber(Module.Profile.Data.PlayerNumber);
            }

            // The camera follows the player and takes its rider view from the player's
            // BikeControl.
            BikeControl bikeControl = player.GetComponent<BikeControl>();
            bikeControl.DelayForCrash = this.delayForCrash;
            this.bikeCamera.Target = player.transform;
            bikeCamera.CameraRiderView = bikeControl.RiderView;
        }

        /// <summary>
        /// Sets currentState before raising the event, so code reached from a handler already sees
        /// the new phase.
        /// </summary>
        private void PublishEvent (RaceControllerActivity activity)
        {
            Manager.Debug.Display ("RC Activity: " + activity.ToString(), Extensions.MessageType.Success);
            currentState = activity;
            if (OnRaceController != null) {
                OnRaceController (activity);
            }
        }

        private void PublishPlayerEvent (RaceId player)
        {
            if (OnRaceControllerPlayer != null) {
                OnRaceControllerPlayer (player);
            }
        }

        /// <summary>
        /// Done starts the race clock before publishing Started, so bikes released by Started race
        /// against a running timer.
        /// </summary>
        private void OnRaceCountdown (RaceCountdownActivity activity)
        {
            switch (activity)
            {
                case RaceCountdownActivity.Counting:
                    PublishEvent(RaceControllerActivity.Countdown);
                    break;
                case RaceCountdownActivity.Done:
                    currentTimer.StartTimer();
                    PublishEvent(RaceControllerActivity.Started);
                    break;
            }
        }

        private void OnIntroductionComplete()
        {
            PublishEvent(RaceControllerActivity.Standby);
        }

        // Delay loading scoring
        private IEnumerator DelayForResults (float t) 
        {
            yield return new WaitForSeconds(t);
            PublishEvent(RaceControllerActivity.Results);
        }

        private IEnumerator DelayForEngineStop (float t) 
        {
            yield return new WaitForSeconds(t);
            PublishEvent(RaceControllerActivity.Stopped);
            currentTimer.StopTimer();
        }

    }
}
