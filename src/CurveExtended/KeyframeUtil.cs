namespace CurveExtended
{
	using UnityEngine;

	public enum TangentMode { Editable = 0, Smooth = 1, Linear = 2 }

	/// <summary>
	/// Reads a key's tangent mode per side from Keyframe.tangentMode: left side in bits 1-2,
	/// right side in bits 3-4.
	/// </summary>
	public static class KeyframeUtil
	{
		/// <param name="leftRight">0 for the left (in) side, 1 for the right (out) side</param>
		public static TangentMode GetKeyTangentMode(Keyframe keyframe, int leftRight)
		{
			int shift = (leftRight == 0) ? 1 : 3;
			return (TangentMode)((keyframe.tangentMode >> shift) & 3);
		}
	}
}
