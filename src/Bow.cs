/// <summary>
/// 弓：BowName是弓物体的名字
/// </summary>
public class Bow : DataModel
{
    public int WeaponID { get; set; }
    public string BowName { get; set; }
}
