namespace CurveExtended 
{
	using UnityEngine;

	/// <summary>
	/// Extension helpers that recompute keyframe tangents from each key's tangent mode.
	/// </summary>
	public static class CurveExtension
	{
		/// <summary>
		/// Updates the tangent mode of all keyframes of the given curve.
		/// </summary>
		/// <param name="curve">The curve to update the tangent mode</param>
		public static void UpdateAllLinearTangents(this AnimationCurve curve)
		{
			for (int i = 0; i < curve.keys.Length; i++)
			{
				UpdateTangentsFromMode(curve, i);
			}
		}
	
		/// <summary>
		/// Updates the tangents of the key at the given index, based on the tangent mode.
		/// This only affects TangentMode.Linear and TangentMode.Smooth.
		/// </summary>
		/// <param name="curve">The curve to update</param>
		/// <param name="index">The index of the key to update</param>
		public static void UpdateTangentsFromMode(AnimationCurve curve, int index)
		{
			// An out-of-range index is ignored rather than throwing.
			if (index < 0 || index >= curve.length)
			{
				return;
			}
		
			Keyframe key = curve[index];
			
			// The first key has no left neighbour, so its in-tangent is left alone. The last key
			// likewise keeps its out-tangent.
			if ((KeyframeUtil.GetKeyTangentMode(key, 0) == TangentMode.Linear) && index >= 1)
			{
				key.inTangent = CalculateLinearTangent(curve, index, index - 1);
				// Keyframe is a struct, so the changed copy must be written back with MoveKey.
				curve.MoveKey(index, key);
			}
			
			if ((KeyframeUtil.GetKeyTangentMode(key, 1) == TangentMode.Linear) && index + 1 < curve.length)
			{
				key.outTangent = CalculateLinearTangent(curve, index, index + 1);
				curve.MoveKey(index, key);
			}
			
			// Smooth mode on either side makes Unity smooth the whole key with weight 0, which
			// replaces both linear tangents set above.
			if (KeyframeUtil.GetKeyTangentMode(key, 0) == TangentMode.Smooth || KeyframeUtil.GetKeyTangentMode(key, 1) == TangentMode.Smooth)
			{
				curve.SmoothTangents(index, 0);
			}
		}
	
		/// <summary>
		/// Calculates a linear tangent for the key at the given index, towards the given index.
		/// </summary>
		/// <param name="curve">The curve to update</param>
		/// <param name="index">The index of the key to update</param>
		/// <param name="toIndex">The index to calculate the tangent towards</param>
		/// <returns>The value that the tangent should be</returns>
		static float CalculateLinearTangent(AnimationCurve curve, int index, int toIndex)
		{
			// Slope between the two keys. For example, values 2 and 0 at times 1 and 0 give a
			// slope of 2. Two keys at the same time would divide by zero.
			return (curve[index].value - curve[toIndex].value) / (curve[index].time - curve[toIndex].time);
		}
	}
}
