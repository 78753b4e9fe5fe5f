/// <summary>
/// 游戏用到的枚举
/// </summary>
public class GamEnum
{
    /// <summary>箭是谁射的</summary>
    public enum ArrowType
    {
        Player,
        Npc
    }

    /// <summary>游戏模式：普通关、新手教学、限时对战、竞速对战、经典对战</summary>
    public enum GamePattern
    {
        Common,
        First,
        Pvp,
        PvpRace,
        PvpClassic
    }

    /// <summary>普通关的类型：普通或倒计时</summary>
    public enum WaveType
    {
        /// <summary>
        /// Data tables can name this Common or give its number, since DataModel.Load uses
        /// Enum.Parse.
        /// </summary>
        Common,
        Time
    }

    /// <summary>对战类型：One是不在对战中</summary>
    public enum PvpType
    {
        /// <summary>
        /// TaskData rows read this type from the table by name or number.
        /// </summary>
        One,
        TimeLimitPvp,
        ShotPvP,
        ClassicPvp
    }

    /// <summary>对战界面关闭提示的种类</summary>
    public enum PvpHintType
    {
        PanelClose,
        LevelClose
    }

    /// <summary>机器人射击点：高分点或低分点</summary>
    public enum ScoreType
    {
        /// <summary>
        /// GetShotDot uses HighMark to pick HighMarkDots and LowGrade to pick LowGradeDots.
        /// </summary>
        HighMark,
        LowGrade
    }

    /// <summary>箭的飞行方式</summary>
    public enum MoveCurveType
    {
        JustMove,
        Tween
    }

    /// <summary>侧面摄像机的打开方式</summary>
    public enum CamearOpneType
    {
        /// <summary>
        /// The only member, passed to CamearData.SetOpenTime.
        /// </summary>
        DelayToOpen
    }
}
