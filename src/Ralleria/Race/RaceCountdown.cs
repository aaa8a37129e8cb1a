/*
 * Runs the start countdown. StartCountdown publishes Counting, then a chain of coroutines each
 * plays a pip, waits delay seconds and either starts the next pip or publishes Done. With _count 2
 * and delay 1, that gives three pips and Done about three seconds after Counting.
 */
using System.Collections;
using UnityEngine;

namespace Ralleria.Race
{
    public class RaceCountdown : MonoBehaviour {

        public delegate void OnCountdownEvent (RaceCountdownActivity activity);
        public static event OnCountdownEvent OnRaceCountdown;

        [SerializeField]
        private AudioClip pip;
        /// <summary>
        /// Supplied by StartCountdown; pips play through the caller's source.
        /// </summary>
        private AudioSource parentSource;
        [SerializeField]
        private int _count = 2;
        [SerializeField]
        private float delay = 1f;
        
        public void StartCountdown (AudioSource source)
        {
            parentSource = source;
            
            PublishEvent(RaceCountdownActivity.Counting);
            StartCoroutine(DelayForNextPip(delay));
        }

        private IEnumerator DelayForNextPip (float t)
        {
            if (pip)
            {
                parentSource.PlayOneShot(pip);
            }

            yield return new WaitForSeconds(t);
            // _count is decremented in place, so a second countdown on the same component plays
            // one pip.
            if (_count > 0)
            {
                _count--;
                StartCoroutine(DelayForNextPip(delay));
            }
            else
            {
                PublishEvent(RaceCountdownActivity.Done);
            }
        }

        private void PublishEvent(RaceCountdownActivity activity) 
        {
            if (OnRaceCountdown != null) 
            {
                OnRaceCountdown(activity);
            }
        }
    }
}
