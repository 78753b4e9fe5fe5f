/// <summary>
/// 关卡的场景管理
/// </summary>
public class WaveMananger
{
    /// <summary>
    /// One shared instance.
    /// </summary>
    private static readonly WaveMananger instance = new WaveMananger();

    public static WaveMananger GetWaveMananger()
    {
        return instance;
    }

    /// <summary>
    /// 离开关卡：停止关卡的动画
    /// </summary>
    public void CloseScene()
    {
        // Kills every listed tween and empties the list, so the next level starts with none.
        TweenMananger.KillTween();
    }
}
