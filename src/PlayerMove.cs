/*
 * Runs one team's piece on a board of squares 0 to 82, from the roll to the landing. Dice picks a
 * roll, adds any mount card bonus, applies any weapon card push-back to the opponent, raises
 * NextPoint and gives the roll to the other side through GameManager. Update then waits and calls
 * PlayerMovement, which steps one square per tween and calls itself again from each tween's
 * OnComplete until playerPoint equals NextPoint. On landing, a forward move goes to MapManager
 * rewards and penalties, and any other move goes to OtherMove. OtherMove shows the forward button
 * again and, outside PVP, can let the AI play a card and roll.
 */
using UnityEngine;
using DG.Tweening;//使用DoTween插件
using UnityEngine.UI;

/// <summary>
/// Team of a piece; red looks up its opponent by the "Player" tag and blue by the "NPC" tag.
/// </summary>
public enum PlayerGroup
{
    red, blue
}

public class PlayerMove : MonoBehaviour
{
    public PlayerGroup playerGroup;

    public CardBagManager cardBagManager;

    //头顶状态UI
    Text stateTX;

    public Sprite borderSprite;
    public Sprite halfSprite;
    public Sprite allSprite;

    /// <summary>
    /// Current square, used as an index into GridManager's position and grid lists.
    /// </summary>
    public int playerPoint;
    /// <summary>
    /// Target square; PlayerMovement walks playerPoint toward it one step at a time.
    /// </summary>
    public int NextPoint;
    /// <summary>
    /// Turn counters for being stuck; while either is above zero a roll moves nothing, and each
    /// counter drops by one per roll.
    /// </summary>
    public int vertigo = 0;
    public int shackles = 0;

    /// <summary>
    /// One-shot flag that forces the next roll to 6 and is cleared when used.
    /// </summary>
    public bool isMax = false;

    /// <summary>
    /// Set by Dice and cleared by OtherMove, so a roll reopens the forward button only once.
    /// </summary>
    public bool isOnDiceBT = false;

    /// <summary>
    /// Direction of the last step; on landing it picks rewards (forward) or OtherMove (backward or
    /// no move).
    /// </summary>
    bool isForward = false;
    bool isDice = false;
    float diceTime = 0f;
    private void Awake()
    {
        // cardBagManager must be assigned before Awake, and its parent needs a child named "State"
        // with a Text component.
        stateTX = cardBagManager.transform.parent.Find("State").GetComponent<Text>();
    }
    private void Update()
    {
        if (isDice)
        {
            diceTime += Time.deltaTime;
            // A free piece waits 3.5 seconds so the dice animation can play; a stuck piece settles
            // at once.
            if(vertigo == 0 && shackles == 0)
            {
                if (diceTime >= 3.5f)
                {
                    isDice = false;
                    diceTime = 0f;
                    PlayerMovement();
                }
            }
            else
            {
                //不动
                if(vertigo > 0)
                {
                    vertigo--;
                }
                if(shackles > 0)
                {
                    shackles--;
                }
                UpdateState();
                isDice = false;
                diceTime = 0f;
                // NextPoint has not changed, so PlayerMovement goes straight to landing, and
                // because Dice cleared isForward it calls OtherMove.
                PlayerMovement();
            }
        }
    }
    //更新状态文字
    public void UpdateState()
    {
        string stateText = "";
        if(vertigo > 0)
        {
            stateText += "眩晕" + vertigo.ToString() + "\n";
        }
        if(shackles > 0)
        {
            stateText += "束缚" + shackles.ToString();
        }
        stateTX.text = stateText;
    }

    //更新双方sprite
    public void UpdateSelfSprite(bool isAll)
    {
        if (isAll)
        {
            GetComponent<SpriteRenderer>().sprite = allSprite;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = halfSprite;
        }
    }

    //判断双方位置是否重合确定位置图片
    public void UpdateAllSprite()
    {
        if (playerGroup == PlayerGroup.red)
        {
            // Both pieces use the half sprite when they share a square and the full sprite
            // otherwise.
            if (playerPoint == GameObject.FindWithTag("Player").GetComponent<PlayerMove>().playerPoint)
            {
                UpdateSelfSprite(false);
                GameObject.FindWithTag("Player").GetComponent<PlayerMove>().UpdateSelfSprite(false);
            }
            else
            {
                UpdateSelfSprite(true);
                GameObject.FindWithTag("Player").GetComponent<PlayerMove>().UpdateSelfSprite(true);
            }
        }
        else if(playerGroup == PlayerGroup.blue)
        {
            if (playerPoint == GameObject.FindWithTag("NPC").GetComponent<PlayerMove>().playerPoint)
            {
                UpdateSelfSprite(false);
                GameObject.FindWithTag("NPC").GetComponent<PlayerMove>().UpdateSelfSprite(false);
            }
            else
            {
                UpdateSelfSprite(true);
                GameObject.FindWithTag("NPC").GetComponent<PlayerMove>().UpdateSelfSprite(true);
            }
        }
    }

    //投掷
    public void Dice()
    {
        //开关投掷按钮
        isOnDiceBT = true;

        //增加回合计数
        GameManager.instance.AddBout();
        //如果不处于眩晕或束缚状态
        if (vertigo == 0 && shackles == 0)
        {
            int randomNumber = 0;
            //极限骰子判断
            if (isMax)
            {
                randomNumber = 6;
                isMax = false;
            }
            else
            {
                //投掷的数字
                randomNumber = Random.Range(1, 7);
            }

            //显示骰子动画（并且决定下一次由谁进行投掷）
            GameManager.instance.ShowDice(this.playerGroup, randomNumber);

            //有坐骑卡就附加值到点数
            if (cardBagManager.mountCard != null)
            {
                cardBagManager.mountCard.bout--;
                // For example, a roll of 4 with moveDistance 2 adds 6 to NextPoint.
                randomNumber += cardBagManager.mountCard.moveDistance;
                cardBagManager.UpdateEquip();
            }

            //有武器卡就强制敌方后退
            if (cardBagManager.weaponCard != null)
            {
                cardBagManager.weaponCard.bout--;
                if (this.playerGroup == PlayerGroup.blue)
                {
                    // The opponent starts walking back right away, while this piece waits for
                    // Update.
                    GameObject.FindWithTag("NPC").GetComponent<PlayerMove>().NextPoint -= cardBagManager.weaponCard.backDistance;
                    GameObject.FindWithTag("NPC").GetComponent<PlayerMove>().PlayerMovement();
                }
                else
                {
                    GameObject.FindWithTag("Player").GetComponent<PlayerMove>().NextPoint -= cardBagManager.weaponCard.backDistance;
                    GameObject.FindWithTag("Player").GetComponent<PlayerMove>().PlayerMovement();
                }
                cardBagManager.UpdateEquip();
            }

            //设定下一个点
            NextPoint += randomNumber;

        }
        else
        {
            isForward = false;
        }
        isDice = true;

        //开关双方投掷权限
        if (playerGroup == PlayerGroup.blue)
        {
            // Gives the roll to the other side.
            GameManager.instance.isBlue = false;

        }
        else if (playerGroup == PlayerGroup.red)
        {
            GameManager.instance.isBlue = true;

        }
        //关闭前进按钮
        GameManager.instance.HideForwardBT();
    }

    public void PlayerMovement()
    {
        //动态更新位置图片
        UpdateAllSprite();

        if (playerPoint < NextPoint)
        {
            isForward = true;

            playerPoint++;  
            // Each step tweens for 0.5 seconds and re-enters this method when it ends, so every
            // call moves one square.
            transform.DOMove(GridManager.instance.listPosition[playerPoint], 0.5f).OnComplete(PlayerMovement);       //0.5f为移动时间

            // Overshoot bounces: with NextPoint 85, on reaching 82 the distance is 3 and NextPoint
            // becomes 79, so the next call walks back.
            if (NextPoint > 82)     //反向规则
            {
                if (playerPoint == 82)
                {
                    int distance = NextPoint - 82;
                    NextPoint = 82 - distance;
                }
            }
        }
        else if (playerPoint > NextPoint)
        {
            isForward = false;

            playerPoint--;
            // Keeps the target and position from going below square 0.
            if(NextPoint < 0)
            {
                NextPoint = 0;
            }
            if(playerPoint < 0)
            {
                playerPoint = 0;
            }
            else
            {
                transform.DOMove(GridManager.instance.listPosition[playerPoint], 0.5f).OnComplete(PlayerMovement); 
            }
            
        }
        else
        {
            //到达
            //作位置出卡判断
            GridManager.instance.listGrid[NextPoint].transform.Find("Border").GetComponent<SpriteRenderer>().sprite = borderSprite;
            // Landing branch: the landed square's border is marked, then forward landings get
            // rewards or penalties.
            if (isForward == true)
            {
                MapManager.instance.RewardsAndPunishment(this);    //奖励和惩罚
            }
            else
            {
                OtherMove();
            }
            // The game ends only when a move stops exactly on 82; a bounce passes through 82
            // without stopping.
            if (playerPoint == 82)
            {
                if(playerGroup == PlayerGroup.red)
                {
                    GameManager.instance.SendSystemMessage("游戏结束，恭喜红方胜利！");
                }
                else if (playerGroup == PlayerGroup.blue)
                {
                    GameManager.instance.SendSystemMessage("游戏结束，恭喜蓝方胜利！");
                }
                GameManager.instance.GameOver();
            }

        }
    }

    //奖励以外的移动,以及非投掷处于结束的时候开启下一次投掷
    public void OtherMove()
    {
        //只有非投掷的时候能开关投掷按钮
        if (isOnDiceBT == true)
        {
            // Clearing the flag first means later moves in the same turn, such as push-backs, do
            // not reopen the button again.
            isOnDiceBT = false;
            GameManager.instance.ShowForwardBT();
            if (!GameManager.instance.isPVP)
            {
                //电脑的先出卡后投掷
                if (!GameManager.instance.isBlue && playerGroup == PlayerGroup.blue)
                {
                    //AI使用卡牌
                    GameObject.FindWithTag("NPC").GetComponent<PlayerMove>().cardBagManager.UseCardAI();
                    // Outside PVP the AI plays a card and then rolls straight away, without
                    // waiting for input.
                    GameObject.FindWithTag("NPC").GetComponent<PlayerMove>().Dice();
                }
            }
        }
    }
}
