/*
 * Drives the on-screen board labels, the card catalogue and the effect of each landing square.
 * Awake registers the singleton, finds the InfoTX text child, lays out 83 numbered labels, then
 * loads the card list from a JSON resource. RewardsAndPunishment takes a PlayerMove, reads its
 * playerPoint, and may adjust NextPoint, shackles or the weapon slot, pick a card from
 * listSystemCard and print a message through Typewriter. It then calls UpdateState, hands over any
 * card, and either moves the piece again or calls OtherMove.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json;

public class MapManager : MonoBehaviour
{
    /// <summary>
    /// AddCard replaces this list wholesale with its deserialized list; every card lookup below
    /// searches it by title.
    /// </summary>
    public List<CardClass> listSystemCard= new List<CardClass>();
    public GameObject numberPfb;
    public static MapManager instance;
    Text infoTX;

    private void Awake()
    {
        //单例模式
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // InfoTX must be a direct child with exactly this name, because transform.Find with a
        // plain name does not search deeper levels.
        infoTX=transform.Find("InfoTX").GetComponent<Text>();
        // AddCard runs after AddMap, so listSystemCard is filled before any RewardsAndPunishment
        // call made after Awake.
        AddMap();
        AddCard();
    }
    void AddMap()
    {
        for (int i = 0; i < 83; i++)
        {
            GameObject temp = Instantiate(numberPfb, transform);
            // Square 0 and square 82 get fixed names instead of numbers; every other label shows
            // its index.
            if (i == 0)
            {
                temp.GetComponent<Text>().text = "大唐";
            }
            else if (i == 82)
            {
                temp.GetComponent<Text>().text = "灵山";
            }
            else
            {
                temp.GetComponent<Text>().text = i.ToString();
            }

            // The layout repeats GridManager.AddMap branch for branch, scaled by 108 local units
            // per square. For example, i = 10 gives (14 - 10) * 108 = 432, 216 here and (4, 2)
            // there.
            if (i < 7)
            {
                // First run: squares 0 to 6 sit on y = 0 at x = 0, 108, and so on up to 648.
                temp.transform.localPosition = new Vector3(i * 108, 0);
            }
            else if (i == 7)
            {
                temp.transform.localPosition = new Vector3(648, 108);
            }
            else if (i > 7 && i < 17)
            {
                // Square 8 maps to x = (14 - 8) * 108 = 648, directly above square 7, and the run
                // heads left to square 16 at -216.
                temp.transform.localPosition = new Vector3((14 - i) * 108, 216);

            }
            else if (i >= 17 && i < 21)
            {
                temp.transform.localPosition = new Vector3(-216, (18 - i) * 108);
            }
            else if (i >= 21 && i < 30)
            {
                temp.transform.localPosition = new Vector3((i - 22) * 108, -216);
            }
            else if (i >= 30 && i < 35)
            {
                temp.transform.localPosition = new Vector3(756, (i - 31) * 108);
            }
            else if (i >= 35 && i < 47)
            {
                temp.transform.localPosition = new Vector3((42 - i) * 108, 432);
            }
            else if (i >= 47 && i < 53)
            {
                temp.transform.localPosition = new Vector3(-432, (50 - i) * 108);
            }
            else if (i == 53)
            {
                // Square 53 is the single step between the x = -432 and x = -648 columns.
                temp.transform.localPosition = new Vector3(-540, -216);
            }
            else if (i >= 54 && i < 61)
            {
                temp.transform.localPosition = new Vector3(-648, (i - 56) * 108);
            }
            else if (i >= 61 && i < 69)
            {
                temp.transform.localPosition = new Vector3(-756, (65 - i) * 108);
            }
            else if (i >= 69)
            {
                // The last run starts at i = 69, x = (69 - 75) * 108 = -648, and ends at i = 82, x
                // = 756, y = -324.
                temp.transform.localPosition = new Vector3((i - 75) * 108, -324);
            }
        }
    }
    //添加卡片
    void AddCard()
    {
        //获取json文件
        TextAsset file= Resources.Load<TextAsset>("SystemCard");
        // The resource SystemCard must exist under a Resources folder as a TextAsset; its text is
        // parsed as a JSON array of CardClass objects.
        listSystemCard = JsonConvert.DeserializeObject<List<CardClass>>(file.text);
    }
    //打字机效果
    void Typewriter(int level, string str,string cardStr)
    {
        // An empty card suffix is replaced by a fixed placeholder text, so the highlighted part is
        // never blank.
        if(cardStr=="")
        {
            cardStr = "，敬请期待";
        }
        // Clearing first makes DOText type the message from an empty string instead of morphing
        // from the previous one.
        infoTX.text ="";
        // The message is the level number, then str, then cardStr wrapped in a yellow rich-text
        // color tag.
        str=string.Format("第{0}难，{1}<color=yellow>{2}</color>", level, str, cardStr);
        // Duration grows with length at 0.02 seconds per character, counting the tag characters
        // too; a 40-character string types in 0.8 seconds at a linear rate.
        infoTX.DOText(str, str.Length * 0.02F).SetEase(Ease.Linear);
    }
    //获得惩罚卡
    public void RewardsAndPunishment(PlayerMove playerMove)
    {
        // myCard stays null for squares that grant nothing. A Find with no matching title also
        // yields null, and then no card is added.
        CardClass myCard=null;
        // Only squares 1 to 81 have cases; square 0, 82 or any other value skips straight to the
        // shared tail below. The card-granting squares are the ones GridManager colors green, and
        // the pushback, shackle and weapon-loss squares are its red ones.
        switch (playerMove.playerPoint)
        {
            //金蝉遭贬退回起点
            case 1:playerMove.NextPoint--; 
                // Penalty squares move NextPoint back by a fixed count: 1 on square 1, 2 on 5, 3
                // on 20 and 30, 8 on 62, 6 on 75 and 10 on 81. The distance is relative to
                // whatever NextPoint held on entry.
                Typewriter(playerMove.playerPoint, "金蝉遭贬，", "退回起点");
                break;
            //出胎几杀
            case 2: Typewriter(playerMove.playerPoint, "出胎几杀", ""); break;
            //满月抛江
            case 3: Typewriter(playerMove.playerPoint, "满月抛江", ""); break;
            //寻亲报冤
            case 4: Typewriter(playerMove.playerPoint, "寻亲报冤","");break;
            //出城逢虎后退两格
            case 5:playerMove.NextPoint -= 2;
                Typewriter(playerMove.playerPoint, "出城逢虎，", "退2格");
                break;
            //落坑折从
            case 6: Typewriter(playerMove.playerPoint, "落坑折从","");break;
            //双叉岭上
            case 7: Typewriter(playerMove.playerPoint, "双叉岭上","");break;
            //两界山头收服孙悟空
            case 8:
                // Random.Range with int bounds excludes the upper bound, so this picks 1, 2 or 3
                // with equal chance, one per card.
                int SunWuKong = Random.Range(1, 4);
                if(SunWuKong==1)
                {
                    // Card titles must match the title field in the JSON exactly, including any
                    // suffix in angle brackets as on square 74.
                    myCard = listSystemCard.Find(it => it.title.Equals("筋斗云"));
                    Typewriter(playerMove.playerPoint, "两界山头，收服孙悟空，获得技能卡", "筋斗云");
                }
                else if(SunWuKong ==2)
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("大闹天宫"));
                    Typewriter(playerMove.playerPoint, "两界山头，收服孙悟空，获得技能卡", "大闹天宫");
                }
                else
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("金箍棒"));
                    Typewriter(playerMove.playerPoint, "两界山头，收服孙悟空，获得武器卡", "金箍棒");
                }
                break;
            //收得白龙马
            case 9: myCard = listSystemCard.Find(it => it.title.Equals("白龙马"));
                Typewriter(playerMove.playerPoint, "陡涧换马，鹰愁涧收服小白龙，获得坐骑卡", "白龙马");
                break;
            //夜被火烧
            case 10: Typewriter(playerMove.playerPoint, "夜被火烧", ""); break;
            //黑熊精偷取袈裟
            case 11: myCard = listSystemCard.Find(it => it.title.Equals("黑熊偷窃"));
                Typewriter(playerMove.playerPoint, "失却袈裟，黑熊精偷袈裟，获得技能卡", "黑熊偷窃");
                break;
            //八戒投降
            case 12:
                // Range(1, 3) yields 1 or 2, giving each of the two cards an even split here and
                // on squares 16, 24, 41 and 49.
                if (Random.Range(1, 3) == 1)
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("倒打一耙"));
                    Typewriter(playerMove.playerPoint, "收降八戒，获得技能卡", "倒打一耙");
                }
                else
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("九齿钉耙"));
                    Typewriter(playerMove.playerPoint, "收降八戒，获得武器卡", "九齿钉耙");
                }
                break;
            //黄风怪阻
            case 13: Typewriter(playerMove.playerPoint, "黄风怪阻","");break;
            //请求灵吉菩萨
            case 14: Typewriter(playerMove.playerPoint, "请求灵吉","");break;
            //流沙难渡
            case 15: Typewriter(playerMove.playerPoint, "流沙难渡","");break;
            case 16:
                if (Random.Range(1, 3) == 1)
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("流沙河"));
                    Typewriter(playerMove.playerPoint, "收得沙僧，获得技能卡", "流沙河");
                }
                else
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("降妖宝杖"));
                    Typewriter(playerMove.playerPoint, "收得沙僧，获得武器卡", "降妖宝杖");
                }
                break;
            //四圣显化
            case 17:Typewriter(playerMove.playerPoint, "四圣显化","");break;
            // Shackles add up with any already pending: squares 18, 30, 37, 59 and 78 add 1,
            // square 25 adds 2, and square 68 adds 3.
            case 18:playerMove.shackles++; myCard = listSystemCard.Find(it => it.title.Equals("人参果"));
                 Typewriter(playerMove.playerPoint, "五庄观中，偷吃人参果被逮住，束缚1回合，获得宝物卡", "人参果");
                break;
            //求羊脂玉净瓶
            case 19:  myCard = listSystemCard.Find(it => it.title.Equals("羊脂玉净瓶"));Typewriter(playerMove.playerPoint, "难活人参，求观音菩萨救活人参果树，获得宝物卡", "羊脂玉净瓶");
                break;
            //贬退心猿
            case 20:playerMove.NextPoint -= 3;
                Typewriter(playerMove.playerPoint, "贬退心猿，三打白骨精后贬退了孙悟空，", "退3格");
                break;
            case 21:Typewriter(playerMove.playerPoint, "黑松林失散","");break;
            case 22:Typewriter(playerMove.playerPoint, "宝象国捎书","");break;
            case 23:Typewriter(playerMove.playerPoint, "金銮殿变虎","");break;
            case 24:
                if (Random.Range(1, 3) == 1)
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("幌金绳"));
                    Typewriter(playerMove.playerPoint, "平顶山逢魔，获得宝物卡", "幌金绳");
                }
                else
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("紫金葫芦"));
                    Typewriter(playerMove.playerPoint, "平顶山逢魔，获得宝物卡", "紫金葫芦");
                }
                break;
            //困住唐僧和两侍者
            case 25:playerMove.shackles+=2; Typewriter(playerMove.playerPoint, "莲花洞高悬，被金角大王和银角大王", "束缚2回合");
                break;
            case 26: Typewriter(playerMove.playerPoint, "乌鸡国救主","");break;
            case 27: Typewriter(playerMove.playerPoint, "被魔化身","");break;
            case 28: Typewriter(playerMove.playerPoint, "号山逢怪","");break;
            case 29: Typewriter(playerMove.playerPoint, "风摄圣僧","");break;
            case 30:playerMove.NextPoint -= 3;playerMove.shackles++;
                Typewriter(playerMove.playerPoint, "心猿遭害，遭到红孩儿三昧真火的攻击，", "退3格并束缚1回合");
                break;
            case 31:Typewriter(playerMove.playerPoint, "请圣降妖","");break;
            case 32:Typewriter(playerMove.playerPoint, "黑河沉没","");break;
            case 33:Typewriter(playerMove.playerPoint, "搬运车迟","");break;
            case 34:Typewriter(playerMove.playerPoint, "大赌输赢","");break;
            case 35:Typewriter(playerMove.playerPoint, "祛道兴僧","");break;
            case 36:Typewriter(playerMove.playerPoint, "路逢大水","");break;
            case 37:playerMove.shackles++;Typewriter(playerMove.playerPoint, "身落天河，落到通天河里被", "束缚1回合");break;
            case 38:Typewriter(playerMove.playerPoint, "鱼篮现身","");break;
            // Square 39 grants no card; it empties cardBagManager.weaponCard and then calls
            // UpdateEquip.
            case 39:playerMove.cardBagManager.weaponCard =null;playerMove.cardBagManager.UpdateEquip();
                Typewriter(playerMove.playerPoint, "金兜山遇怪，装备的武器被青牛精", "用金刚琢套走");
                break;
            case 40:Typewriter(playerMove.playerPoint, "普天神难伏","");break;
            case 41:
                if (Random.Range(1, 3) == 1)
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("金刚琢"));
                    Typewriter(playerMove.playerPoint, "问佛根源，收服青牛怪，获得宝物卡", "金刚琢");
                }
                else
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("青牛"));
                    Typewriter(playerMove.playerPoint, "问佛根源，收服青牛怪，获得坐骑卡", "青牛");
                }
                break;
            case 42:Typewriter(playerMove.playerPoint, "吃水遭毒","");break;
            case 43:Typewriter(playerMove.playerPoint, "西梁国留婚","");break;
            case 44:Typewriter(playerMove.playerPoint, "琵琶洞受苦","");break;
            case 45:Typewriter(playerMove.playerPoint, "再贬心猿","");break;
            case 46:
                // Both start positions are captured before either tween starts, so each piece
                // glides for one second to where the other one stood.
                Vector2 tempPosition01 = GameObject.FindGameObjectWithTag("Player").transform.position;
                Vector2 tempPosition02 = GameObject.FindGameObjectWithTag("NPC").transform.position;
                // The position swap and the index swap are independent: the tweens move the
                // transforms over time, while playerPoint changes at once, before the tweens
                // finish.
                GameObject.FindGameObjectWithTag("Player").transform.DOMove(tempPosition02, 1).SetEase(Ease.Linear);
                GameObject.FindGameObjectWithTag("NPC").transform.DOMove(tempPosition01, 1).SetEase(Ease.Linear);
                // The board indices are swapped through tempNumber, then each NextPoint is set to
                // its new playerPoint. If playerMove is one of these two, the final comparison is
                // therefore equal and OtherMove runs instead of a walk.
                int tempNumber = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>().playerPoint;
                GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>().playerPoint = GameObject.FindGameObjectWithTag("NPC").GetComponent<PlayerMove>().playerPoint;
                GameObject.FindGameObjectWithTag("NPC").GetComponent<PlayerMove>().playerPoint = tempNumber;
                GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>().NextPoint = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>().playerPoint;
                GameObject.FindGameObjectWithTag("NPC").GetComponent<PlayerMove>().NextPoint = GameObject.FindGameObjectWithTag("NPC").GetComponent<PlayerMove>().playerPoint;
                // playerPoint has been swapped by now, so the message names square 46 itself.
                Typewriter(46, "难辨猕猴，求众神辨认真假美猴王，", "与对方交换位置");
                break;
            case 47:Typewriter(playerMove.playerPoint, "路阻火焰山","");break;
            case 48:Typewriter(playerMove.playerPoint, "求取芭蕉扇","");break;
            case 49:
                if (Random.Range(1, 3) == 1)
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("芭蕉扇"));
                    Typewriter(playerMove.playerPoint, "收缚魔王，打败牛魔王，获得宝物卡", "芭蕉扇");
                }
                else
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("避水金晶兽"));
                    Typewriter(playerMove.playerPoint, "收缚魔王，打败牛魔王，获得坐骑卡", "避水金晶兽");
                }
                break;
            case 50:Typewriter(playerMove.playerPoint, "赛城扫塔","");break;
            case 51: myCard = listSystemCard.Find(it => it.title.Equals("佛光舍利子"));
                Typewriter(playerMove.playerPoint, "取宝救僧，获得宝物卡", "佛光舍利子");
                break;
            case 52: Typewriter(playerMove.playerPoint, "棘林吟咏","");break;
            case 53: Typewriter(playerMove.playerPoint, "小雷音遇难","");break;
            case 54: Typewriter(playerMove.playerPoint, "诸天神遭困","");break;
            case 55: Typewriter(playerMove.playerPoint, "稀柿衕秽阻","");break;
            case 56: Typewriter(playerMove.playerPoint, "朱紫国行医","");break;
            case 57: Typewriter(playerMove.playerPoint, "拯救疲癃","");break;
            case 58: Typewriter(playerMove.playerPoint, "降妖取后","");break;
            case 59:playerMove.shackles++;Typewriter(playerMove.playerPoint, "七情迷没，遇到了蜘蛛精，被", "束缚1回合");break;
            case 60: Typewriter(playerMove.playerPoint, "多目遭伤","");break;
            case 61: Typewriter(playerMove.playerPoint, "路阻狮驼","");break;
            case 62:playerMove.NextPoint -= 8;Typewriter(playerMove.playerPoint, "怪分三色，大战狮驼岭三兄弟，", "退8格");break;
            case 63: Typewriter(playerMove.playerPoint, "城里遇灾","");break;
            case 64: Typewriter(playerMove.playerPoint, "请佛收魔","");break;
            case 65: Typewriter(playerMove.playerPoint, "比丘救子","");break;
            case 66: Typewriter(playerMove.playerPoint, "辨认真邪","");break;
            case 67: Typewriter(playerMove.playerPoint, "松林救怪","");break;
            case 68:playerMove.shackles+=3;Typewriter(playerMove.playerPoint, "僧房卧病，唐僧大病三日，", "原地休息3回合");break;
            case 69: Typewriter(playerMove.playerPoint, "无底洞遭困","");break;
            case 70: Typewriter(playerMove.playerPoint, "灭法国难行","");break;
            case 71: Typewriter(playerMove.playerPoint, "隐雾山遇魔","");break;
            case 72: Typewriter(playerMove.playerPoint, "凤仙郡求雨","");break;
            case 73: Typewriter(playerMove.playerPoint, "失落兵器","");break;
            case 74:
                // Square 74 picks one of three replica weapons with equal chance, like square 8.
                int weapon = Random.Range(1, 4);
                if(weapon == 1)
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("金箍棒<仿>"));
                    Typewriter(playerMove.playerPoint, "会庆钉钯，大战黄狮精，获得武器卡", "金箍棒<仿>");
                }
                else if(weapon == 2)
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("九齿钉耙<仿>"));
                    Typewriter(playerMove.playerPoint, "会庆钉钯，大战黄狮精，获得武器卡", "九齿钉耙<仿>");
                }
                else
                {
                    myCard = listSystemCard.Find(it => it.title.Equals("降妖宝杖<仿>"));
                    Typewriter(playerMove.playerPoint, "会庆钉钯，大战黄狮精，获得武器卡", "降妖宝杖<仿>");
                }
                break;
            // Square 75 both moves back six and grants a card, so the tail first adds the card and
            // then calls PlayerMovement.
            case 75:playerMove.NextPoint -= 6; myCard = listSystemCard.Find(it => it.title.Equals("九头狮子"));
                Typewriter(playerMove.playerPoint, "竹节山遭难，收服九头狮子，退6格并获得坐骑卡", "九头狮子");
                break;
            case 76: Typewriter(playerMove.playerPoint, "玄英洞受苦","");break;
            case 77: Typewriter(playerMove.playerPoint, "赶捉犀牛","");break;
            case 78:playerMove.shackles++;Typewriter(playerMove.playerPoint, "天竺招婚，在天竺国遇到玉兔精被", "束缚1回合");break;
            case 79: Typewriter(playerMove.playerPoint, "铜台府监禁","");break;
            case 80: Typewriter(playerMove.playerPoint, "凌云渡脱胎","");break;
            case 81:playerMove.NextPoint -= 10;
                Typewriter(playerMove.playerPoint, "通天河遇鼋湿经书，", "退10格");break;
        }
        // UpdateState runs after the switch, so it sees any shackles, NextPoint or weapon changes
        // made above, and it runs before the card is handed to the bag.
        playerMove.UpdateState();
        if (myCard != null)
        {
            playerMove.cardBagManager.AddCard(myCard);
        }
        // A changed NextPoint marks a pushback. With NextPoint 5 on entry to square 5, it becomes
        // 3, differs from playerPoint 5, and PlayerMovement is called; squares that leave
        // NextPoint unchanged go to OtherMove.
        if (playerMove.playerPoint!= playerMove.NextPoint)
        {
            playerMove.PlayerMovement();
        }
        else
        {
            playerMove.OtherMove();
        }
    }
}
