/// <summary>
/// 关卡奖励：金银铜杯各得的金币和天赋点
/// </summary>
public class StageReward : DataModel
{
    /// <summary>
    /// Columns must use these exact names, including Sliver.
    /// </summary>
    public int Gold { get; set; }
    public int Sliver { get; set; }
    public int Copper { get; set; }
    public int Skill { get; set; }
}
