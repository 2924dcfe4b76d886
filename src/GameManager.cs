/*
 * Runs a two-side, turn-based board race in which blue is tagged Player and red is tagged AI and
 * driven by AIManager. ActionBT starts a side's turn. It skips the turn when vertigo, shackles or
 * rest is set; otherwise it plays red's card, spawns a dice and runs BoutTask to add mana and
 * refill cards. Movement takes a rolled number and advances that side's MoveManager, and
 * SwitchBout flips isBlue only after ActionBT has set isAction. UseCard applies one card for
 * whichever side isBlue names and then removes it from that side's hand, and GameOver shows the
 * result panel and raises the stored difficulty after a blue win.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    public GameObject dicePfb; // 骰子Prefab
    /// <summary>
    /// Set in Awake; a second GameManager destroys its own GameObject, so other scripts and this
    /// class reach the first one through this field.
    /// </summary>
    public static GameManager instance; //确保只有一个GameManager
    /// <summary>
    /// ActionBT sets this to true and SwitchBout clears it, so SwitchBout does nothing unless an
    /// action was started since the last switch.
    /// </summary>
    public bool isAction = false; // 掷骰子的条件
    public bool isBlue = true; // 蓝方开始第一回合
    /// <summary>
    /// ActionBT increments it for either side, so one blue turn plus one red turn adds 2: starting
    /// at 1, it reads 3 after each side has acted once.
    /// </summary>
    public int boutNumber = 1;  //回合数
    /// <summary>
    /// Loaded from PlayerPrefs in Awake and raised by GameOver up to 4.
    /// </summary>
    public int grade; // 难度等级
    public Transform controlTF; // ControlUI
    public StateManager redState, blueState; // 红蓝方状态管理
    /// <summary>
    /// Set to true only by a blind reversal in Movement; nothing in this class clears it.
    /// </summary>
    public bool isSwitch; // 行动方向反转标志
    /// <summary>
    /// Once GameOver sets this, ShowDice stops spawning dice.
    /// </summary>
    private bool isGameOver;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Destroy is deferred to the end of the frame, so the duplicate still runs the lookups
            // below.
            Destroy(gameObject);
        }

        // PlayerPrefs.GetInt returns 0 when the key has never been saved, so a first game starts
        // at grade 0.
        grade = PlayerPrefs.GetInt("Grade");
        // These child objects must exist under this transform; Transform.Find returns null
        // otherwise, and the GetComponent calls would then throw.
        controlTF = transform.Find("ControlUI");
        redState = transform.Find("RedState").GetComponent<StateManager>();
        blueState = transform.Find("BlueState").GetComponent<StateManager>();
    }

    private void Start()
    {
        MessageManager.instance.AddMessage("欢迎来到<<西行传说>>，当前难度" + grade);
    }

    // 每回合执行的行为标准函数
    private void BoutTask()
    {
        //判断当前回合
        if (isBlue)
        {
            // Each time a side starts a turn that is not skipped, it gains one mana before
            // BoutState runs.
            blueState.consume += 1;
            blueState.BoutState();
            // Blue's hand is refilled through CardBagManager, while red's hand is refilled through
            // AIManager in the other branch.
            CardBagManager.instance.CardReturn();
        }
        else
        {
            redState.consume += 1;
            redState.BoutState();
            // Blue's locks are checked at the end of red's setup, so the button label already
            // reads 跳过 when blue's turn comes, matching the skip test in ActionBT.
            if (blueState.vertigo > 0 || blueState.shackles > 0 || blueState.rest > 0)
            {
                controlTF.Find("ActionBT/Text").GetComponent<Text>().text = "跳过";
            }
            else
            {
                controlTF.Find("ActionBT/Text").GetComponent<Text>().text = "行动";
            }
            AIManager.instance.CardReturn();
        }
    }

    // 游戏结束并进行结算
    public void GameOver(string str)
    {
        // From here on, ShowDice returns at once, so no new dice appear after the result panel
        // opens.
        isGameOver = true;
        transform.Find("WinPanel").gameObject.SetActive(true);
        // Only the exact string 蓝方 counts as a blue win; any other value shows the defeat text and
        // leaves the grade alone.
        if (str == "蓝方")
        {
            if (grade < 4)
            {
                // The prefix increment updates the field before it is saved: grade 3 saves 4,
                // while grade 4 saves nothing.
                PlayerPrefs.SetInt("Grade", ++grade);
            }
            transform.Find("WinPanel/Text").GetComponent<Text>().text = "游戏结束，恭喜" + str + "获得胜利！\n双方共进行了" + boutNumber + "回合。\n下次游戏难度增加1级";
        }
        else
        {
            transform.Find("WinPanel/Text").GetComponent<Text>().text = "游戏结束，很遗憾你失败了，下次继续努力！\n双方共进行了" + boutNumber + "回合。";
        }
    }

    // 转换当前回合方
    public void SwitchBout()
    {
        //判断是否仅一方行动结束
        if (isAction == true)
        {
            // A side change happens only once per action, because isAction is cleared right after.
            isBlue = !isBlue;
            isAction = false;
            // Blue gets its buttons back and waits for input, while red's turn starts at once
            // through ActionBT without any UI.
            if (isBlue == true)
            {
                // 轮到蓝色方，打开行动按钮
                SwitchAction(true);
            }
            else
            {
                // 轮到红色方，执行红方动作
                ActionBT();
            }
        }
    }

    // 切换行动按钮状态
    public void SwitchAction(bool isEnable)
    {
        // The action and card-bag buttons are always toggled together, so blue cannot open the bag
        // while the action button is locked.
        if (isEnable == true)
        {
            controlTF.Find("ActionBT").GetComponent<Button>().interactable = true;
            controlTF.Find("CardBagBT").GetComponent<Button>().interactable = true;
        }
        else
        {
            controlTF.Find("ActionBT").GetComponent<Button>().interactable = false;
            controlTF.Find("CardBagBT").GetComponent<Button>().interactable = false;
        }
    }

    // 卡牌数据拷贝
    public CardClass CopyCard(CardClass cardPar)
    {
        // The result is a new CardClass built from all of these fields, so an AI card can be
        // changed, for example by count being decremented in UseCard, without touching the
        // listSystemCard entry it came from.
        return new CardClass(cardPar.id, cardPar.title, cardPar.info, cardPar.source, cardPar.cardType, cardPar.controlType, cardPar.specialType, cardPar.moveDistance, cardPar.backDistance, cardPar.bout, cardPar.count,
            cardPar.consume, cardPar.armor);
    }

    // 更新Sprite朝向
    public void UpdateAllSprite()
    {
        // Both pieces are found by tag on each call; the flag passed to UpdateSelfSprite is false
        // when they stand on the same point and true otherwise.
        if (GameObject.FindWithTag("Player").GetComponent<MoveManager>().playerPoint == GameObject.FindWithTag("AI").GetComponent<MoveManager>().playerPoint)
        {
            GameObject.FindWithTag("Player").GetComponent<MoveManager>().UpdateSelfSprite(false);
            GameObject.FindWithTag("AI").GetComponent<MoveManager>().UpdateSelfSprite(false);
        }
        else
        {
            GameObject.FindWithTag("Player").GetComponent<MoveManager>().UpdateSelfSprite(true);
            GameObject.FindWithTag("AI").GetComponent<MoveManager>().UpdateSelfSprite(true);
        }
    }

    // 掷出骰子动画
    public void ShowDice()
    {
        if (isGameOver)
        {
            return;
        }

        // The dice is created as a child of this object and tinted with the colour of the side
        // whose turn it is.
        GameObject diceGo = Instantiate(dicePfb, transform);
        if (isBlue)
        {
            diceGo.GetComponent<Image>().color = Color.blue;
        }
        else
        {
            diceGo.GetComponent<Image>().color = Color.red;
        }
    }

    // 骰子点数动画，玩家行动结束后执行
    public void Movement(int number)
    {
        if (isBlue == true)
        {
            MessageManager.instance.AddMessage("<color=#B3C9FF>蓝方本回合获得点数</color>" + number);
            // build is the blind counter, and each Movement made while it is above zero uses up
            // one.
            if (blueState.build > 0)
            {
                // 失明状态
                blueState.build--;
                // Random.value lies between 0 and 1, so the roll is reversed about half the time:
                // a 4 becomes -4 and the piece moves back 4.
                if (UnityEngine.Random.value > 0.5f)
                {
                    //值大于0.5则概率反向移动
                    number = -number;
                    MessageManager.instance.AddMessage("<color=#B3C9FF>蓝方本回合处于失明状态，导致行动方向变为后退</color>");
                    isSwitch = true;
                }
                else
                {
                    MessageManager.instance.AddMessage("<color=#B3C9FF>蓝方本回合处于失明状态，但行动方向并未改变</color>");
                }
            }
            // The number is added to NextPoint and not to playerPoint; MoveManager.Movement then
            // carries out the move toward that target.
            GameObject.FindWithTag("Player").GetComponent<MoveManager>().NextPoint += number;
            GameObject.FindWithTag("Player").GetComponent<MoveManager>().Movement();
        }
        else
        {
            MessageManager.instance.AddMessage("<color=#FFB3B3>红方本回合获得点数</color>" + number);
            if (redState.build > 0)
            {
                // 失明状态
                redState.build--;
                if (UnityEngine.Random.value > 0.5f)
                {
                    //值大于0.5则概率反向移动
                    number = -number;
                    MessageManager.instance.AddMessage("<color=#FFB3B3>红方本回合处于失明状态，导致行动方向变为后退</color>");
                    isSwitch = true;
                }
                else
                {
                    MessageManager.instance.AddMessage("<color=#FFB3B3>红方本回合处于失明状态，但行动方向并未改变</color>");
                }
            }
            GameObject.FindWithTag("AI").GetComponent<MoveManager>().NextPoint += number;
            GameObject.FindWithTag("AI").GetComponent<MoveManager>().Movement();
        }
    }

    // 行动按钮逻辑，同时也是骰子按钮功能函数
    public void ActionBT()
    {
        // 回合数目自增并切换行动按钮状态
        boutNumber++;
        // Only blue's buttons are locked, because red's turn is run by code and red has no
        // controls.
        if (isBlue)
        {
            SwitchAction(false);
        }
        // This must be set before any call to SwitchBout below, or that call would be ignored.
        isAction = true;
        bool isSkip = false;
        // 行动异常状态判断
        if (isBlue)
        {
            // Any one of the three locks makes the side skip its move, and BoutTask still runs for
            // it below.
            if (blueState.vertigo > 0 || blueState.shackles > 0 || blueState.rest > 0)
            {
                isSkip = true;
                MessageManager.instance.AddMessage("<color=#B3C9FF>蓝方跳过了当前回合</color>");
            }
        }
        else
        {
            if (redState.vertigo > 0 || redState.shackles > 0 || redState.rest > 0)
            {
                isSkip = true;
                MessageManager.instance.AddMessage("<color=#FFB3B3>红方跳过了当前回合</color>");
            }
        }
        // 行动正常时的正常骰子点数
        if(isSkip == false)
        {
            // The AI plays its card before the dice is shown, so card effects such as blind or a
            // jump take effect before its move.
            if (isBlue == false)
            {
                AIManager.instance.AiUseCard();
            }
            ShowDice();
            // On this path the side is not switched here; SwitchBout is left to run once the move
            // has finished elsewhere.
            BoutTask();
        }
        // 行动异常时直接转换回合方
        else
        {
            // A locked red side still tries a card unless it is dizzy, since UseCard refuses every
            // card under vertigo but lets release cards through under shackles.
            if (isBlue == false && redState.vertigo == 0)
            {
                AIManager.instance.AiUseCard();
            }
            BoutTask();
            // Because isAction is true, the side switches at once. If blue skips, this calls
            // ActionBT again for red, and a red skip then hands the turn back with blue's buttons
            // enabled.
            SwitchBout();
        }

    }

    // 玩家卡牌逻辑
    public bool UseCard(CardClass cardVar)
    {
        // Each variable is bound to the acting side or its opponent, so every effect below is
        // written once for both sides.
        StateManager useState;
        StateManager otherState;
        string colorField;
        GameObject playerGo;
        GameObject otherGo;

        if (isBlue)
        {
            useState = blueState;
            otherState = redState;
            colorField = "<color=#B3C9FF>蓝方";
            playerGo = GameObject.FindWithTag("Player");
            otherGo = GameObject.FindWithTag("AI");
        }
        else
        {
            useState = redState;
            otherState = blueState;
            colorField = "<color=#FFB3B3>红方";
            playerGo = GameObject.FindWithTag("AI");
            otherGo = GameObject.FindWithTag("Player");
        }

        //判断眩晕状态（无法使用任何牌）
        if(useState.vertigo > 0)
        {
            MessageManager.instance.AddMessage("当前处于眩晕状态，" + colorField + "无法使用任何卡牌</color>");
            return false;
        }
        //判断束缚状态（无法使用除解困牌以外的牌）
        if(useState.shackles > 0 && cardVar.id != 1003 && cardVar.id != 1007 && cardVar.id != 4001)
        {
            MessageManager.instance.AddMessage("当前处于束缚状态，" + colorField + "只能使用解困卡牌</color>");
            return false;
        }

        //根据卡牌类型进行分类结算
        if (cardVar.cardType == CardType.weapon.ToString())
        {
            // Equipping replaces whatever card was in that slot, and the old card is not returned
            // to the hand.
            useState.weaponC = cardVar;
            MessageManager.instance.AddMessage(colorField + "装备了兵器</color>" + cardVar.title);
        }
        else if (cardVar.cardType == CardType.mount.ToString())
        {
            useState.mountC = cardVar;
            MessageManager.instance.AddMessage(colorField + "装备了坐骑</color>" + cardVar.title);
        }
        else if (cardVar.cardType == CardType.armor.ToString())
        {
            useState.armorC = cardVar;
            MessageManager.instance.AddMessage(colorField + "装备了护具</color>" + cardVar.title);
        }
        else if (cardVar.cardType == CardType.skill.ToString())
        {
            // 消耗类牌判断
            if (cardVar.consume > useState.consume)
            {
                MessageManager.instance.AddMessage(colorField + "法力不足，无法使用法术</color>" + cardVar.title);
                return false;
            }
            useState.consume -= cardVar.consume;
            MessageManager.instance.AddMessage(colorField + "使用了法术</color>" + cardVar.title);
        }
        else if (cardVar.cardType == CardType.treasure.ToString())
        {
            MessageManager.instance.AddMessage(colorField + "使用了宝物</color>" + cardVar.title);
        }
        // 判断特殊类牌种类
        if (cardVar.specialType != SpecialType.nothing.ToString())
        {
            if (cardVar.specialType == SpecialType.move.ToString())
            {
                // The jump may not reach Lingshan (82): the square after it has no grid.
                if(useState.vertigo > 0 || useState.rest > 0 || playerGo.GetComponent<MoveManager>().playerPoint + 8 >= 82)
                {
                    // 被拒的法术退还法力
                    useState.consume += cardVar.consume;
                    MessageManager.instance.AddMessage(colorField + "当前无法使用" + cardVar.title + "</color>");
                    return false;
                }
                // The move card jumps 8 grids ahead; the tween uses that index while the point
                // fields are advanced afterwards.
                int playerPoint = playerGo.GetComponent<MoveManager>().playerPoint + 8;
                playerGo.transform.DOMove(MapSystem.instance.listGridTF[playerPoint].position, 1f).SetEase(Ease.Linear);
                playerGo.GetComponent<MoveManager>().playerPoint += 8;
                playerGo.GetComponent<MoveManager>().NextPoint += 8;
            }
            else if (cardVar.specialType == SpecialType.removeState.ToString())
            {
                // 特殊-解除异常状态
                useState.RemoveState();
                controlTF.Find("ActionBT/Text").GetComponent<Text>().text = "行动";
            }
            else if (cardVar.specialType == SpecialType.removeBlind.ToString())
            {
                // 特殊-解除失明
                useState.build = 0;
            }
            else if (cardVar.specialType == SpecialType.maxNumber.ToString())
            {
                // 特殊-骰子上限增加
                useState.maxNumber += cardVar.bout;
            } 
            else if (cardVar.specialType == SpecialType.thiefEquip.ToString())
            {
                // 特殊-盗取武器
                if (otherState.weaponC != null)
                {
                    // Blue's stolen weapon goes into its bag through CardBagManager, while red's
                    // is added to the AI hand as the same object, without CopyCard.
                    if (isBlue == true)
                    {
                        CardBagManager.instance.AddCard(otherState.weaponC);
                    }
                    else
                    {
                        AIManager.instance.listCard.Add(otherState.weaponC);
                    }
                    otherState.weaponC = null;
                }
                else
                {
                    MessageManager.instance.AddMessage("对方没有装备武器，" + colorField + "无法使用" + cardVar.title + "</color>");
                    // Returning here keeps the card in the hand, because the removal at the end is
                    // never reached.
                    return false;
                }
            }
            else if (cardVar.specialType == SpecialType.draw.ToString())
            {
                // 特殊-牵引
                otherGo.transform.DOMove(playerGo.transform.position, 1f).SetEase(Ease.Linear);
                otherGo.GetComponent<MoveManager>().playerPoint = playerGo.GetComponent<MoveManager>().playerPoint;
                otherGo.GetComponent<MoveManager>().NextPoint = playerGo.GetComponent<MoveManager>().NextPoint;
            }
            else if (cardVar.specialType == SpecialType.wind.ToString())
            {
                // 特殊-妖风击
                if (otherState.calmingWind > 0)
                {
                    otherState.calmingWind--;
                    MessageManager.instance.AddMessage("对方处于定风状态，" + colorField + "使用" + cardVar.title + "无效</color>");
                }
                else
                {
                    // With NextPoint 20 and backDistance 3, the target becomes 17 and Movement
                    // moves the opponent back to it.
                    otherGo.GetComponent<MoveManager>().NextPoint -= cardVar.backDistance;
                    otherGo.GetComponent<MoveManager>().Movement();
                }
            }
            else if (cardVar.specialType == SpecialType.getCard.ToString())
            {
                // 特殊-新卡奖励
                int idRandom = UnityEngine.Random.Range(0, MapSystem.instance.listSystemCard.Count);
                CardClass cardGet = MapSystem.instance.listSystemCard[idRandom];
                if (isBlue == true)
                {
                    // Blue receives the shared listSystemCard entry, while red gets a copy from
                    // CopyCard.
                    CardBagManager.instance.AddCard(cardGet);
                    
                }
                else
                {
                    AIManager.instance.listCard.Add(CopyCard(cardGet));
                }
                MessageManager.instance.AddMessage(colorField + "获得了一张新卡" + cardGet.title + "</color>");

            }
            else if (cardVar.specialType == SpecialType.calmingWind.ToString())
            {
                // 特殊-定风术
                useState.calmingWind += cardVar.bout;
            }
            else if (cardVar.specialType == SpecialType.calmingFire.ToString())
            {
                // 特殊-灭火术
                useState.calmingFire += cardVar.bout;
            }
            else if(cardVar.specialType == SpecialType.backStart.ToString())
            {
                // 特殊-重启
                otherGo.transform.DOMove(MapSystem.instance.listGridTF[0].position, 1f).SetEase(Ease.Linear);
                playerGo.transform.DOMove(MapSystem.instance.listGridTF[0].position, 1f).SetEase(Ease.Linear);
                otherGo.GetComponent<MoveManager>().playerPoint = 0;
                playerGo.GetComponent<MoveManager>().playerPoint = 0;
                otherGo.GetComponent<MoveManager>().NextPoint = 0;
                playerGo.GetComponent<MoveManager>().NextPoint = 0;
            }
        }
        // 负数消耗代表增加法力
        if (cardVar.consume < 0)
        {
            useState.consume -= cardVar.consume;
        }
        // 异常类型结算
        if (cardVar.controlType != ControlType.nothing.ToString())
        {
            if (cardVar.controlType == ControlType.blind.ToString())
            {
                // Blind lengths stack: a card with bout 2 on an opponent at build 1 leaves build
                // 3.
                otherState.build += cardVar.bout;
            }
            else if (cardVar.controlType == ControlType.ignite.ToString())
            {
                // Each fire-calming charge cancels one ignite card and is used up by it.
                if(otherState.calmingFire > 0)
                {
                    otherState.calmingFire--;
                    MessageManager.instance.AddMessage("对方处于避火状态，" + colorField + "使用" + cardVar.title + "无效</color>");
                }
                else
                {
                    otherState.ignite += cardVar.bout;
                }
            }
            else if (cardVar.controlType == ControlType.vertigo.ToString())
            {
                otherState.vertigo += cardVar.bout;
            }
            else if (cardVar.controlType == ControlType.shackles.ToString())
            {
                // A positive bout binds the opponent; zero or a negative bout is a release card
                // that reduces the user's own shackles, e.g. shackles 2 with bout -1 leaves 1, and
                // never below 0.
                if(cardVar.bout > 0)
                {
                    otherState.shackles += cardVar.bout;
                } 
                else
                {
                    // Releasing is refused when the user is not bound, so the card is kept instead
                    // of being removed below, and its mana is given back.
                    if(useState.shackles == 0)
                    {
                        useState.consume += cardVar.consume;
                        MessageManager.instance.AddMessage(colorField + "当前没有束缚状态，无法使用" + cardVar.title + "</color>");
                        return false;
                    }
                    useState.shackles = Math.Max(0, useState.shackles + cardVar.bout);
                    // The label goes back to 行动 only when all three locks checked by ActionBT are
                    // clear.
                    if (useState.shackles == 0 && useState.rest == 0 && useState.vertigo == 0)
                    {
                        controlTF.Find("ActionBT/Text").GetComponent<Text>().text = "行动";
                    }
                }
            }
            else if(cardVar.controlType == ControlType.rest.ToString())
            {
                otherState.rest += cardVar.bout;
            }
        }
        // 特殊卡牌判断
        if(cardVar.count > 1)
        {
            cardVar.count--;
            // 获得下次应加卡牌ID
            CardClass nextCard;
            // Ids 1010 and 4026 each start a fixed chain: 1010 leads to 1011 and then 1012, and
            // 4026 leads to 4027 and then 4028. Any other card queues itself again.
            if(cardVar.id == 1010)
            {
                nextCard = MapSystem.instance.listSystemCard.Find(it=>it.id.Equals(1011));
            } 
            else if(cardVar.id == 1011)
            {
                nextCard = MapSystem.instance.listSystemCard.Find(it => it.id.Equals(1012));
            }
            else if(cardVar.id == 4026)
            {
                nextCard = MapSystem.instance.listSystemCard.Find(it => it.id.Equals(4027));
            } 
            else if(cardVar.id == 4027)
            {
                nextCard = MapSystem.instance.listSystemCard.Find(it => it.id.Equals(4028));
            }
            else
            {
                nextCard = cardVar;
            }
            // 卡牌是否添加下回合
            if (isBlue)
            {
                // Queued cards go to the acting side's own next-card list.
                CardBagManager.instance.nextCard.Add(nextCard);
            }
            else
            {
                AIManager.instance.nextCard.Add(nextCard);
            }
        }

        // 删除卡牌
        if (isBlue)
        {
            // The blue hand holds card GameObjects, and the played card is found through the
            // CardClass referenced by CardManager.cardC.
            foreach (GameObject card in CardBagManager.instance.listCard)
            {
                if (card.GetComponent<CardManager>().cardC == cardVar)
                {
                    CardBagManager.instance.listCard.Remove(card);
                    // The loop must stop after Remove, because changing a List while a foreach
                    // runs over it throws on the next step.
                    break;
                }
            }
            CardBagManager.instance.HideBagBT();
        }
        else
        {
            // List.Remove removes only the first matching entry.
            AIManager.instance.listCard.Remove(cardVar);
        }

        // Both sides are refreshed, because a card can change either the user's state or the
        // opponent's.
        otherState.UpdateAllState();
        otherState.UpdateProperty();
        useState.UpdateAllState();
        useState.UpdateProperty();

        return true;
    }

    // 退出游戏
    public void QuitBT()
    {
        // Application.Quit has no effect while the game runs in the editor.
        Application.Quit();
    }

    // 返回主界面
    public void ReturnMainBT()
    {
        // The scene is loaded by name, so a scene called Main must be included in the build.
        SceneManager.LoadScene("Main");
    }
}
