// Stand-in for the third-party motorbike package: the bike controller's readable state; no physics of its own.
using System;
using UnityEngine;

namespace Ralleria.Common.MSK
{
	public class BikeControl : MonoBehaviour
	{
		[Serializable]
		public struct BikeSetting { public float maxRPM; }

		public BikeSetting bikeSetting = new BikeSetting { maxRPM = 9000f };
		public float CurrentSpeed, motorRPM, accel, BoostValue, DamageValue, DelayForCrash;
		public int CurrentGear;
		public Transform RiderView;
	}
}
