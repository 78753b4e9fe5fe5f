/// <summary>
/// 声音的名字，即Resources/Audio下的文件名；ScoreN是得N分的声音
/// </summary>
public enum AudioType
{
    /// <summary>
    /// Member names are also file names, so renaming a member means renaming its clip.
    /// </summary>
    new主界面音乐,
    Bgm1,
    环境夜晚,
    timecount,
    end,
    Click,
    Ready,
    Shot,
    Shot2,
    Goal,
    Miss,
    PiPei,
    新关卡点,
    /// <summary>
    /// Score1 to Score10 must stay consecutive and in order for PlaySoundByNum.
    /// </summary>
    Score1,
    Score2,
    Score3,
    Score4,
    Score5,
    Score6,
    Score7,
    Score8,
    Score9,
    Score10
}
