/// <summary>
/// Holds one record of a level number and five text values, each kept in a private field behind a
/// property. Every getter returns its field, and every setter overwrites it with no checks,
/// conversion or other side effects.
/// </summary>
public class WindPowerData : DataModel
{
    #region PRIVATE MEMBERS
    private int levelID;
    private string arrow1;
    private string arrow2;
    private string arrow3;
    private string arrow4;
    private string arrow5; 
    #endregion
    /// <summary>
    /// Sets nothing, so a new instance has LevelID 0 and all five arrow values null until they are
    /// assigned.
    /// </summary>
    public WindPowerData()
    {
    }


    #region PUBLIC
    /// <summary>
    /// Accepts any int, including zero or negative values.
    /// </summary>
    public int LevelID
    {
        get
        {
            return levelID;
        }

        set
        {
            levelID = value;
        }
    }

    /// <summary>
    /// Any string, including null or empty, is stored as given.
    /// </summary>
    public string Arrow1
    {
        get
        {
            return arrow1;
        }

        set
        {
            arrow1 = value;
        }
    }

    public string Arrow2
    {
        get
        {
            return arrow2;
        }

        set
        {
            arrow2 = value;
        }
    }

    public string Arrow3
    {
        get
        {
            return arrow3;
        }

        set
        {
            arrow3 = value;
        }
    }

    public string Arrow4
    {
        get
        {
            return arrow4;
        }

        set
        {
            arrow4 = value;
        }
    }

    public string Arrow5
    {
        get
        {
            return arrow5;
        }

        set
        {
            arrow5 = value;
        }
    } 
    #endregion
}
