/*
 * Runs the PvP panel, where the player picks one of three PvP modes, pages through the stage cards
 * and starts a match. OnEnable slides the panel in, resets GameManager.GamePattern to Common and
 * calls SetPvpTypeData, which unlocks the mode, rewires each stage card under Con and scrolls to
 * the current stage. A stage card's click opens the VS panel either at once (fee paid) or after a
 * reward ad (reduced fee). VSShow then chains tweens: an opponent-icon spin, a reveal, a pause and
 * a gold count-down, and finally loads the match scene. Arrow clicks and horizontal drags page the
 * card list one cell at a time through Move(float), which is locked by isMove.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SUIFW;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PvpSenMessage : MonoBehaviour,IBeginDragHandler,IEndDragHandler,IDragHandler
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently; nothing in this class reads it.
    /// </summary>
    private static PvpSenMessage _instance;

    private List<PvPLevelDats> data;
    public ScrollRect ScrollRect;
    public GameObject PvpPrefab;
    public GameObject VSPanel;
    public Transform Con;
    public RectTransform rect;
    public RectTransform Thisrect;
    public RectTransform MoverectTransform;
    public GridLayoutGroup GridLayoutGroup;
    
    
    
    /// <summary>
    /// Scratch reference reused for each card inside the SetPvpTypeData loop.
    /// </summary>
    private ItemStsus ItemStsus;
    //记录按下的起始坐标
    private Vector2 StartPos;

    
    public Text PlayerName;
    public Text NpcName;
    private GamEnum.PvpType m_PvpType;
    private List<PvpStage> pvpStages;
    public Image playerIcon;
    private Tween PvpCloseImage;
    private Tween PvpCloseText;
    public Button btn_Close;
    private bool ismove;

    private Tween m_Tween;

    
    public Transform PvpHintCon;
    public Button WavePanelCloseButton;
    public GameObject TimeLimitPvp;
    public GameObject ClassicPvp;
    public GameObject ShotPvP;
    public Image TimepVp;
    public Image ClassicpVp;
    public Image pvpPanelClose;
    public ClickMove[] clickMoves;
    public GameObject LevelselectPanel;
    public GameObject pvpTypePanel;
    public GameObject VSShowClose;
    private Tween vstween;
    public Text playerScore;
    public Text NpcScore;
    public Text PlyerAwared;
    public Text NpcAwared;
    public Text MaxAwared;
    public Text PalyeRMaxScore;
    public Text ClosePanelText;
    public GameObject G;
    public GameObject L;
    private bool AudioLoopPlay;
    private ClickMove ClickMove;
    /// <summary>
    /// Holds the delegate last built by ResetPvPPanel.
    /// </summary>
    private MessageCentre.MessUpdate messUpdate;
    
    void Awake()
    {
        _instance = this;
    }
    void OnEnable()
    {
        // GamePattern is forced to Common just below so that SetPvpTypeData's "same pattern" early
        // return cannot skip rebuilding the cards when the panel reopens.
        m_PvpType = GamEnum.PvpType.One;
        PanelMove(true);
        NotReachableReset();
        pvpStages = MonoSingleton<GameManager>.Instance.ReadPvpStageList;
        MonoSingleton<GameManager>.Instance.GamePattern = GamEnum.GamePattern.Common;
        ResetPvPanel();
        CloseHint(GamEnum.PvpHintType.PanelClose);
    }
    // Use this for initialization
    void Start()
    {
        // Canvas groups of the back (G) and forward (L) arrows, faded by their click handlers.
        GCanvas = G.GetComponent<CanvasGroup>();
        LCanvas = L.GetComponent<CanvasGroup>();
        PvpMananger.Get().DataInitialize();
        Thisrect = transform.GetComponent<RectTransform>();
        ButtonAddEvent();
    }

    /// <summary>
    /// Compares the absolute x of the moved rect with the absolute x of StartPos. Once it has grown
    /// by more than 300 units, the rect jumps one cell width left and StartPos is moved to the new
    /// spot. The Vector2 argument is not read.
    /// </summary>
    public void Move(Vector2 vector2)
    {
        //拖动的距离大于item宽度，则切换item
        if (Mathf.Abs(MoverectTransform.localPosition.x) - Mathf.Abs(StartPos.x) > 0)
        {
            if (Mathf.Abs(MoverectTransform.localPosition.x) - Mathf.Abs(StartPos.x) > 300)
            {
                //上一个page
                MoverectTransform.localPosition = new Vector3(MoverectTransform.localPosition.x - GridLayoutGroup.cellSize.x, MoverectTransform.localPosition.y,0);
                StartPos = MoverectTransform.localPosition;
            }
        }
        else
        {
            if (Mathf.Abs(MoverectTransform.localPosition.x) - Mathf.Abs(StartPos.x) < 0)
            {
                if (Mathf.Abs(MoverectTransform.localPosition.x) - Mathf.Abs(StartPos.x) > 300)
                {
                    MoverectTransform.localPosition = new Vector3(MoverectTransform.localPosition.x + GridLayoutGroup.cellSize.x, MoverectTransform.localPosition.y, 0);
                }
            }
        }
    }

    /// <summary>
    /// Only PanelClose gets past the first check. The hint is then placed at (-32, -819), its text
    /// scales between 0.5 and 1.3 for 6 one-second yoyo loops, and the hand image swings to x 229
    /// in step with it. When the swing ends, ClosePanelDataSet hides the hint and records it as
    /// shown.
    /// </summary>
    public void CloseHint(GamEnum.PvpHintType pvpHintType)
    {
        if (pvpHintType == GamEnum.PvpHintType.LevelClose)
        {
            return;
        }
        // Runs while at least one of the two saved hint flags is false. For example, PvpCloseHint
        // true with PvpLevelHint false still shows the hint.
        if (!(SaveData.Instance.PvpCloseHint && SaveData.Instance.PvpLevelHint))
        {
            var hintPos = PvpHintCon.transform.GetComponent<RectTransform>().localPosition;
            if (pvpHintType == GamEnum.PvpHintType.LevelClose)
            {
                
                hintPos.y = 300;
                PvpHintCon.transform.GetComponent<RectTransform>().localPosition = hintPos;
                ClosePanelText.text = GameDefines.PvpCloseLevelPanelHint;

            }
            else if (pvpHintType == GamEnum.PvpHintType.PanelClose)
            {
                hintPos.y = -819;
                hintPos.x = -32;
                PvpHintCon.transform.GetComponent<RectTransform>().localPosition = hintPos;
                ClosePanelText.text = GameDefines.PvpClosePanelHint;
            }
            PvpCloseHint.gameObject.SetActive(true);
            ClosePanelText.gameObject.SetActive(true);
            ClosePanelText.transform.localScale=new Vector3(0.5f,0.5f,0.5f);
            var angles = PvpCloseHint.transform.localEulerAngles;
             angles.z = 50;
            // Stored so that ClosePanelDataSet can kill it if the hint is dismissed early.
            PvpCloseText = ClosePanelText.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 1f).SetEase(Ease.InOutQuad).SetLoops(6, LoopType.Yoyo);
            if (pvpHintType== GamEnum.PvpHintType.PanelClose)
            {
                PvpCloseImage = PvpCloseHint.transform
                    .DOLocalMoveX(229, 1f).SetEase(Ease.Linear).SetLoops(6, LoopType.Yoyo).OnComplete(() =>
                    {
                        ClosePanelDataSet(pvpHintType);
                    });
            }
            
            if (pvpHintType == GamEnum.PvpHintType.LevelClose)
            {
                PvpCloseImage = PvpCloseHint.transform.DORotate(angles, 1, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(6, LoopType.Yoyo).OnComplete(() =>
                {
                    ClosePanelDataSet(pvpHintType);
                });
            }
     
        }
    }

    /// <summary>
    /// Hides the hint and sets the saved flag for the given type. Any type other than PanelClose
    /// sets PvpLevelHint. It also kills both hint tweens. It is called from the tween's completion,
    /// from the first stage click (LevelClose) and from OnDisable (PanelClose).
    /// </summary>
    public void ClosePanelDataSet(GamEnum.PvpHintType pvpHintType)
    {
        if (!(SaveData.Instance.PvpCloseHint && SaveData.Instance.PvpLevelHint))
        {
            ClosePanelText.gameObject.SetActive(false);
            PvpCloseHint.gameObject.SetActive(false);
            if (pvpHintType == GamEnum.PvpHintType.PanelClose)
            {
                SaveData.Instance.PvpCloseHint = true;
            }
            else
            {
                SaveData.Instance.PvpLevelHint = true;
            }

            PvpCloseImage.Kill();
            PvpCloseText.Kill();
        }
     }
    public Image PvpCloseHint;
    /// <summary>
    /// Assigns the handlers with "=", so running this again replaces them rather than stacking
    /// them. It ends by calling DataShow to refresh the lock images and the score text.
    /// </summary>
    void ButtonAddEvent()
    {
       EventTriggerListener.Get(TimeLimitPvp).onClick =(a)=>
        {
            MonoSingleton<AudioManager>.Instance.AudioPlay(AudioType.Click);
            SetPvpTypeData(GamEnum.PvpType.TimeLimitPvp);
        };
        EventTriggerListener.Get(ClassicPvp).onClick = (a) =>
        {
            MonoSingleton<AudioManager>.Instance.AudioPlay(AudioType.Click);
            SetPvpTypeData(GamEnum.PvpType.ClassicPvp);
        };
        EventTriggerListener.Get(ShotPvP).onClick = (a) =>
        {
            MonoSingleton<AudioManager>.Instance.AudioPlay(AudioType.Click);
            SetPvpTypeData(GamEnum.PvpType.ShotPvP);
        };
        // G passes a positive amount, so Move slides the cards back toward x 0. L below passes a
        // negative amount and slides them forward. Each arrow dips to half opacity for 0.2 s and
        // then fades back.
        EventTriggerListener.Get(G).onClick = (a) =>
        {
            MonoSingleton<AudioManager>.Instance.AudioPlay(AudioType.Click);
            Move(5);
            GCanvas.DOFade(0.5f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                GCanvas.DOFade(1, 0.2f).SetEase(Ease.Linear).SetAutoKill();
            });
        };
        EventTriggerListener.Get(L).onClick = (a) =>
        {
            MonoSingleton<AudioManager>.Instance.AudioPlay(AudioType.Click);
            Move(-5);
            LCanvas.DOFade(0.5f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                LCanvas.DOFade(1, 0.2f).SetEase(Ease.Linear).SetAutoKill();
            });
        };
        // Closing the VS panel cancels the spin or count-down tween and stops the coroutine that
        // refreshes the gold texts, so no scene load follows.
        EventTriggerListener.Get(VSShowClose).onClick = (a) =>
        {
            MonoSingleton<AudioManager>.Instance.AudioPlay(AudioType.Click);
            TaskMananger.PvpType = GamEnum.PvpType.One;
            VSPanel.SetActive(false);
            vstween?.Kill();
            MonoSingleton<AudioManager>.Instance.StopMusicPlay();
            StopCoroutine("GoldReset");
        };
        // Dragging the close image slides the whole panel out, the same as the close button.
        EventTriggerListener.Get(PvpClose.gameObject).onDrag= (a) =>
        {
            PanelMove(false);
        };
        
        btn_Close.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.Click);
            PanelMove(false);
        });
        DataShow();
    }

    /// <summary>
    /// When PvpMananger has flagged a reset, the previously chosen mode is reopened and the flag is
    /// cleared; otherwise the time-limit mode opens by default.
    /// </summary>
    public void ResetPvPanel()
    {
        if (PvpMananger.Get().PvpReset)
        {
            DataShow();
            SetPvpTypeData(PvpMananger.Get().PvpType);
            PvpMananger.Get().PvpReset = false;
        }
        else
        {
            SetPvpTypeData(GamEnum.PvpType.TimeLimitPvp);
        }
    }

    /// <summary>
    /// Each image is shown while its mode is still locked by score. ClassicpVp follows the classic
    /// rule and TimepVp follows the ShotPvP rule.
    /// </summary>
    void DataShow()
    {
        ClassicpVp.gameObject.SetActive(!GetPvPStatus(GamEnum.PvpType.ClassicPvp));
      
        TimepVp.gameObject.SetActive(!GetPvPStatus(GamEnum.PvpType.ShotPvP));
        PalyeRMaxScore.text = MonoSingleton<GameManager>.Instance.PlayerScore+"";
    
    }
    
    /// <summary>
    /// Builds a MessageCentre callback that reopens the given mode and reports true. The callback
    /// is also kept in messUpdate.
    /// </summary>
    public MessageCentre.MessUpdate ResetPvPPanel(GamEnum.PvpType shotPvP)
    {
        messUpdate= () =>
        {
            SetPvpTypeData(shotPvP);
            return true;
        };
        return messUpdate;
    }

    public Image PvpClose;
    /// <summary>
    /// Unlock rule by player score. TimeLimitPvp is always open, ClassicPvp needs more than 20 and
    /// ShotPvP more than 10; any other type is locked. For example, a score of 15 opens ShotPvP but
    /// not ClassicPvp.
    /// </summary>
    bool GetPvPStatus(GamEnum.PvpType pvpType)
    {
        switch (pvpType)
        {
            case GamEnum.PvpType.TimeLimitPvp:
                return true;
            case GamEnum.PvpType.ClassicPvp:
                return MonoSingleton<GameManager>.Instance.PlayerScore > 20;
            case GamEnum.PvpType.ShotPvP:
                return MonoSingleton<GameManager>.Instance.PlayerScore > 10;
               
        }
        
        return false;
    }

    /// <summary>
    /// Every image in the images list is shown while there is no network and hidden otherwise.
    /// </summary>
    void NotReachableReset()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            foreach (var image in images)
            {
                image.gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (var image in images)
            {
                image.gameObject.SetActive(false);
            }
        }


    }
    public List<Image> images;
    /// <summary>
    /// While offline, the function only shows the offline images and a hint. Otherwise it maps the
    /// mode to a game pattern (ShotPvP→PvpRace, ClassicPvp→PvpClassic, TimeLimitPvp→Pvp, anything
    /// else→Common). A locked mode shows its unlock hint and leaves the pattern and the highlighted
    /// toggle as they were. An unlocked mode rebuilds every card and scrolls the list.
    /// </summary>
    void SetPvpTypeData(GamEnum.PvpType pvPType)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            NotReachableReset();
            UIHintMananger._instance.SetShowData("UNCONNECTED");
            return;
        }
        var mpvpType = GamEnum.GamePattern.Common;
        var IscommonPVP = GetPvPStatus(pvPType);
        if (pvPType == GamEnum.PvpType.ShotPvP)
        {
              mpvpType = GamEnum.GamePattern.PvpRace;
             
              if (!IscommonPVP)
              {
                  UIHintMananger._instance.SetShowData("10 SCORES TO UNLOCK");
                  
              }
        }
        else if (pvPType == GamEnum.PvpType.ClassicPvp)
        {
            mpvpType = GamEnum.GamePattern.PvpClassic;
            if (!IscommonPVP)
            {
                UIHintMananger._instance.SetShowData("20 SCORES TO UNLOCK");

            }

        }
        else if (pvPType == GamEnum.PvpType.TimeLimitPvp)
        {
            IscommonPVP = true;
            TaskMananger.PvpType = GamEnum.PvpType.TimeLimitPvp;
            mpvpType = GamEnum.GamePattern.Pvp;
        }

       // Choosing the mode that is already active does nothing. The cards are rebuilt only when
       // the pattern actually changes.
       if (MonoSingleton<GameManager>.Instance.GamePattern == mpvpType)
        {
            return;
        }

       // A locked mode keeps the current pattern, so ToggleReset keeps the previous toggle
       // highlighted.
       MonoSingleton<GameManager>.Instance.GamePattern = IscommonPVP? mpvpType:MonoSingleton<GameManager>.Instance.GamePattern;
        ToggleReset(pvPType);
        
        //查看获取pvp的状态
     
        if (!IscommonPVP)
        {
            // A locked mode stops here, before it touches the cards or the stored mode.
            return;
        }
        // The chosen mode is stored in TaskMananger, PvpMananger and m_PvpType. ReSetShow reads
        // m_PvpType later.
        TaskMananger.PvpType = pvPType;
        LevelselectPanel.SetActive(true);
        PvpMananger.Get().PvpType = pvPType;
        m_PvpType = pvPType;
        int childCount = Con.childCount;

        // ItemDic is refilled below with Add, which throws on a duplicate key. Clearing it first
        // lets the rebuild run again, and ItemDic.Count stays equal to the number of cards used by
        // the paging limits.
        ItemDic.Clear();

        for (int i = 0; i < childCount; i++)
            
        {
            var item = Con.GetChild(i);
           
            ItemStsus=item.GetComponent<ItemStsus>();
            // Card i is paired with pvpStages[i]. The stage list therefore needs at least as many
            // entries as Con has children.
            var pvpStage = pvpStages[i];
            ItemStsus.ResetTextShow(pvpStage, pvPType);
            // A stage still locked is unlocked once PvpNowScore has reached its Unlock threshold.
            if (!PvpMananger.Get().GetWaveIsUnlock(pvpStage.Num))
            {
                if (MonoSingleton<GameManager>.Instance.PvpNowScore >= pvpStage.Unlock)
                {
                    PvpMananger.Get().SetUnlockLevel(pvpStage.Num, true);
                }
            }

            //如果已解锁则可以点击进入战斗 没有解锁则提示要多少分数解锁
            EventTriggerListener.Get(item.transform.Find("OpenGame").gameObject).onClick = (a) =>
            {
                // The first stage click dismisses the level hint. The paid entry then needs the
                // stage unlocked and gold at least equal to Infee, and calls VSShow with 1, which
                // charges the full fee.
                MonoSingleton<AudioManager>.Instance.AudioPlay(AudioType.Click);
                if (!SaveData.Instance.PvpLevelHint)
                {
                    ClosePanelDataSet(GamEnum.PvpHintType.LevelClose);
                }
                ParameterReset();
                if (PvpMananger.Get().GetWaveIsUnlock(pvpStage.Num))
                {
                    
                    if (MonoSingleton<GameManager>.Instance.SetGetPlayerGold >= pvpStage.Infee)
                    {
                        VSShow(pvpStage,1);
                    
                    
                    }
                    else
                    {
                        UIHintMananger._instance.SetShowData("MONEY ARE NOT ENOUGH");
                    }
                }
                else
                {
                    // A locked stage shows the value returned by the two-argument GetWaveIsUnlock,
                    // followed by " SCORES UNLOCK ".
                    UIHintMananger._instance.SetShowData(PvpMananger.Get().GetWaveIsUnlock(pvpStage.Num,true) +" SCORES UNLOCK ");
                   
                }
            };
            EventTriggerListener.Get(item.transform.Find("Abs").gameObject).onClick = (a) =>
            {
                MonoSingleton<AudioManager>.Instance.AudioPlay(AudioType.Click);
                ParameterReset();
                if (PvpMananger.Get().GetWaveIsUnlock(pvpStage.Num))
                {
                    // This path stops every coroutine on this component, including a running
                    // GoldReset, before it waits for the reward ad.
                    StopAllCoroutines();
                    StartCoroutine(waitToOpenPvp(pvpStage));

                }
                else
                {
                    UIHintMananger._instance.SetShowData("PLEASE UNLOCK");
                }
            };
            // The key is the child index as a string.
            ItemDic.Add(i + string.Empty, ItemStsus);
        }
        
        

        // The scroll runs on every rebuild, so the list lands on the stored stage or on the value
        // from GetWaveData.
        PvPClickMove(pvPType);
       
    }
    
    /// <summary>
    /// v is 1 for the paid entry and 0 for the ad entry; it only changes the fee charged at the
    /// end. Each side first shows half the reward, for example 500 for a Reward of 1000. The chosen
    /// stage and the opponent from GetPvPNpc are stored in PvpMananger.
    /// </summary>
    void VSShow(PvpStage pvpStage,int v)
    {
        
        VSPanel.SetActive(true);
     
        playerScore.text = SaveData.Instance.PvpMaxScore + string.Empty;
        MaxAwared.text = string.Empty;
        NpcScore.text = string.Empty;
        NpcAwared.text= PlyerAwared.text = pvpStage.Reward/2 + string.Empty;
        VSPanel.transform.SetAsLastSibling();
        PlayerName.text = SaveData.Instance.PlayerName;
            NpcName.text =string.Empty;
        

            var playericonstring = SaveData.Instance.PlayerIcon;
            Debug.LogError(playericonstring);
                playerIcon.sprite =Resources.Load<Sprite>("UiIcon/"+playericonstring);
   
    
        
        
       PvpMananger.Get().PvpStage = pvpStage;
        
        
       // rect is a vertical column of icon rows. It is reset to y 0 and then tweened down to the
       // row at the picked index.
       int rectchild = rect.childCount;
       float itemheight = rect.GetChild(0).transform.GetComponent<RectTransform>().sizeDelta.y;
        
        
       // Random.Range with ints excludes the maximum, so one of the last two rows is picked. With
       // 10 rows, index is 8 or 9.
       int index = Random.Range(rectchild-2, rectchild);
        // The duration grows with the index. After ParameterReset sets time to 0.1, index 9 spins
        // for 0.9 s.
        float time = index * this.time;
        var startPos = rect.transform.localPosition;
        startPos.y = 0;
        rect.transform.localPosition = startPos;
 
        // GoldCount starts at the entry fee and counts down to 0 during the later phase.
        GoldCount = pvpStage.Infee;
        DebugHelp.DebugLogError(MonoSingleton<GameManager>.Instance.PlayerScore+"     玩家数据", this);
        RankPerson person = PvpMananger.Get().GetPvPNpc(MonoSingleton<GameManager>.Instance.PlayerScore);
        PvpMananger.Get().NpcData = person;
        DebugHelp.DebugLogError(person.Num + "  / " + person.Score+"     排名 +分数", this);
        // If the row has no PIcon child or Image, the exception is caught and the spin still runs
        // with that row's current sprite.
        try
        {
            rect.GetChild(index).transform.Find("PIcon").GetComponent<Image>().sprite =
                Resources.Load<Sprite>("UiIcon/" + person.NpcIcon);
            
        }
        catch (Exception)
        {
            DebugHelp.DebugLogError("没有次头像", this);
            
        }
       
        
        MonoSingleton<AudioManager>.Instance.AudioPlay(AudioType.PiPei,true,0.3f);
        DebugHelp.DebugLogError(index*itemheight+"        indexWWW", this);
        // Each phase stores its tween in vstween, so the VS close button always kills the phase
        // that is running.
        vstween = rect.transform.DOLocalMoveY(index* itemheight, time).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                // The end position is snapped to exactly index * itemheight before the opponent's
                // name and score are revealed.
                var endPos = rect.transform.localPosition;
                endPos.y = index * itemheight;
                rect.transform.localPosition = endPos;
                MonoSingleton<AudioManager>.Instance.StopMusicPlay();
                NpcName.text = person.Name;
                NpcScore.text = person.Score+string.Empty;
                // Counting delayTime down to 0 over delayTime seconds (0.6 s after ParameterReset)
                // acts as a pause. It also leaves delayTime at 0 until ParameterReset runs again.
                vstween = DOTween.To(() => delayTime, x => delayTime = x, 0, delayTime).SetEase(Ease.Linear).OnComplete(
                    () =>
                    {
                        // GoldReset writes MaxGold and GoldCount to the texts every frame while
                        // both tweens below run over changeTime.
                        StartCoroutine("GoldReset");
                        DOTween.To(() => MaxGold, x => MaxGold = x, pvpStage.Reward,changeTime).SetEase(Ease.Linear).OnComplete(
                            () =>
                            {
                                MaxAwared.text =
                                    pvpStage.Reward+string.Empty;
                            });
                        // When the fee count reaches 0, the refresh stops, the texts are zeroed,
                        // the match scene starts loading and the fee is charged.
                        vstween = DOTween.To(() => GoldCount, x => GoldCount = x, 0, changeTime).SetEase(Ease.Linear).OnComplete(
                            ()=>
                                {
                                    StopCoroutine("GoldReset");
                                    PlyerAwared.text = "0";
                                    NpcAwared.text = "0";
                                    CutScene(pvpStage.LevelPrefab);
                                    // The paid path passes the negated full fee to
                                    // SetGetPlayerGold. The ad path takes 600 off the fee first,
                                    // never going below 0: a fee of 1000 charges 400, and a fee of
                                    // 500 charges 0.
                                    if (v == 1)
                                    {
                                        MonoSingleton<GameManager>.Instance.SetGetPlayerGold =
                                            -pvpStage.Infee;
 
                                    }
                                    else
                                    {
                                        var infee = pvpStage.Infee - 600;
                                        infee = infee >= 0 ? infee : 0;
                                        MonoSingleton<GameManager>.Instance.SetGetPlayerGold =
                                            -infee;
                                       
                                    }
                                });
                    });
            });
    }

    /// <summary>
    /// With a subscription PvpAds is set at once; otherwise a reward ad is shown. The coroutine
    /// then waits until PvpAds is true and opens the VS panel on the ad path (v = 0).
    /// </summary>
    IEnumerator waitToOpenPvp(PvpStage pvpStage)
    {
        Debug.LogError("等着播广告");
        MonoSingleton<GameManager>.Instance.WhichAd = 2;

        if (SaveData.Instance.HasBuySubscrip)
        {
            MonoSingleton<GameManager>.Instance.PvpAds = true;
        }
        else
        {
            UpAdManager.Instance.ShowRewardAd();
        }

        // This blocks until GameManager.PvpAds turns true.
        yield return new WaitUntil(() => { return MonoSingleton<GameManager>.Instance.PvpAds; });
        VSShow(pvpStage,0);
        // Cleared after use so that the next ad entry waits again.
        MonoSingleton<GameManager>.Instance.PvpAds = false;
    }
    
    #region 战斗前界面金豆 变化
    
        /// <summary>
        /// GoldCount and MaxGold are the values tweened by VSShow and written to the texts by
        /// GoldReset.
        /// </summary>
        private int GoldCount;
        private int MaxGold;
        private float time = 0.7f;
        private float delayTime = 0.6f;
        private float changeTime = 0.7f;
        /// <summary>
        /// Restores the VSShow timings and zeroes MaxGold, which the previous run left at that
        /// stage's Reward. Both stage-click handlers call it before VSShow.
        /// </summary>
        public void ParameterReset()
        {
            changeTime = 0.7f;
            MaxGold = 0;
            // Differs from the 0.7 field initializer. Every spin started from a click uses 0.1 s
            // per row.
            time = 0.1f;
            delayTime = 0.6f;
        }
        /// <summary>
        /// Waits one frame, writes the current values and then starts a fresh copy of itself by
        /// name. StopCoroutine("GoldReset") is what ends the chain.
        /// </summary>
        IEnumerator GoldReset()
        {
            yield return null;
           
            MaxAwared.text = MaxGold+string.Empty;
            NpcAwared.text= PlyerAwared.text = GoldCount +string.Empty;
            StartCoroutine("GoldReset");
        }

      

        /// <summary>
        /// 场景切换
        /// </summary>
        /// <param name="levelname"></param>
        public void CutScene(string levelname)
        {
            // The level prefab name is stored on GameManager before the "LoadScene" scene is
            // loaded.
            MonoSingleton<GameManager>.Instance.PvPLevelName = levelname;
            MonoSingleton<GameManager>.Instance.LoadScene("LoadScene");
        }

        #endregion
       
        
    /// <summary>
    /// 外部调用的提示面板切换方法
    /// </summary>
    public  void ReSetShow()
    {
       // Reapplies the stored mode. Because of the same-pattern check in SetPvpTypeData, the cards
       // are rebuilt only if GamePattern has changed since then.
       SetPvpTypeData(m_PvpType);
   }
    
    private Tween RectMoveTween;

    /// <summary>
    /// Kills any running slide, resets Con to x 0 and turns off ScrollRect, so the cards move only
    /// through tweens. The target is the stored stage's Num, or else a positive GetWaveData value.
    /// Button states are set right away and again when the slide ends.
    /// </summary>
    public void PvPClickMove(GamEnum.PvpType m_pvPType)
    {
        if (RectMoveTween != null)
        {
            RectMoveTween.Kill();
        }

        var localPosition = Con.GetComponent<RectTransform>().localPosition;
        localPosition.x = 0;
        Con.GetComponent<RectTransform>().localPosition = localPosition;
        ScrollRect.enabled = false;
        int indexitem = 0;
        
        if (PvpMananger.Get().PvpStage ==null)
        {
            int unlocked = PvpMananger.Get().GetWaveData();
            if (unlocked>0)
            {
                indexitem = unlocked;
            }
        }
        else
        {
            indexitem = PvpMananger.Get().PvpStage.Num;
        }
       
        
       
        
        float targetnumber =0;
        var conPos = Con.GetComponent<RectTransform>().localPosition;
        
        if (indexitem>0)
        {
            // For n > 1 the content first jumps to -(n-2)*cell and then slides one cell to
            // -(n-1)*cell. With a 400 cell and n = 3, it jumps to -400 and slides to -800.
            targetnumber =indexitem-1>0?((indexitem-2) * GridLayoutGroup.cellSize.x ) * -1 :0;
            conPos.x = targetnumber;
            Con.GetComponent<RectTransform>().localPosition = conPos;
            conPos.x = ((indexitem-1)* GridLayoutGroup.cellSize.x) * -1;
          
        }
        else
        {
            conPos.x = 0;
        }
        
        RectMoveTween = Con.GetComponent<RectTransform>().DOLocalMoveX(conPos.x, 0.5f).OnComplete(() =>
        {
            CutLevelButtonSatusSet();
        });
        CutLevelButtonSatusSet();
    }

    /// <summary>
    /// Shrinks the ScrollRect to zero over 0.6 s and then deactivates it. Scrolling is re-enabled
    /// immediately, not after the shrink.
    /// </summary>
    public void PvpClickReset(GamEnum.PvpType m_pvPType)
    {
        ScrollRect.transform.DOScale(new Vector3(0, 0, 0), 0.6f).SetEase(Ease.Linear).OnComplete(() =>
        {
            ScrollRect.gameObject.SetActive(false);
        });
        ScrollRect.enabled = true;
    }

    private Vector3 DragStartPos;
    #region 拖拽判断
    /// <summary>
    /// The screen position where the drag began, read in OnEndDrag.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        DragStartPos = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // While the level list is hidden, a rightward drag of more than 10 pixels closes the
        // panel.
        if (!LevelselectPanel.gameObject.activeSelf)
        {
            if (eventData.position.x - DragStartPos.x > 10)
            {
                PanelMove(false);
                return;
            }
        }

       
        
        
        
        // A leftward drag (negative) pages forward. Any other drag, including zero, pages back.
        Move(eventData.position.x - DragStartPos.x);
    }

    /// <summary>
    /// Left empty. Unity sends begin and end drag events only to objects that also handle
    /// IDragHandler.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {        
    }
    #endregion
    //判断index选择界面按钮方向
    private bool isMove = false;
     /// <summary>
     /// Slides Con by one cell width: a negative m_x moves forward (left), and zero or positive
     /// moves back toward x 0. Requests that arrive during a slide are dropped. Each end of the
     /// slide updates the G and L arrows.
     /// </summary>
     public void Move( float m_x)
    {
        // isMove is set before the tween and cleared on every exit path. The early returns below
        // clear it too, or the paging would stay locked.
        if (isMove)
        {
            return;
        }

        isMove = true;
        m_Tween?.Kill();
        var con = Con.GetComponent<RectTransform>();
        if (m_x < 0)
        {
            // The forward limit is -(count-1.5)*cell. With 5 cards of width 400 the limit is
            // -1400. From -1200 the list can still slide to -1600; from -1600 it cannot move
            // further.
            if (con.localPosition.x <= GridLayoutGroup.cellSize.x * ( ItemDic.Count- 1.5f) * -1)
            {
                isMove = false;
               
                return;
            }

            m_Tween = con.DOLocalMoveX(con.localPosition.x - GridLayoutGroup.cellSize.x, 0.5f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                if (con.localPosition.x <= GridLayoutGroup.cellSize.x * (ItemDic.Count - 1.5) * -1)
                {
                    isMove = false;
                    L.gameObject.SetActive(false);
                }
                else
                {
                    if (!G.gameObject.activeInHierarchy)
                    {
                        G.gameObject.SetActive(true);
                    }
                    isMove = false;
                }
            });
        }
        else
        {
            // At or to the right of x 0 the list is already at the first card.
            if (con.localPosition.x >= 0)
            {
                isMove = false;
             
                return;
            }

            m_Tween = con.DOLocalMoveX(con.localPosition.x + GridLayoutGroup.cellSize.x, 0.5f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                if (con.localPosition.x >= 0)
                {
                    isMove = false;
                    G.gameObject.SetActive(false);
                }
                else
                {
                    if (!L.gameObject.activeInHierarchy)
                    {
                        L.gameObject.SetActive(true);
                    }
                    isMove = false;
                }
            });
        }
    }

    /// <summary>
    /// L is hidden at or past the forward limit -(count-1.5)*cell and shown before it. G is hidden
    /// at x ≥ 0 and shown at negative x. With 5 cards of width 400, at x -800 both arrows show.
    /// </summary>
    public void CutLevelButtonSatusSet()
    {
        RectTransform conrectTransform = Con.GetComponent<RectTransform>();
        if (conrectTransform.localPosition.x <= GridLayoutGroup.cellSize.x * (ItemDic.Count - 1.5) * -1)
        {
            L.gameObject.SetActive(false);
        }
        else if (conrectTransform.localPosition.x > GridLayoutGroup.cellSize.x * (ItemDic.Count - 1.5) * -1)
        {
            L.gameObject.SetActive(true);
        }

        if (conrectTransform.localPosition.x >= 0)
        {
            G.gameObject.SetActive(false);
        }
        else if (conrectTransform.localPosition.x < 0)
        {
            G.gameObject.SetActive(true);
        }

    }

    
    private Dictionary<String,ItemStsus> ItemDic=new Dictionary<string, ItemStsus>();
    /// <summary>
    /// Disabling tells MessageCentre "MAINBUTTON", marks the close hint as shown and removes the
    /// main panel from UIManager.
    /// </summary>
    void OnDisable()
    {
        MessageCentre.PlayMessage("MAINBUTTON");
        ClosePanelDataSet(GamEnum.PvpHintType.PanelClose);
        MonoSingleton<UIManager>.Instance.RemoveMainPanel();
    }
    private CanvasGroup GCanvas;
    private CanvasGroup LCanvas;
    public CanvasGroup ThisCanvasGroup;
    public CanvasGroup TimeToggle;
    public CanvasGroup ClassicToggle;
    public CanvasGroup ShotToggle;
    

    /// <summary>
    /// 界面出现动画
    /// </summary>
    public void PanelMove(bool trueOrFalse)
    {
       
        // Showing slides to x 0 in 0.3 s and then fades in. Hiding fades out in 0.1 s while it
        // slides right by the panel width, then clears TaskMananger.PvpType and deactivates, which
        // runs OnDisable.
        if (trueOrFalse)
        {
            transform.DOLocalMoveX(0, 0.3f).SetEase(Ease.Linear).SetAutoKill().OnComplete(
                () => { ThisCanvasGroup.DOFade(1, 0.3f).SetEase(Ease.Linear).SetAutoKill(); });
        }
        else
        {
            ThisCanvasGroup.DOFade(0, 0.1f).SetEase(Ease.Linear).SetAutoKill();
            transform.DOLocalMoveX((Thisrect.sizeDelta.x), 0.3f).SetEase(Ease.Linear).SetAutoKill().OnComplete(()=> {
                TaskMananger.PvpType = GamEnum.PvpType.One;
                this.gameObject.SetActive(false);
            });
        }
    }
    /// <summary>
    /// Deactivates at once, without the PanelMove animation.
    /// </summary>
    private void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Exactly one toggle is fully visible, the one matching the current GamePattern. All three are
    /// hidden when the pattern is Common.
    /// </summary>
    private void ToggleReset(GamEnum.PvpType pvpType)
    {
        TimeToggle.alpha = MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Pvp ? 1 : 0;
        ClassicToggle.alpha = MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpClassic
            ? 1
            : 0;
        ShotToggle.alpha = MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpRace ? 1 : 0;
    }
}
