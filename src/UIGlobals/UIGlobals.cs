/*
 * Shared UI constants: rider counts, a description attribute built on EnumAttr, and each track's
 * length and corner count.
 */
using UnityEngine;
using Extensions;
using Modules;
using Utilities;

namespace UIGlobals
{
	public class Riders 
	{
		// Fast, Good, Advanced
		public static int Fast = 2;
		public static int Good = 2;
		public static int Advanced = 2;
	}

    public class DisplayAttr : EnumAttr
    {
        public DisplayAttr(string description)
        {
            Description = description;
        }
        
        public string Description { get; set; }
	}
	
	public class Definition
	{
		public float length;
		public int corners;

		public Definition(float l, int c)
		{
			length = l;
			corners = c;
		}		
	}

	public class TracksInfo
    {
		/// <summary>
		/// Shared static instances, so changing a field here changes it for every reader.
		/// </summary>
		public static Definition Malaysia = new Definition(3.065f, 9);
		public static Definition Indonesia = new Definition(3.023f, 13);
		public static Definition Japan = new Definition(3.057f, 14);
    }
}
