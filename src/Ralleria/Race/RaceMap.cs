/*
 * Draws a minimap. Start finds every RaceId, sets the scale for the current track and creates a UI
 * marker per rider under panelMap, adding the player's marker last with its own sprite. Update
 * moves each marker to mapZero plus the rider's negated world X and Z times the map-per-world
 * scale. Riders that appear after Start get no marker.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using Managers;

namespace Ralleria.Race
{
    [System.Serializable]
    public class TrackDetails
    {
        /// <summary>
        /// Loaded from Resources/Race/ as the track image.
        /// </summary>
        public string spriteName;

        /// <summary>
        /// Map position of the world origin, plus a second map point whose X distance from it spans
        /// worldScaleDistance world units.
        /// </summary>
        public Vector2 mapZero;
        public Vector2 mapScaleDistance;
        public float worldScaleDistance;
    }

    public class RaceMarkerId
    {
        public RectTransform rectTransform;
        public RaceId raceId;
    }

	public class RaceMap : MonoBehaviour {

        [Header ("Track Details")]
        public TrackDetails[] trackDetails;

        [Header ("Scale Objects")]
        public RectTransform mapZero;
        public RectTransform mapScaleDistance;
        public float worldScaleDistance;

        [Header ("UI")]
        public RectTransform panelMap;
        public RectTransform panelTrack;

        public GameObject raceMarker;

        private List <RaceId> racers;
        private List <RaceMarkerId> markers;

        private float scale;

        private bool started = true;

        private void Start ()
        {
            racers = FindObjectsOfType<RaceId>().ToList();
            markers = new List<RaceMarkerId>();

            CreateScale();
            CreateMarkers();
        }

        private void CreateScale ()
        {
            // Index 0 serves any track other than Indonesia and Japan, so trackDetails needs at
            // least three entries.
            int i = 0;

            if (Modules.Module.Stages.Data.CurrentTrack == UIGlobals.TrackLocation.Indonesia)
            {
                i = 1;
            }
            else if (Modules.Module.Stages.Data.CurrentTrack == UIGlobals.TrackLocation.Japan)
            {
                i = 2;
            }

            mapZero.localPosition = trackDetails[i].mapZero;
            mapScaleDistance.localPosition = trackDetails[i].mapScaleDistance;
            worldScaleDistance = trackDetails[i].worldScaleDistance;

            panelTrack.GetComponent<Image>().sprite = Resources.Load<Sprite>("Race/" + trackDetails[i].spriteName);
           
            // Example: map points 200 apart in X with worldScaleDistance 1000 give a scale of 0.2
            // map units per world unit.
            scale = Mathf.Abs(mapScaleDistance.localPosition.x - mapZero.localPosition.x) / Mathf.Abs(worldScaleDistance);
        }

        private void CreateMarkers ()
        {
            RaceId player = null;
            GameObject marker;

            for (int i = 0; i < racers.Count; i++)
            {
                if (racers[i].IsPlayer)
                {
                    player = racers[i];
                    marker = null;
                }
                else
                {
                    // The spawn position is only a start; Update sets the marker's map position on
                    // its first frame.
                    marker = (GameObject) Instantiate(raceMarker, racers[i].transform.position, Quaternion.identity);
                }

                if (marker != null)
                {
                    Manager.Debug.Display("Adding droid marker...");
                    RaceMarkerId m = new RaceMarkerId();
                    m.rectTransform = marker.GetComponent<RectTransform>();
                    m.raceId = racers[i];

                    m.rectTransform.SetParent(panelMap);

                    markers.Add(m);
                }
            }

            // Adding the player's marker after all droids makes it the last child of panelMap, so
            // it draws on top.
            if (player != null)
            {
                marker = (GameObject)Instantiate(raceMarker, player.transform.position, Quaternion.identity);
                marker.GetComponent<Image>().sprite = Resources.Load<Sprite>("Race/markerPlayer");

                Manager.Debug.Display("Adding player marker...");

                RaceMarkerId m = new RaceMarkerId();
                m.rectTransform = marker.GetComponent<RectTransform>();
                m.raceId = player;

                m.rectTransform.SetParent(panelMap);

                markers.Add(m);
            }
        }

        private void Update ()
        {
            for (int i = 0; i < markers.Count; i++)
            {
                // Example: a rider at world X 100, Z 50 with scale 0.2 sits at mapZero plus (-20,
                // -10).
                Vector3 worldOffset = new Vector3(-markers[i].raceId.transform.position.x, -markers[i].raceId.transform.position.z, 0f);
                markers[i].rectTransform.localPosition = mapZero.localPosition + worldOffset * scale;
            }
        }
    }
}
