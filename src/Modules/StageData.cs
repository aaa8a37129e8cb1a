/*
 * Holds one player's saved race progress: release and data-version stamps, three per-bike records,
 * the furthest bike and track reached, the current selection and colours. It implements
 * ISerializable: GetObjectData writes each field under a fixed string key, and the protected
 * constructor reads the same keys back, with enums stored as int. The parameterless constructor
 * supplies fresh-game defaults. The properties expose the fields directly, with Lagenda, LC135 and
 * Petronas mapped to slots 0, 1 and 2 of the bike list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Modules
{
    [Serializable]
    public class StageData : ISerializable
    {
        private UIGlobals.ReleaseSetting release;
        private int version;

        /// <summary>
        /// Indexed by name below and by (int)BikeClass in StageModule, so the list order must match
        /// the BikeClass numbering and hold at least three entries.
        /// </summary>
        private List<BikeData> bikes;
        
        /// <summary>
        /// The bike class and track the player must win next to progress; StageModule moves these
        /// forward after a first place.
        /// </summary>
        private UIGlobals.BikeClass progressBike;
        private UIGlobals.TrackLocation progressTrack;

        /// <summary>
        /// The selection for the next race, which may be a bike or track already passed.
        /// </summary>
        private UIGlobals.BikeClass currentBike;
        private UIGlobals.TrackLocation currentTrack;

        private UIGlobals.BikeColors currentBikeColor;
        private UIGlobals.RiderColors currentRiderColor;

		/// <summary>
		/// Per-class colours kept apart from currentBikeColor, each seeded with its own default.
		/// </summary>
		private UIGlobals.BikeColors previousLagendaColor;
		private UIGlobals.BikeColors previousLC135Color;

        public StageData()
        {
            release = UIGlobals.ReleaseSetting.Published;
            version = 0;

            bikes = new List<BikeData>();
            // One BikeData per slot; the named properties below throw ArgumentOutOfRangeException
            // if fewer than three exist.
            for (int j = 0; j < 3; ++j) {
                bikes.Add(new BikeData());
            }

            progressBike = UIGlobals.BikeClass.Lagenda;
            progressTrack = UIGlobals.TrackLocation.Malaysia;

            currentBike = UIGlobals.BikeClass.Lagenda;
            currentTrack = UIGlobals.TrackLocation.Malaysia;

            currentBikeColor = UIGlobals.BikeColors.Lagenda_Orange;
            currentRiderColor = UIGlobals.RiderColors.Lagenda_Orange;

            previousLagendaColor = UIGlobals.BikeColors.Lagenda_Orange;
            previousLC135Color = UIGlobals.BikeColors.LC135_Black;
        }

        /// <summary>
        /// Called by the formatter on load. Every key read here must be one written by
        /// GetObjectData; a missing key makes GetValue throw SerializationException.
        /// </summary>
        protected StageData(SerializationInfo info, StreamingContext context)
        {
            release = (UIGlobals.ReleaseSetting)info.GetValue("Release", typeof(int));
            version = (int)info.GetValue("Version", typeof(int));

            // The list is restored as a whole, so its length is whatever was saved and is not
            // forced to three.
            bikes = (List<BikeData>)info.GetValue("BikeData", typeof(List<BikeData>));

            progressBike = (UIGlobals.BikeClass)info.GetValue("ProgressBike", typeof(int));
            progressTrack = (UIGlobals.TrackLocation)info.GetValue("ProgressTrack", typeof(int));

            currentBike = (UIGlobals.BikeClass)info.GetValue("CurrentBike", typeof(int));
            currentBikeColor = (UIGlobals.BikeColors)info.GetValue("CurrentBikeColor", typeof(int));
            currentRiderColor = (UIGlobals.RiderColors)info.GetValue("CurrentRiderColor", typeof(int));

			previousLagendaColor = (UIGlobals.BikeColors)info.GetValue("PreviousLagendaColor", typeof(int));
			previousLC135Color = (UIGlobals.BikeColors)info.GetValue("PreviousLC135Color", typeof(int));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Release", release);
            info.AddValue("Version", version);

            info.AddValue("BikeData", bikes);

            // Enums are stored as their numeric values, so reordering an enum changes what older
            // saves load as.
            info.AddValue("ProgressBike", (int)progressBike);
            info.AddValue("ProgressTrack", (int)progressTrack);

            info.AddValue("CurrentBike", (int)currentBike);
            info.AddValue("CurrentBikeColor", (int)currentBikeColor);
            info.AddValue("CurrentRiderColor", (int)currentRiderColor);

			info.AddValue("PreviousLagendaColor", (int)previousLagendaColor);
			info.AddValue("PreviousLC135Color", (int)previousLC135Color);
        }

        public UIGlobals.ReleaseSetting Release
        {
            get { return release; }
            set { release = value; }
        }

        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        public List<BikeData> Bikes
        {
            get { return bikes; }
            set { bikes = value; }
        }

        /// <summary>
        /// Slot 0 of bikes; LC135 and Petronas below use slots 1 and 2.
        /// </summary>
        public BikeData Lagenda
        {
            get { return bikes[0]; }
            set { bikes[0] = value; }
        }

        public BikeData LC135
        {
            get { return bikes[1]; }
            set { bikes[1] = value; }
        }

        public BikeData Petronas
        {
            get { return bikes[2]; }
            set { bikes[2] = value; }
        }
        
        public UIGlobals.BikeClass ProgressBike
        {
            get { return progressBike; }
            set { progressBike = value; }
        }
        
        public UIGlobals.TrackLocation ProgressTrack
        {
            get { return progressTrack; }
            set { progressTrack = value; }
        }

        public UIGlobals.BikeClass CurrentBike
        {
            get { return currentBike; }
            set { currentBike = value; }
        }
        
        public UIGlobals.TrackLocation CurrentTrack
        {
            get { return currentTrack; }
            set { currentTrack = value; }
        }
        
        public UIGlobals.BikeColors CurrentBikeColor
        {
            get { return currentBikeColor; }
            set { currentBikeColor = value; }
        }
        
        public UIGlobals.RiderColors CurrentRiderColor
        {
            get { return currentRiderColor; }
            set { currentRiderColor = value; }
        }

		public UIGlobals.BikeColors PreviousLagendaColor
		{
			get { return previousLagendaColor; }
			set { previousLagendaColor = value; }
		}

		public UIGlobals.BikeColors PreviousLC135Color
		{
			get { return previousLC135Color; }
			set { previousLC135Color = value; }
		}
    }
}
