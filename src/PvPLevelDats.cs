/// <summary>
/// 对战关卡数据（只作字段类型）
/// </summary>
public class PvPLevelDats : DataModel
{
}
