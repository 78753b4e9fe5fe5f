/// <summary>
/// 任务：在PvpType模式下射中Count支不低于Score分的箭
/// </summary>
public class TaskData : DataModel
{
    /// <summary>
    /// ID and the rest are filled by DataModel.Load from same-named columns.
    /// </summary>
    public int ID { get; set; }
    public GamEnum.PvpType PvpType { get; set; }
    public int Score { get; set; }
    public int Count { get; set; }
}
