/*
 * Counts player hits toward tasks, keeping each task's count in PlayerPrefs under Task followed by
 * its ID. A hit counts for every task whose PvP type matches the current PvpType and whose Score
 * the hit reaches. Example: a task with Score 8 counts a 9 but not a 7. GetIsFinish reports
 * whether any task's count has reached its Count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任务：射中的箭按任务表计数，进度存在PlayerPrefs
/// </summary>
public static class TaskMananger
{
    private static List<TaskData> tasks;

    /// <summary>当前在玩的对战类型，One是不在对战中</summary>
    public static GamEnum.PvpType PvpType;

    private static List<TaskData> Tasks
    {
        get { return tasks ?? (tasks = DataModel.Load<TaskData>()); }
    }

    /// <summary>玩家射中score分：计入当前模式下分数够的任务</summary>
    public static void SpecificMissions(int score)
    {
        foreach (TaskData task in Tasks)
        {
            if (task.PvpType == PvpType && score >= task.Score)
            {
                PlayerPrefs.SetInt("Task" + task.ID, PlayerPrefs.GetInt("Task" + task.ID, 0) + 1);
            }
        }
    }

    /// <summary>有完成的任务</summary>
    public static bool GetIsFinish()
    {
        return Tasks.Exists(t => PlayerPrefs.GetInt("Task" + t.ID, 0) >= t.Count);
    }
}
