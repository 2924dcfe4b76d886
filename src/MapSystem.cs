/*
 * Builds an 83-square board that snakes upward under this object, loads the system card catalogue
 * from a JSON resource, and resolves what happens when a piece lands on a square. Awake does the
 * building and loading, so the grid and card list are ready only once this component has woken.
 * RewardsAndPunishment handles each landing. It reads the mover's playerPoint and applies that
 * square's effect: a card won or lost, a status counter on the state manager, a step back, a
 * position change, or game over. It logs one line through Typewriter, gives any won card to the
 * mover's side, refreshes state, and then either starts a follow-up move or refreshes sprites. The
 * two sides are told apart by the mover's tag: "AI" is one side and any other tag is the player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// Meant as a single scene-wide object reached through the static instance. A second copy queues
/// its own GameObject for destruction in Awake.
/// </summary>
public class MapSystem : MonoBehaviour
{
    /// <summary>
    /// Set by the first MapSystem to run Awake, and null before then. Scripts reading
    /// MapSystem.instance from their own Awake may therefore see null, depending on script
    /// execution order.
    /// </summary>
    public static MapSystem instance = null;

    /// <summary>
    /// Prefab cloned once per square. AddMap reads an Image on its root and a Text on it or a
    /// child, so the prefab must carry both components.
    /// </summary>
    public GameObject gridPfb;
    /// <summary>
    /// Square transforms in creation order, so element n is square n. AddMap fills this at runtime,
    /// which is why it is hidden from the Inspector.
    /// </summary>
    [HideInInspector]
    public List<Transform> listGridTF = new List<Transform>();

    /// <summary>
    /// Every card definition from the SystemCard resource. RewardsAndPunishment picks rewards from
    /// it by id, or at random on square 80. AddCard replaces the empty starting list with a new
    /// one.
    /// </summary>
    [HideInInspector]
    public List<CardClass> listSystemCard = new List<CardClass>();

    /// <summary>
    /// Claims the singleton slot when it is free; any later copy schedules its own GameObject for
    /// destruction. Then it builds the board and loads the cards.
    /// </summary>
    private void Awake()
    {
        

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Board first, then cards. The two steps share no data, so neither depends on the other.
        AddMap();
        AddCard();

    
    }

    /// <summary>
    /// Creates squares 0 to 82 as children of this transform. Each one is coloured by index,
    /// labelled, placed on a ten-row serpentine path and recorded in listGridTF.
    /// </summary>
    private void AddMap()
    {
        // 83 iterations give indices 0 through 82. Index 82 is the last square, and
        // RewardsAndPunishment ends the game there.
        for (int i = 0; i < 83; i++)
        {
            // The clone is parented to this transform, so the localPosition values set below are
            // relative to the board object, not world space.
            GameObject go = Instantiate(gridPfb, this.transform);

            // There is no default branch, so any index not listed, such as 0, keeps whatever
            // colour the prefab's Image already has.
            switch (i)
            {
                case 1:
                case 3:
                case 6:
                case 15:
                case 20:
                case 21:
                case 22:
                case 24:
                case 29:
                case 30:
                case 36:
                case 37:
                case 39:
                case 40:
                case 43:
                case 45:
                case 50:
                case 52:
                case 53:
                case 55:
                case 56:
                case 59:
                case 63:
                case 68:
                case 73:
                case 76:
                case 81:
                    // Unity's Color takes channels from 0 to 1, so byte values are divided by 255.
                    // Here (255, 120, 170) becomes about (1, 0.47, 0.67).
                    go.GetComponent<Image>().color = new Color(255f / 255f, 120f / 255f, 170f / 255f);
                    break;
                case 4:
                case 5:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 14:
                case 16:
                case 18:
                case 23:
                case 25:
                case 26:
                case 31:
                case 34:
                case 38:
                case 41:
                case 42:
                case 44:
                case 49:
                case 51:
                case 58:
                case 64:
                case 66:
                case 69:
                case 74:
                case 75:
                case 80:
                    // Same byte-to-unit scaling: (2, 134, 84) becomes about (0.008, 0.525, 0.329).
                    go.GetComponent<Image>().color = new Color(2f / 255f, 134f / 255f, 84f / 255f);
                    break;
                case 13:
                case 17:
                case 19:
                case 27:
                case 32:
                case 46:
                case 47:
                case 54:
                case 78:
                    // Uses Unity's built-in gray constant rather than a scaled RGB triple.
                    go.GetComponent<Image>().color = Color.gray;
                    break;
                case 82:
                    // Only index 82 gets yellow, and the same index also gets its own fixed label
                    // below.
                    go.GetComponent<Image>().color = Color.yellow;
                    break;
            }

            // The two end squares, 0 and 82, get fixed names. Every other square shows its own
            // index, so the number on screen matches its position in listGridTF.
            if (i == 0)
            {
                go.GetComponentInChildren<Text>().text = "大唐";
            }
            else if (i == 82)
            {
                go.GetComponentInChildren<Text>().text = "灵山";
            }
            else
            {
                // GetComponentInChildren checks the root first and then its children, and writes
                // to the first Text it finds.
                go.GetComponentInChildren<Text>().text = i.ToString();
            }

            #region 格子位置
            //第1行 i=0~12
            if (i < 13)
            {
                // Rows snake. Each row starts 100 units above the x where the previous row ended
                // and runs the opposite way. Row 1 runs right to left: i=0 at x=350, i=12 at
                // 350-1200 = -850, with y=-450.
                go.transform.localPosition = new Vector3(350 - i * 100, -450);
            }
            //第2行 i=13~24
            else if (i < 25)
            {
                // Row 2 picks up at x=-850 and runs right: i=13 at -850, i=24 at -850+1100 = 250,
                // with y=-350.
                go.transform.localPosition = new Vector3(-850 + (i - 13) * 100, -350);
            }
            //第3行 i=25~35
            else if (i < 36)
            {
                // Row 3 starts at 250 and runs left: i=35 lands at 250-1000 = -750. Rows 1 to 9
                // each hold one square fewer than the row below.
                go.transform.localPosition = new Vector3(250 - (i - 25) * 100, -250);
            }
            //第4行 i=36~45
            else if (i < 46)
            {
                // Row 4 runs right from -750 to 150 at i=45.
                go.transform.localPosition = new Vector3(-750 + (i - 36) * 100, -150);
            }
            //第5行 i=46~54
            else if (i < 55)
            {
                // Row 5 runs left from 150 to -650 at i=54.
                go.transform.localPosition = new Vector3(150 - (i - 46) * 100, -50);
            }
            //第6行 i=55~62
            else if (i < 63)
            {
                // Row 6 runs right from -650 to 50 at i=62.
                go.transform.localPosition = new Vector3(-650 + (i - 55) * 100, 50);
            }
            //第7行 i=63~69
            else if (i < 70)
            {
                // Row 7 runs left from 50 to -550 at i=69.
                go.transform.localPosition = new Vector3(50 - (i - 63) * 100, 150);
            }
            //第8行 i=70~75
            else if (i < 76)
            {
                // Row 8 runs right from -550 to -50 at i=75.
                go.transform.localPosition = new Vector3(-550 + (i - 70) * 100, 250);
            }
            //第9行 i=76~80
            else if (i < 81)
            {
                // Row 9 runs left from -50 to -450 at i=80.
                go.transform.localPosition = new Vector3(-50 - (i - 76) * 100, 350);
            }
            //第10行 i=81~82
            else if (i < 83)
            {
                // Row 10 holds only two squares: i=81 at x=-450 and i=82 at x=-350, both at y=450.
                // The i < 83 test always holds here, because the loop stops at 82.
                go.transform.localPosition = new Vector3(-450 + (i - 81) * 100, 450);
            }
            #endregion

            // Added once per iteration after positioning, which keeps listGridTF[i] equal to
            // square i.
            listGridTF.Add(go.transform);

           
        }
    }

    /// <summary>
    /// Loads the TextAsset named SystemCard from a Resources folder and parses its text with
    /// Json.NET as a list of CardClass. The asset must exist and hold a JSON array whose fields map
    /// onto CardClass.
    /// </summary>
    private void AddCard()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("SystemCard");
        listSystemCard = JsonConvert.DeserializeObject<List<CardClass>>(textAsset.text);
    }

    /// <summary>
    /// 卡牌格文字显示.
    /// </summary>
    /// <param name="level"></param>
    /// <param name="str"></param>
    /// <param name="cardStr"></param>
    private void Typewriter(int level,string str,string cardStr)
    {
        // The colour is picked from the first character of cardStr. Every call in this file passes
        // a cardStr that begins with the side label built in RewardsAndPunishment. So the AI side,
        // whose label starts with 红, gets #FFB3B3, and the other side gets #B3C9FF.
        string color = "";
        // The empty-string test comes first so that cardStr[0] is never read on an empty string,
        // where it would throw IndexOutOfRangeException.
        if (cardStr == "")
        {
            cardStr = "敬请期待";
        }
        else if (cardStr[0] == '红')
        {
            color = "#FFB3B3";
        }
        else
        {
            color = "#B3C9FF";
        }
        // Unity rich text. The level number and event text are plain, and only the side's outcome
        // is wrapped in a color tag. For example, level 7 for the blue side yields the level-7
        // prefix, the event text, then the outcome in #B3C9FF.
        str = $"第{level}难，{str}<color={color}>{cardStr}</color>";
        // The finished line is handed to MessageManager's log. Typewriter changes no game state.
        MessageManager.instance.AddMessage(str);

    }
    /// <summary>
    /// Called with the piece that has just landed, using its playerPoint as the square index.
    /// Effects write to moveManager.NextPoint, to counters on moveManager.stateManager, or to the
    /// hands. Only cases 27 and 46 move transforms directly, through tweens.
    /// </summary>
    public void RewardsAndPunishment(MoveManager moveManager)
    {
        // Holds the card won on this landing. The block after the switch hands it out, so branches
        // that only log or penalise leave it null and nothing is given.
        CardClass cardC = null;
        string str = "";
        // Side label that starts every outcome message. It also decides the colour chosen in
        // Typewriter.
        if(moveManager.gameObject.tag=="AI") str = "红方";
        else str = "蓝方";

        // Square 0 and any value above 82 match no case. They get no effect and no message, but
        // the card, refresh and move steps after the switch still run.
        switch (moveManager.playerPoint)
        {
            case 1:
                // Backward effects only lower NextPoint; the check at the end sees it differ from
                // playerPoint and calls Movement. With NextPoint at 1 on entry, this gives 0, the
                // first square.
                moveManager.NextPoint--;
                Typewriter(moveManager.playerPoint,"金蝉遭贬，", str + "退回起点");
                break;
            case 2:
                Typewriter(moveManager.playerPoint, "出胎几杀，", str + "有惊无险");
                break;
            case 3:
                // The AI's hand is a list of CardClass data, so removing the entry is enough. The
                // player's hand holds GameObjects, which must also be destroyed.
                if (moveManager.gameObject.tag == "AI")
                {
                    if (AIManager.instance.listCard.Count > 0)
                    {
                        // Random.Range with ints excludes its upper bound, so with 4 cards num is
                        // 0 to 3. The Count > 0 guard matters because Range(0, 0) returns 0, and
                        // RemoveAt(0) on an empty list throws.
                        int num = UnityEngine.Random.Range(0, AIManager.instance.listCard.Count);
                        AIManager.instance.listCard.RemoveAt(num);
                    }
                }
                else
                {
                    if (CardBagManager.instance.listCard.Count > 0)
                    {
                        int num = UnityEngine.Random.Range(0, CardBagManager.instance.listCard.Count);
                        // Destroy runs before RemoveAt, while index num still points at the chosen
                        // card. Destroy takes effect later in the frame, so the reference is still
                        // usable on the next line.
                        Destroy(CardBagManager.instance.listCard[num]);
                        CardBagManager.instance.listCard.RemoveAt(num);
                    }
                }

                Typewriter(moveManager.playerPoint, "满月抛江，", str + "随机丢失一张卡牌");
                break;
            case 4:
                // Raises maxNumber on the mover's state manager by one. UpdateProperty and
                // UpdateAllState at the end of this method run after the change.
                moveManager.stateManager.maxNumber+=1;
                Typewriter(moveManager.playerPoint, "寻亲报冤，", str + "获得精力充沛1回合");
                break;
            case 5:
                // Range(1, 4) yields 1, 2 or 3 with equal odds, so each of the three gifts has a
                // one-in-three chance. Range(1, n+1) with one branch per value is the pattern used
                // by every random case below.
                int num1 = UnityEngine.Random.Range(1, 4);
                if (num1 == 1)
                {
                    // Find returns the first card with a matching id. The card is only recorded in
                    // cardC here and is given out after the switch.
                    cardC = listSystemCard.Find(it => it.id.Equals(2001));
                    Typewriter(moveManager.playerPoint, "出城逢虎", str + "获得唐王赠礼兵器卡" + cardC.title);
                }
                else if (num1 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(3001));
                    Typewriter(moveManager.playerPoint, "出城逢虎", str + "获得唐王赠礼坐骑卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4009));
                    Typewriter(moveManager.playerPoint, "出城逢虎，", str + "获得唐王赠礼宝物卡" + cardC.title);
                }
                
                break;
            case 6:
                // shackles, rest, build and ignite are counters that cases add turns to. They
                // accumulate: landing here while already bound for 1 turn leaves shackles at 2.
                moveManager.stateManager.shackles += 1;
                Typewriter(moveManager.playerPoint, "落坑折从，", str +"被野牛精、熊罴精、老虎精逮住，束缚一回合");
                break;
            case 7:
                cardC = listSystemCard.Find(it => it.id.Equals(2002));
                Typewriter(moveManager.playerPoint, "双叉岭上，", str + "再遇老虎，但被刘伯钦相救，获得兵器卡" + cardC.title);
                break;
            case 8:
                // Range(1, 6) yields 1 to 5. The checks for 4 and 5 are plain ifs rather than
                // else-ifs, but num2 holds one value, so exactly one branch runs.
                int num2 = UnityEngine.Random.Range(1, 6);
                if (num2 == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(1001));
                    Typewriter(moveManager.playerPoint, "两界山头，", str + "收服孙悟空，获得法术卡" + cardC.title);
                }
                else if (num2 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4016));
                    Typewriter(moveManager.playerPoint, "两界山头，", str + "收服孙悟空，获得宝物卡" + cardC.title);
                }
                else if (num2 == 3)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2004));
                    Typewriter(moveManager.playerPoint, "两界山头，", str + "收服孙悟空，获得兵器卡" + cardC.title);
                }
                if(num2==4)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(1005));
                    Typewriter(moveManager.playerPoint, "两界山头，", str + "收服孙悟空，获得法术卡" + cardC.title);
                }
                if(num2==5)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(1006));
                    Typewriter(moveManager.playerPoint, "两界山头，", str + "收服孙悟空，获得法术卡" + cardC.title);
                }
                break;
            case 9:
                // Range(1, 3) returns only 1 or 2, giving an even split between the two cards. The
                // same 50/50 test recurs in cases 11, 17, 22, 23, 41, 44, 47, 66, 68 and 78.
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(3002));
                    Typewriter(moveManager.playerPoint, "陡涧换马，", str + "鹰愁涧收服小白龙，获得坐骑卡" + cardC.title);
                }
                else 
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(1003));
                    Typewriter(moveManager.playerPoint, "陡涧换马，", str + "鹰愁涧收服小白龙，获得法术卡" + cardC.title);
                }
                    

                break;
            case 10:
                cardC = listSystemCard.Find(it => it.id.Equals(4018));
                Typewriter(moveManager.playerPoint, "夜被火烧，", str + "获得宝物卡" + cardC.title);
                break;
            case 11:
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4017));
                    Typewriter(moveManager.playerPoint, "失却袈裟，", str + "收服黑熊精，获得宝物卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2003));
                    Typewriter(moveManager.playerPoint, "失却袈裟，", str + "收服黑熊精，获得兵器卡" + cardC.title);
                }
                break;
            case 12:
                cardC = listSystemCard.Find(it => it.id.Equals(2005));
                Typewriter(moveManager.playerPoint, "收降八戒，", str + "获得兵器卡" + cardC.title);
                break;
            case 13:
                // Three outcomes, each one in three: bound for a turn, hit by the wind, or a card.
                int num3 = UnityEngine.Random.Range(1, 4);
                if (num3 == 1)
                {
                    moveManager.stateManager.shackles++;
                    Typewriter(moveManager.playerPoint, "黄风怪阻，", str + "被虎先锋抓走，束缚1回合");
                }
                else if (num3 == 2)
                {
                    // A positive calmingWind count absorbs the hit and is used up by one. Only
                    // with none left does the piece fall back 6 squares and gain 2 turns of build.
                    if (moveManager.stateManager.calmingWind > 0)
                    {
                        moveManager.stateManager.calmingWind--;
                        Typewriter(moveManager.playerPoint, "黄风怪阻，", str + "抵挡了黄风怪的三昧神风攻击");
                    }
                    else
                    {
                        // With NextPoint at 13 on entry this becomes 7, which makes the final
                        // check call Movement.
                        moveManager.NextPoint -= 6;
                        moveManager.stateManager.build += 2;
                        Typewriter(moveManager.playerPoint, "黄风怪阻，", str + "受到黄风怪的三昧神风攻击，退6格并失明2回合");
                    }
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4019));
                    Typewriter(moveManager.playerPoint, "黄风怪阻", str + "获得护法伽蓝赠送的宝物卡" + cardC.title);
                }

                break;
            case 14:
                // Four equal outcomes; the else catches the value 4. Card 2013 is also offered on
                // square 44, and 4010 on square 47.
                int num4 = UnityEngine.Random.Range(1, 5);
                if (num4 == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2010));
                    Typewriter(moveManager.playerPoint, "请求灵吉，", str + "请灵吉菩萨收复黄风怪，获得兵器卡" + cardC.title);
                }
                else if (num4 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(1004));
                    Typewriter(moveManager.playerPoint, "请求灵吉，", str + "请灵吉菩萨收复黄风怪，获得法术卡" + cardC.title);
                }
                else if (num4 == 3)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2013));
                    Typewriter(moveManager.playerPoint, "请求灵吉，", str + "请灵吉菩萨收复黄风怪，获得兵器卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4010));
                    Typewriter(moveManager.playerPoint, "请求灵吉，", str + "请灵吉菩萨收复黄风怪，获得宝物卡" + cardC.title);
                }

                break;

            case 15:
                // rest also accumulates. Square 55 adds 2 and square 68 may add 3.
                moveManager.stateManager.rest++;
                Typewriter(moveManager.playerPoint, "流沙难渡，", str + "过不了流沙河，休息1回合");
                break;
            case 16:
                cardC = listSystemCard.Find(it => it.id.Equals(2006));
                Typewriter(moveManager.playerPoint, "收得沙僧，", str + "获得兵器卡" + cardC.title);
                break;
            case 17:
                // Even split between no effect and one turn of shackles.
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    Typewriter(moveManager.playerPoint, "四圣显化，", str + "通过四位菩萨的测试，有惊无险");
                }
                else
                {
                    moveManager.stateManager.shackles++;
                    Typewriter(moveManager.playerPoint, "四圣显化，", str + "未通过四位菩萨的测试，束缚1回合");
                }
                
                break;
            case 18:
                cardC = listSystemCard.Find(it => it.id.Equals(4003));
                Typewriter(moveManager.playerPoint, "五庄观中，", str + "获得宝物卡" + cardC.title);
                break;
            case 19:
                // Seven equal outcomes from Range(1, 8), which gives 1 to 7; the final else covers
                // 7. Card 4003 here is also the fixed reward of square 18.
                int num5 = UnityEngine.Random.Range(1, 8);
                if (num5 == 1)
                {
                    moveManager.stateManager.shackles++;
                    Typewriter(moveManager.playerPoint, "难活人参，", str + "偷吃人参果被逮住，束缚1回合");
                }
                else if(num5==2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(1007));
                    Typewriter(moveManager.playerPoint, "难活人参，", str + "获得法术卡" + cardC.title);
                }
                else if (num5 == 3)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(1008));
                    Typewriter(moveManager.playerPoint, "难活人参，", str + "获得法术卡" + cardC.title);
                }
                else if (num5 == 4)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(1009));
                    Typewriter(moveManager.playerPoint, "难活人参，", str + "获得法术卡" + cardC.title);
                }
                else if (num5 == 5)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2014));
                    Typewriter(moveManager.playerPoint, "难活人参，", str + "获得兵器卡" + cardC.title);
                }
                else if (num5 == 6)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4003));
                    Typewriter(moveManager.playerPoint, "难活人参，", str + "获得宝物卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4001));
                    Typewriter(moveManager.playerPoint, "难活人参，", str + "求观音菩萨救活人参果树，获得宝物卡" + cardC.title);
                }

                break;
            case 20:
                // When NextPoint still equals 20 on entry, subtracting 20 lands on 0, the first
                // square.
                moveManager.NextPoint -= 20;
                Typewriter(moveManager.playerPoint, "贬退心猿，", str + "三打白骨精后遭贬，退回起点");
                break;
            case 21:
                moveManager.stateManager.shackles++;
                Typewriter(moveManager.playerPoint, "黑松林失散，", str + "误撞走入黄袍怪洞府，束缚1回合");
                break;
            case 22:
                if(UnityEngine.Random.Range(1, 3) == 1)
                {
                    // Falls back 2 squares; the other half of the split binds the mover for a turn
                    // instead.
                    moveManager.NextPoint -= 2;
                    Typewriter(moveManager.playerPoint, "宝象国捎书，", str + "与黄风怪战斗不敌逃跑，向后退2格");
                }
                else
                {
                    moveManager.stateManager.shackles++;
                    Typewriter(moveManager.playerPoint, "宝象国捎书，", str + "与黄风怪战斗不敌被俘，束缚1回合");
                }
                break;
            case 23:
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4020));
                    Typewriter(moveManager.playerPoint, "金銮殿变虎，", str + "解救唐僧获得宝物卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2015));
                    Typewriter(moveManager.playerPoint, "金銮殿变虎，", str + "解救唐僧获得武器卡" + cardC.title);
                }
                break;
            case 24:
                // Adds two turns of shackles at once. Square 54 can add three.
                moveManager.stateManager.shackles+=2;
                Typewriter(moveManager.playerPoint, "平顶山逢魔，", str + "被金角大王和银角大王抓走束缚2回合");
                break;
            case 25:
                // Six equal outcomes, 1 to 6, each giving a different card.
                int num6 = UnityEngine.Random.Range(1, 7);
                if (num6 == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4005));
                    Typewriter(moveManager.playerPoint, "莲花洞高悬，", str + "请太上老君收服金角、银角，获得宝物卡" + cardC.title);
                }
                else if (num6 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4006));
                    Typewriter(moveManager.playerPoint, "莲花洞高悬，", str + "请太上老君收服金角、银角，获得宝物卡" + cardC.title);
                }
                else if (num6 == 3)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4008));
                    Typewriter(moveManager.playerPoint, "莲花洞高悬，", str + "请太上老君收服金角、银角，获得宝物卡" + cardC.title);
                }
                else if (num6 == 4)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4021));
                    Typewriter(moveManager.playerPoint, "莲花洞高悬，", str + "请太上老君收服金角、银角，获得宝物卡" + cardC.title);
                }
                else if(num6==5)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2016));
                    Typewriter(moveManager.playerPoint, "莲花洞高悬，", str + "请太上老君收服金角、银角，获得兵器卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(1010));
                    Typewriter(moveManager.playerPoint, "莲花洞高悬，", str + "请太上老君收服金角、银角，获得法术卡" + cardC.title);
                }
                break;
            case 26:
                cardC = listSystemCard.Find(it => it.id.Equals(4011));
                Typewriter(moveManager.playerPoint, "乌鸡国救主，", str + "获得宝物卡" + cardC.title);
                break;
            case 27:
                // Only the first of the three outcomes moves a piece; the other two give a card.
                int num7 = UnityEngine.Random.Range(1, 4);
                if (num7 == 1)
                {
                    Typewriter(moveManager.playerPoint, "被魔化身，", str + "被狮子精模仿了相貌，将对方位置变的和你一样");

                    // This moves the opponent, not the mover. The opponent's playerPoint and
                    // NextPoint are both set to 27 so that its own move check sees nothing
                    // pending. Its transform then tweens over one second, linearly, to the mover's
                    // current position.
                    if (moveManager.gameObject.tag == "AI")
                    {
                        // Each FindWithTag call returns the first active object with that tag, so
                        // one active piece per tag is expected.
                        GameObject.FindWithTag("Player").GetComponent<MoveManager>().playerPoint = 27;
                        GameObject.FindWithTag("Player").GetComponent<MoveManager>().NextPoint = 27;
                        GameObject.FindWithTag("Player").transform.DOMove(moveManager.gameObject.transform.position, 1).SetEase(Ease.Linear);
                    }
                    else
                    {
                        GameObject.FindWithTag("AI").GetComponent<MoveManager>().playerPoint = 27;
                        GameObject.FindWithTag("AI").GetComponent<MoveManager>().NextPoint = 27;
                        GameObject.FindWithTag("AI").transform.DOMove(moveManager.gameObject.transform.position, 1).SetEase(Ease.Linear);
                    }
                }
                else if (num7 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(3006));
                    Typewriter(moveManager.playerPoint, "被魔化身，", str + "请文殊菩萨收服青毛狮子怪，获得坐骑卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2019));
                    Typewriter(moveManager.playerPoint, "被魔化身，", str + "请文殊菩萨收服青毛狮子怪，获得兵器卡" + cardC.title);
                }

                break;
            case 28:
                Typewriter(moveManager.playerPoint, "号山逢怪，", str + "有惊无险");
                break;
            case 29:
                moveManager.stateManager.shackles++;
                Typewriter(moveManager.playerPoint, "风摄圣僧，", str + "束缚1回合");
                break;
            case 30:
                // Adds three turns of ignite in one step, stacking on any turns already left.
                moveManager.stateManager.ignite += 3;
                Typewriter(moveManager.playerPoint, "心猿遭害，", str + "受到红孩儿三昧真火攻击，点燃3回合");
                break;
            case 31:
                // Four equal outcomes, 1 to 4; the else covers 4.
                int num8 = UnityEngine.Random.Range(1, 5);
                if (num8 == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(1002));
                    Typewriter(moveManager.playerPoint, "请圣降妖，", str + "获得法术卡" + cardC.title);
                }
                else if (num8 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4015));
                    Typewriter(moveManager.playerPoint, "请圣降妖，", str + "获得宝物卡" + cardC.title);
                }
                else if (num8 == 3)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2020));
                    Typewriter(moveManager.playerPoint, "请圣降妖，", str + "获得兵器卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2011));
                    Typewriter(moveManager.playerPoint, "请圣降妖，", str + "获得兵器卡" + cardC.title);
                }
                break;
            case 32:
                // Even thirds: bound for a turn, or one of two cards.
                int num9 = UnityEngine.Random.Range(1, 4);
                if (num9 == 1)
                {
                    moveManager.stateManager.shackles++;
                    Typewriter(moveManager.playerPoint, "黑河沉没，", str + "被鼍龙抓到水府，束缚1回合");
                }
                else if (num9 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2021));
                    Typewriter(moveManager.playerPoint, "黑河沉没，", str + "请摩昂太子收服鼍龙，获得兵器卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2022));
                    Typewriter(moveManager.playerPoint, "黑河沉没，", str + "请摩昂太子收服鼍龙，获得兵器卡" + cardC.title);
                }
                break;
            case 33:
                Typewriter(moveManager.playerPoint, "搬运车迟，", str + "有惊无险");
                break;
            case 34:
                int num10 = UnityEngine.Random.Range(1, 4);
                if (num10 == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4012));
                    Typewriter(moveManager.playerPoint, "大赌输赢，", str + "车迟国斗法，获得宝物卡" + cardC.title);
                }
                else if (num10 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4013));
                    Typewriter(moveManager.playerPoint, "大赌输赢，", str + "车迟国斗法，获得宝物卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4014));
                    Typewriter(moveManager.playerPoint, "大赌输赢，", str + "车迟国斗法，获得宝物卡" + cardC.title);
                }
                break;
            case 35:
                Typewriter(moveManager.playerPoint, "祛道兴僧，", str + "击败虎力、鹿力、羊力大仙，有惊无险");
                break;
            case 36:
                moveManager.stateManager.rest++;
                Typewriter(moveManager.playerPoint, "路逢大水，", str + "路遇通天河受阻，休息1回合");
                break;
            case 37:
                moveManager.stateManager.shackles++;
                Typewriter(moveManager.playerPoint, "身落天河，", str + "被灵感大王用计落到通天河里被束缚1回合");
                break;
            case 38:
                cardC = listSystemCard.Find(it => it.id.Equals(2012));
                Typewriter(moveManager.playerPoint, "鱼篮现身，", str + "收服金鱼精，获得武器卡" + cardC.title);
                break;
            case 39:
                // Clears only the equipped weapon slot on the state manager. Cards in hand are
                // untouched, unlike on square 40.
                moveManager.stateManager.weaponC = null;
                Typewriter(moveManager.playerPoint, "金兜山遇怪，", str + "装备的武器被青牛怪用金刚琢套走");
                break;
            case 40:
                // Square 40 clears the equipped weapon and also strips every weapon card from the
                // mover's hand.
                moveManager.stateManager.weaponC = null;

                if (moveManager.gameObject.tag == "AI")
                {
                    if (AIManager.instance.listCard.Count > 0)
                    {
                        // Matches are gathered first and removed in a second loop, because
                        // removing from a List inside its own foreach throws
                        // InvalidOperationException.
                        List<CardClass> listRemove = new List<CardClass> ();
                        foreach (var item in AIManager.instance.listCard)
                        {
                            // Weapon cards are recognised by comparing cardType with the name
                            // string of CardType.weapon.
                            if (item.cardType == CardType.weapon.ToString())
                            {
                                listRemove.Add(item);
                            }
                        }
                        foreach (var item in listRemove)
                        {
                            AIManager.instance.listCard.Remove(item);
                        }
                        listRemove.Clear();
                       
                    }
                }
                else
                {
                    if (CardBagManager.instance.listCard.Count > 0)
                    {
                        List<GameObject> listDestroy = new List<GameObject>();
                        foreach (var item in CardBagManager.instance.listCard)
                        {
                            // Player cards are GameObjects, so their card data is read through the
                            // CardManager component.
                            if (item.GetComponent<CardManager>().cardC.cardType == CardType.weapon.ToString())
                            {
                                listDestroy.Add(item);
                            }
                        }
                        foreach (var item in listDestroy)
                        {
                            CardBagManager.instance.listCard.Remove(item);
                            // Each object is removed from the bag list before it is destroyed, so
                            // the list no longer refers to an object that is about to go away.
                            Destroy(item);
                        }
                        listDestroy.Clear();
                    }
                }

                Typewriter(moveManager.playerPoint, "普天神难伏，", str + "请众神相助，但所有的武器都被青牛怪用金刚琢套走");
                break;
            case 41:
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4004));
                    Typewriter(moveManager.playerPoint, "问佛根源，", str + "请老上老君收服青牛怪，获得宝物卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(3003));
                    Typewriter(moveManager.playerPoint, "问佛根源，", str + "请老上老君收服青牛怪，获得坐骑卡" + cardC.title);
                }
                break;
            case 42:
                cardC = listSystemCard.Find(it => it.id.Equals(2017));
                Typewriter(moveManager.playerPoint, "吃水遭毒，", str + "打跑如意真仙，获得兵器卡" + cardC.title);
                break;

            case 43:
                moveManager.stateManager.rest++;
                Typewriter(moveManager.playerPoint, "西梁国留婚，", str + "被女儿国国王留婚，休息1回合");
                break;
            case 44:
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2013));
                    Typewriter(moveManager.playerPoint, "琵琶洞受苦，", str + "请昴日星官收服蝎子精，获得兵器卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(1013));
                    Typewriter(moveManager.playerPoint, "琵琶洞受苦，", str + "请昴日星官收服蝎子精，获得法术卡" + cardC.title);
                }
                break;
            case 45:
                // Six squares back, the same distance as the wind hit on square 13, but with no
                // calmingWind check.
                moveManager.NextPoint -= 6;
                Typewriter(moveManager.playerPoint, "再贬心猿，", str + "又被唐僧赶走，退6格。");
                break;
            case 46:
                // Even thirds: swap places with the opponent, or one of two cards.
                int num11 = UnityEngine.Random.Range(1, 4);
                if (num11 == 1)
                {
                    // Both world positions are read before either tween starts, so each piece
                    // heads toward where the other stood, not toward a point already in motion.
                    Vector2 vec1 = GameObject.FindGameObjectWithTag("Player").transform.position;
                    Vector2 vec2 = GameObject.FindGameObjectWithTag("AI").transform.position;
                    GameObject.FindGameObjectWithTag("Player").transform.DOMove(vec2, 1).SetEase(Ease.Linear);
                    GameObject.FindGameObjectWithTag("AI").transform.DOMove(vec1, 1).SetEase(Ease.Linear);

                    // Holds the player's square so the two playerPoint values can be swapped. For
                    // example, player on 46 and AI on 30 end as player 30 and AI 46.
                    int num = GameObject.FindGameObjectWithTag("Player").GetComponent<MoveManager>().playerPoint;
               
                    GameObject.FindGameObjectWithTag("Player").GetComponent<MoveManager>().playerPoint = GameObject.FindGameObjectWithTag("AI").GetComponent<MoveManager>().playerPoint;

                    GameObject.FindGameObjectWithTag("AI").GetComponent<MoveManager>().playerPoint = num;
                    
                    // NextPoint is then set to the new playerPoint on both sides. The mover's
                    // final check therefore finds nothing pending and only refreshes sprites.
                    GameObject.FindGameObjectWithTag("Player").GetComponent<MoveManager>().NextPoint = GameObject.FindGameObjectWithTag("Player").GetComponent<MoveManager>().playerPoint;
                    GameObject.FindGameObjectWithTag("AI").GetComponent<MoveManager>().NextPoint = GameObject.FindGameObjectWithTag("AI").GetComponent<MoveManager>().playerPoint;

                    // playerPoint has been swapped by now, so the message names square 46 itself.
                    Typewriter(46, "难辨猕猴，", str + "求众神辨认真假美猴王，与对方交换位置");
                }
                else if (num11 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2018));
                    Typewriter(moveManager.playerPoint, "难辨猕猴，", str + "请如来佛祖降服六耳猕猴，获得兵器卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4022));
                    Typewriter(moveManager.playerPoint, "难辨猕猴，", str + "请如来佛祖降服六耳猕猴，获得宝物卡" + cardC.title);
                }
                break;
            case 47:
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    // calmingWind is spent here too, and a hit costs 8 squares with no build
                    // added.
                    if (moveManager.stateManager.calmingWind > 0)
                    {
                        moveManager.stateManager.calmingWind--;
                        Typewriter(moveManager.playerPoint, "路阻火焰山，", str + "抵挡了铁山公主的芭蕉扇(阴)攻击");
                    }
                    else
                    {
                        moveManager.NextPoint -= 8;
                        Typewriter(moveManager.playerPoint, "路阻火焰山，", str + "被铁山公主用芭蕉扇(阴)攻击，退8格");
                    }
                    
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4010));
                    Typewriter(moveManager.playerPoint, "路阻火焰山，", str + "向灵吉菩萨求助，获得宝物卡" + cardC.title);
                }
                break;
            case 48:
                Typewriter(moveManager.playerPoint, "求取芭蕉扇，", str + "有惊无险");
                break;
            case 49:
                // Five equal outcomes, 1 to 5; the else covers 5.
                int num12 = UnityEngine.Random.Range(1, 6);
                if (num12 == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4007));
                    Typewriter(moveManager.playerPoint, "收缚魔王，", str + "打败牛魔王，获得宝物卡" + cardC.title);
                }
                else if (num12 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2023));
                    Typewriter(moveManager.playerPoint, "收缚魔王，", str + "打败牛魔王，获得兵器卡" + cardC.title);
                }
                else if (num12 == 3)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2024));
                    Typewriter(moveManager.playerPoint, "收缚魔王，", str + "请哪吒三太子相助，获得兵器卡" + cardC.title);
                }
                else if (num12 == 4)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2025));
                    Typewriter(moveManager.playerPoint, "收缚魔王，", str + "请哪吒三太子相助，获得兵器卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(3005));
                    Typewriter(moveManager.playerPoint, "收缚魔王，", str + "打败牛魔王，获得坐骑卡" + cardC.title);
                }
                break;
            case 50:
                moveManager.stateManager.rest++;
                Typewriter(moveManager.playerPoint, "赛城扫塔，", str + "休息1回合");
                break;
            case 51:
                int num13 = UnityEngine.Random.Range(1, 4);
                if (num13 == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4002));
                    Typewriter(moveManager.playerPoint, "取宝救僧，", str + "打败九头虫，获得宝物卡" + cardC.title);
                }
                else if (num13 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4023));
                    Typewriter(moveManager.playerPoint, "取宝救僧，", str + "打败九头虫，获得宝物卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2026));
                    Typewriter(moveManager.playerPoint, "取宝救僧，", str + "打败九头虫，获得武器卡" + cardC.title);
                }
                break;
            case 52:
                moveManager.stateManager.shackles++;
                Typewriter(moveManager.playerPoint, "棘林吟咏，", str + "被树精们抓走，束缚1回合");
                break;
            case 53:
                moveManager.stateManager.shackles++;
                Typewriter(moveManager.playerPoint, "小雷音遇难，", str + "被黄眉大王抓住，束缚1回合");
                break;
            case 54:
                // Four equal outcomes. Only the value 1 is a penalty: three turns of shackles at
                // once.
                int num14 = UnityEngine.Random.Range(1, 5);
                if (num14 == 1)
                {
                    moveManager.stateManager.shackles += 3;
                    Typewriter(moveManager.playerPoint, "诸天神遭困，", str + "请诸神相助却被抓走，束缚3回合");
                }
                else if (num14 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4024));
                    Typewriter(moveManager.playerPoint, "诸天神遭困，", str + "请弥勒佛祖收服黄眉大王，获得宝物卡" + cardC.title);
                }
                else if (num14 == 3)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4025));
                    Typewriter(moveManager.playerPoint, "诸天神遭困，", str + "请弥勒佛祖收服黄眉大王，获得宝物卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2027));
                    Typewriter(moveManager.playerPoint, "诸天神遭困，", str + "请弥勒佛祖收服黄眉大王，获得兵器卡" + cardC.title);
                }
                break;
            case 55:
                // Two turns of rest at once, added to any turns already left.
                moveManager.stateManager.rest += 2;
                Typewriter(moveManager.playerPoint, "稀柿衕秽阻，", str + "原地休息2回合");
                break;
            case 56:
                moveManager.stateManager.rest++;
                Typewriter(moveManager.playerPoint, "朱紫国行医，", str + "原地休息1回合");
                break;
            case 57:

                Typewriter(moveManager.playerPoint, "拯救疲癃，", str + "有惊无险");

                break;
            case 58:
                int num15 = UnityEngine.Random.Range(1, 4);
                if (num15 == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(3007));
                    Typewriter(moveManager.playerPoint, "降妖取后，", str + "请观音菩萨收服赛太岁，获得坐骑卡" + cardC.title);
                }
                else if (num15 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2028));
                    Typewriter(moveManager.playerPoint, "降妖取后，", str + "请观音菩萨收服赛太岁，获得武器卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(4026));
                    Typewriter(moveManager.playerPoint, "降妖取后，", str + "请观音菩萨收服赛太岁，获得宝物卡" + cardC.title);
                }
                break;
            case 59:
                moveManager.stateManager.shackles++;
                Typewriter(moveManager.playerPoint, "七情迷没，", str + "遇到了蜘蛛精，被束缚1回合");
                break;
            case 60:
                Typewriter(moveManager.playerPoint, "多目遭伤，", str + "有惊无险");
                break;
            case 61:
                Typewriter(moveManager.playerPoint, "路阻狮驼，", str + "有惊无险");
                break;
            case 62:
                Typewriter(moveManager.playerPoint, "怪分三色，", str + "有惊无险");
                break;
            case 63:
                moveManager.stateManager.shackles++;
                Typewriter(moveManager.playerPoint, "城里遇灾，", str + "被狮驼国三个妖怪抓走，束缚1回合");
                break;
            case 64:
                // Range(1, 4) gives 1 to 3, and each value has a branch, so a card is always
                // chosen. Ids 2019 and 3006 are also the card rewards of square 27.
                int num16 = UnityEngine.Random.Range(1, 4);
                if (num16 == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2019));
                    Typewriter(moveManager.playerPoint, "请佛收魔，", str + "请如来佛祖收服狮驼国妖怪，获得兵器卡" + cardC.title);
                }
                else if (num16 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(3006));
                    Typewriter(moveManager.playerPoint, "请佛收魔，", str + "请如来佛祖收服狮驼国妖怪，获得坐骑卡" + cardC.title);
                }
                else if (num16 == 3)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(3008));
                    Typewriter(moveManager.playerPoint, "请佛收魔，", str + "请如来佛祖收服狮驼国妖怪，获得坐骑卡" + cardC.title);
                }
                break;
            case 65:
                Typewriter(moveManager.playerPoint, "比丘救子，", str + "有惊无险");
                break;
            case 66:
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2029));
                    Typewriter(moveManager.playerPoint, "辨认真邪，", str + "请南极仙翁收服白鹿精，获得兵器卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(3009));
                    Typewriter(moveManager.playerPoint, "辨认真邪，", str + "请南极仙翁收服白鹿精，获得坐骑卡" + cardC.title);
                }
                break;
            case 67:
                Typewriter(moveManager.playerPoint, "松林救怪，", str + "有惊无险");
                break;
            case 68:
                if(UnityEngine.Random.Range(1, 3) == 1)
                {
                    // Even split between three turns of rest and one turn of shackles.
                    moveManager.stateManager.rest += 3;
                    Typewriter(moveManager.playerPoint, "僧房卧病，", str + "大病三日，休息3回合");
                }
                else
                {
                    moveManager.stateManager.shackles++;
                    Typewriter(moveManager.playerPoint, "僧房卧病，", str + "被老鼠精抓走，束缚1回合");
                }
                break;
            case 69:
                cardC = listSystemCard.Find(it => it.id.Equals(2030));
                Typewriter(moveManager.playerPoint, "无底洞遭困，", str + "请托塔李天王和哪吒收服老鼠精，获得兵器卡" + cardC.title);
                break;
            case 70:
                Typewriter(moveManager.playerPoint, "灭法国难行，", str + "教训灭法国国王，有惊无险");
                break;
            case 71:
                Typewriter(moveManager.playerPoint, "隐雾山遇魔，", str + "打死豹子精，有惊无险");
                break;
            case 72:
                Typewriter(moveManager.playerPoint, "凤仙郡求雨，", str + "有惊无险");
                break;
            case 73:
                // Like square 39, this clears only the equipped weapon slot.
                moveManager.stateManager.weaponC = null;
                Typewriter(moveManager.playerPoint, "失落兵器，", str + "装备的兵器丢失");
                break;
            case 74:
                // Even thirds over cards 2004, 2005 and 2006, which are also offered on squares 8,
                // 12 and 16.
                int num17 = UnityEngine.Random.Range(1, 4);
                if (num17 == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2004));
                    Typewriter(moveManager.playerPoint, "会庆钉钯，", str + "大战黄狮精，获得兵器卡" + cardC.title);
                }
                else if (num17 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2005));
                    Typewriter(moveManager.playerPoint, "会庆钉钯，", str + "大战黄狮精，获得兵器卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2006));
                    Typewriter(moveManager.playerPoint, "会庆钉钯，", str + "大战黄狮精，获得兵器卡" + cardC.title);
                }
                break;
            case 75:
                // Four equal outcomes, 1 to 4; the else covers 4.
                int num18 = UnityEngine.Random.Range(1, 5);
                if (num18 == 1)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(3004));
                    Typewriter(moveManager.playerPoint, "竹节山遭难，", str + "请太乙天尊收服九头狮子，获得坐骑卡" + cardC.title);
                }
                else if (num18 == 2)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2007));
                    Typewriter(moveManager.playerPoint, "竹节山遭难，", str + "请太乙天尊收服九头狮子，获得兵器卡" + cardC.title);
                }
                else if (num18 == 3)
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2008));
                    Typewriter(moveManager.playerPoint, "竹节山遭难，", str + "请太乙天尊收服九头狮子，获得兵器卡" + cardC.title);
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2009));
                    Typewriter(moveManager.playerPoint, "竹节山遭难，", str + "请太乙天尊收服九头狮子，获得兵器卡" + cardC.title);
                }
                break;
            case 76:
                moveManager.stateManager.shackles++;
                Typewriter(moveManager.playerPoint, "玄英洞受苦，", str + "被犀牛精抓走，束缚1回合");
                break;
            case 77:
                Typewriter(moveManager.playerPoint, "赶捉犀牛，", str + "将三个犀牛精打杀，有惊无险");
                break;
            case 78:
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    moveManager.stateManager.shackles++;
                    Typewriter(moveManager.playerPoint, "天竺招婚，", str + "在天竺国被玉兔精抓走，束缚1回合");
                }
                else
                {
                    cardC = listSystemCard.Find(it => it.id.Equals(2031));
                    Typewriter(moveManager.playerPoint, "天竺招婚，", str + "请太阴星君和嫦娥收服玉兔精，获得兵器卡" + cardC.title);
                }
                break;
            case 79:
                Typewriter(moveManager.playerPoint, "铜台府监禁，", str + "帮助官府破案，有惊无险");
                break;
            case 80:
                // Any card in the catalogue at a uniform index. The exclusive upper bound of Range
                // keeps num19 below Count.
                int num19 = UnityEngine.Random.Range(0, instance.listSystemCard.Count);
                cardC = instance.listSystemCard[num19];
                Typewriter(moveManager.playerPoint, "凌云渡脱胎，", str + "脱胎换骨，获得一张随机卡牌" + cardC.title);
                break;
            case 81:
                // Same random card loss as on square 3, followed by a 10-square step back.
                if (moveManager.gameObject.tag == "AI")
                {
                    if (AIManager.instance.listCard.Count > 0)
                    {
                        int num = UnityEngine.Random.Range(0, AIManager.instance.listCard.Count);
                        AIManager.instance.listCard.RemoveAt(num);
                    }
                }
                else
                {
                    if (CardBagManager.instance.listCard.Count > 0)
                    {
                        int num = UnityEngine.Random.Range(0, CardBagManager.instance.listCard.Count);
                        Destroy(CardBagManager.instance.listCard[num]);
                        CardBagManager.instance.listCard.RemoveAt(num);
                    }
                }
                // Applied whether or not a card could be removed. With NextPoint at 81 on entry
                // this gives 71.
                moveManager.NextPoint -= 10;
                Typewriter(moveManager.playerPoint, "通天河遇鼋湿经书，", str + "退10格，并丢失一张卡牌");
                break;
            case 82:
                // Ends the game and names the mover's side. Execution still continues into the
                // card, refresh and move steps below, with cardC null.
                GameManager.instance.GameOver(str);
                break;
        }

        // Each branch that wins a card sets cardC, so this one block does all the handing out.
        if (cardC != null)
        {
            if (moveManager.gameObject.tag == "AI")
            {
                // The AI receives only the card id, through the AIManager on the mover's own
                // object rather than AIManager.instance.
                moveManager.gameObject.GetComponent<AIManager>().AddCard(cardC.id);
            }
            else
            {
                // The player receives the CardClass itself through the shared card bag.
                CardBagManager.instance.AddCard(cardC);
            }
        }
        // Runs after every effect, so counters and the weapon slot changed above are applied
        // before any follow-up move.
        moveManager.stateManager.UpdateProperty();
        moveManager.stateManager.UpdateAllState();

        // Cases 1, 13, 20, 22, 45, 47 and 81 lower NextPoint. When NextPoint equals playerPoint on
        // entry, those squares make this test true and start Movement.
        if (moveManager.playerPoint != moveManager.NextPoint)
        {
            moveManager.Movement();
        }
        else
        {
            // No move is pending, so this landing is finished and the sprites are refreshed.
            GameManager.instance.UpdateAllSprite();
        }
    }


}
