namespace Extensions
{
	/// <summary>Base of attributes placed on enum members (see UIGlobals.DisplayAttr).</summary>
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class EnumAttr : System.Attribute
	{
	}
}
