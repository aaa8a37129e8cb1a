/*
 * Fires the entries of events against the music source's playback time, in array order, and
 * publishes each entry's activity through the static OnAudioEvent. When every entry has fired, the
 * list is rearmed as soon as playback time moves backward.
 */
using UnityEngine;
using System;
using Managers;

public class AudioEvents : MonoBehaviour 
{
	public delegate void AudioEvent(AudioActivity activity);
	public static event AudioEvent OnAudioEvent;
	
	public Trigger[] events;
	
	private AudioSource _audioSource;
	private int _index;
	private float _sourceTime;
	private bool _complete;
	
    private void Start()
    {
        _audioSource = Manager.Audio.MusicSource;
    }
	
	private void Update()
	{
		// Once complete, a time lower than the last sample (for example, a looping track) rearms
		// the list; otherwise nothing more happens.
		if (_complete && _sourceTime > _audioSource.time) {
			ResetEventList();
		} else if (_complete) {
			return;
		}
		
		_sourceTime = _audioSource.time;
		
		// Only the current entry is checked, so at most one entry fires per frame.
		if (_sourceTime.CompareTo(events[_index].time) >= 0) {
			PublishEvent(events[_index].activity);
			events[_index].done = true;
			
			if (_index < events.Length - 1) {
				_index ++;
			} else {
				_complete = true;
			}
		}
	}
	
	private void ResetEventList()
	{
		for (int i = 0; i < events.Length; i ++) {
			events[i].done = false;
		}

		_complete = false;
		_index = 0;
	}
	
	#region PublishEvent
	private void PublishEvent(AudioActivity activity)
	{
		if (OnAudioEvent != null) {
			OnAudioEvent(activity);
		}
	}
	#endregion
}
