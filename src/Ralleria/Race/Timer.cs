/*
 * Counts race time by adding the scaled Time.deltaTime each frame while running, so a time scale
 * of zero halts it; InitTimer zeroes and stops it, and StartTimer and StopTimer switch counting on
 * and off.
 */
using UnityEngine;

namespace Ralleria.Race
{
	/// <summary>Race clock: counts scaled game time while started.</summary>
	public class Timer : MonoBehaviour
	{
		private float currentTime;
		private bool running;

		public void InitTimer()
		{
			currentTime = 0f;
			running = false;
		}

		public void StartTimer() { running = true; }

		public void StopTimer() { running = false; }

		public float CurrentTime() { return currentTime; }

		private void Update()
		{
			if (running) currentTime += Time.deltaTime;
		}
	}
}
