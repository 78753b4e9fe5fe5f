/// <summary>
/// 排行榜上的对手
/// </summary>
public class RankPerson : DataModel
{
    /// <summary>
    /// Each property comes from the column of the same name.
    /// </summary>
    public int Num { get; set; }
    public int Score { get; set; }
    public string Name { get; set; }
    public string NpcIcon { get; set; }
}
