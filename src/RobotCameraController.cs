/*
 * Switches turns between player and robot in classic and race PvP by swapping which camera
 * renders. Awake publishes the static Instance and turns its own camera off. After the player
 * shoots, the robot camera is enabled and the robot fires 2 s later. After the robot shoots, the
 * player camera returns and the round count goes up. Classic then settles and resets both scores;
 * race ends the match on the Balance scene once the status view's arrows run out. Otherwise
 * RaceCanShot reopens shooting.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 竞速与经典对战的轮流：玩家一箭后机器人射，机器人一箭后回到玩家（挂在看机器人的镜头上）
/// </summary>
public class RobotCameraController : MonoBehaviour
{
    public static RobotCameraController Instance { get; private set; }
    /// <summary>
    /// 机器人已射的箭数（轮数）
    /// </summary>
    public int ArrowCount;
    private Camera cam;

    void Awake()
    {
        Instance = this;
        cam = GetComponent<Camera>();
        cam.enabled = false;
    }

    /// <summary>
    /// isRob为false：玩家刚射完，换机器人；为true：机器人刚射完，换玩家
    /// </summary>
    public void MoveBetweenCamera(bool isRob)
    {
        // The two cameras are always set opposite each other, so exactly one of them renders.
        cam.enabled = !isRob;
        ArrowController.Instance.CharactorCamera.enabled = isRob;
        if (!isRob)
        {
            StartCoroutine(RobotShot());
            return;
        }
        ArrowCount++;
        UIStatusView view = MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>();
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpClassic)
        {
            view.ComputeScore();
            PvpMananger.Get().PlayerPvpShotScore = 0;
            PvpMananger.Get().NpcShotScore = 0;
        }
        else if (view.ArrowCount <= 0)
        {
            MonoSingleton<GameManager>.Instance.LoadScene("Balance");
            return;
        }
        ArrowController.Instance.RaceCanShot = true;
    }

    /// <summary>
    /// 镜头转到机器人后它才射（回合提示先显示机器人的回合）
    /// </summary>
    IEnumerator RobotShot()
    {
        // Scaled time, so pausing the game delays the robot's shot too.
        yield return new WaitForSeconds(2f);
        ArrowController.Instance.SetRobotArrow();
    }
}
