/*
 * Holds the unlock state of a bike and the progress on each of its tracks as plain serializable
 * objects. A BikeData owns a list of three TrackData entries. The Malaysia, Indonesia and Japan
 * properties are fixed views onto indices 0, 1 and 2 of that list, so reading or writing through
 * them acts on the same objects that Tracks exposes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Modules
{
    [Serializable]
    public class TrackData
    {
        private bool locked;
        private bool passed;
        private float bestTime;

        /// <summary>
        /// A fresh entry reads as locked and not passed, with a best time of 0.
        /// </summary>
        public TrackData()
        {
            locked = true;
            passed = false;
            bestTime = 0f;
        }

        public bool Locked
        {
            get
            {
                return locked;
            }
            set
            {
                locked = value;
            }
        }

        public bool Passed
        {
            get
            {
                return passed;
            }
            set
            {
                passed = value;
            }
        }

        public float BestTime
        {
            get
            {
                return bestTime;
            }
            set
            {
                bestTime = value;
            }
        }
    }

    [Serializable]
    public class BikeData
    {
        private bool locked;
        private List<TrackData> tracks;

        /// <summary>
        /// Bikes start locked, and three default tracks are created so that the index-based track
        /// properties below have entries from the start.
        /// </summary>
        public BikeData()
        {
            locked = true;
            tracks = new List<TrackData>();
            for (int i = 0; i < 3; i++)
            {
                tracks.Add(new TrackData());
            }
        }

        public bool Locked
        {
            get
            {
                return locked;
            }
            set
            {
                locked = value;
            }
        }

        /// <summary>
        /// The list can be replaced, but the named track properties index into whichever list is
        /// set, so a list with fewer than three entries makes them throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public List<TrackData> Tracks
        {
            get
            {
                return tracks;
            }
            set
            {
                tracks = value;
            }
        }

        public TrackData Malaysia
        {
            get
            {
                return tracks[0];
            }
            set
            {
                // The setter swaps the list element itself rather than copying fields into the
                // existing entry.
                tracks[0] = value;
            }
        }

        public TrackData Indonesia
        {
            get
            {
                return tracks[1];
            }
            set
            {
                tracks[1] = value;
            }
        }

        public TrackData Japan
        {
            get
            {
                return tracks[2];
            }
            set
            {
                tracks[2] = value;
            }
        }
    }
}
