/// <summary>
/// 对战关卡：解锁分数、入场费、奖励和场景名
/// </summary>
public class PvpStage : DataModel
{
    /// <summary>
    /// Filled from the table's Num column by DataModel.Load.
    /// </summary>
    public int Num { get; set; }
    public int Unlock { get; set; }
    /// <summary>
    /// ItemStsus shows Infee and Reward as plain numbers.
    /// </summary>
    public int Infee { get; set; }
    public int Reward { get; set; }
    public string LevelPrefab { get; set; }
}
