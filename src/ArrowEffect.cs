/// <summary>
/// 箭的拖尾特效：ID是箭的ArrowID，EffectsID是Resources/Effects下的特效名
/// </summary>
public class ArrowEffect : DataModel
{
    /// <summary>
    /// Both columns are read by DataModel.Load.
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// A name string, not a number.
    /// </summary>
    public string EffectsID { get; set; }
}
