/// <summary>
/// 箭：ArrowName是箭物体和预制体的名字
/// </summary>
public class ArrowData : DataModel
{
    /// <summary>
    /// Filled from the ArrowID column by DataModel.Load.
    /// </summary>
    public int ArrowID { get; set; }
    /// <summary>
    /// Filled from the ArrowName column of the same table.
    /// </summary>
    public string ArrowName { get; set; }
}
