/// <summary>One AudioEvents entry: fires activity once the music reaches time.</summary>
[System.Serializable]
public class Trigger
{
	public float time;
	public AudioActivity activity;
	public bool done;
}
