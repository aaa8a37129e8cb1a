// The host's part: the engine's animation events. When the Animator on this object starts one of
// the listed states, the clip's end event (a method name) is sent after the clip's length.
using System.Collections.Generic;
using UnityEngine;

namespace Play
{
	public class ClipEvents : MonoBehaviour
	{
		class Clip { public string state; public float length; public string method; public bool playing; public float ends; }

		readonly List<Clip> clips = new List<Clip>();

		public ClipEvents Add(string state, float length, string method)
		{
			clips.Add(new Clip { state = state, length = length, method = method });
			return this;
		}

		void Update()
		{
			AnimatorStateInfo info = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
			foreach (Clip c in clips)
			{
				bool now = info.IsName(c.state);
				if (now && !c.playing) c.ends = Time.time + c.length;
				c.playing = now;
				if (now && c.ends > 0f && Time.time >= c.ends)
				{
					c.ends = 0f;
					SendMessage(c.method);
				}
			}
		}
	}
}
