/// <summary>
/// 关卡数据：第N行是第N关，金银铜杯的分数和关卡类型
/// </summary>
public class Stage : DataModel
{
    /// <summary>
    /// Gold, Sliver and Copper come from columns of those exact names.
    /// </summary>
    public int Gold { get; set; }
    public int Sliver { get; set; }
    public int Copper { get; set; }
    /// <summary>
    /// Parsed by name or number through Enum.Parse.
    /// </summary>
    public GamEnum.WaveType WaveType { get; set; }
}
