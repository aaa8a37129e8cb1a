/*
 * Fills one leaderboard row; the write-only string properties push their values straight into
 * their Text components, while Flag and Background hand out the Image references themselves so
 * callers can change sprite or colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILeaderboardItem : MonoBehaviour
{
    [SerializeField]
    private Text textRank;
    [SerializeField]
    private Text textName;
    [SerializeField]
    private Text textBike;
    [SerializeField]
    private Image imageFlag;
    [SerializeField]
    private Text textCountry;
    [SerializeField]
    private Text textTime;
    [SerializeField]
    private Image imageBackground;

    public string Rank
    {
        set { textRank.text = value; }
    }

    public string Name
    {
        set { textName.text = value; }
    }

    public string Bike
    {
        set { textBike.text = value; }
    }

    /// <summary>
    /// Assigning Flag or Background swaps which Image component this row refers to; it does not
    /// change the sprite or colour of the Image that was referenced before.
    /// </summary>
    public Image Flag
    {
        get { return imageFlag; }
        set { imageFlag = value; }
    }

    public string Country
    {
        set { textCountry.text = value; }
    }

    public string Time
    {
        set { textTime.text = value; }
    }

    public Image Background
    {
        get { return imageBackground; }
        set { imageBackground = value; }
    }

    private void Start() { }
}
