/*
 * Reads a bike's BikeControl and WaypointProgressTracker and turns them into dashboard values:
 * progress distance, rounded speed in km/h or mph per the unit preference, RPM as a fraction of
 * maximum, gear text, and boost and damage values.
 */
using UnityEngine;

using Managers;
using Ralleria.Common;
using Ralleria.Common.MSK;

namespace Ralleria.Race
{
    [RequireComponent (typeof (BikeControl))]
    public class RaceTelemetry : MonoBehaviour {

        private BikeControl bikeController;
        private WaypointProgressTracker wpt;

        private void Start ()
        {
            bikeController = gameObject.GetComponent <BikeControl>();
            wpt = gameObject.GetComponent<WaypointProgressTracker>();
        }

        public float Position
        {
            get { return wpt.progressDistance; }
        }

        public float Speed ()
        {
            float speed = bikeController.CurrentSpeed;

            if (Manager.Preference.Data.Units == UIGlobals.UnitSetting.Metric)
            {
                // Example: 10 m/s gives 36 km/h; negative speeds read as 0 and the result is
                // capped at 9999.
                return Mathf.Min(9999f, Mathf.Round(Convert_Ms_Kmh(speed)));

            }
            else
            {
                return Mathf.Min(9999f, Mathf.Round(Convert_Ms_Mph(speed)));
            }
        }

        public float Rpm () {

            // 1 means the motor is at the setting's maxRPM; nothing caps the ratio, so values
            // above 1 pass through.
            return bikeController.motorRPM / bikeController.bikeSetting.maxRPM;
        }

        public string Gear ()
        {
            // Gear 0 is shown as N.
            return (bikeController.CurrentGear == 0) ? "N" : bikeController.CurrentGear.ToString();
        }
        
        public float Boost ()
        {
            return bikeController.BoostValue;
        }

        public float Damage ()
        {
            return bikeController.DamageValue;
        }

        private float Convert_Mph_To_Ms(float value)
        {
            return ClampZero(value * 0.44704f);
        }

        private float Convert_Ms_Mph(float value)
        {
            // 10 m/s gives 22.37 here, which Speed rounds to 22 mph.
            return ClampZero(value * 2.237f);
        }

        private float Convert_Kmh_To_Ms(float value)
        {
            return ClampZero(value * 0.277778f);
        }

        private float Convert_Ms_Kmh(float value)
        {
            return ClampZero(value * 3.6f);
        }

        /// <summary>
        /// Every conversion passes through this, so readouts never go negative.
        /// </summary>
        private float ClampZero(float value)
        {
            if (value < 0)
            {
                return 0;
            }

            return value;
        }
    }
}
