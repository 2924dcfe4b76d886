// The Level scene: the start, the turn loop, the pieces' walks, the squares, the end and the AI's rules.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    private static Transform Canvas
    {
        get { return GameObject.FindWithTag("Canvas").transform; }
    }

    /// <summary>
    /// Counts occurrences by splitting: "ab ab" split on "ab" gives three pieces, so two matches.
    /// </summary>
    private static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void LevelStartBuildsBoardLoadsCardsWelcomesAndDealsAiHandByGrade()
    {
        // Grade 4 is stored before the scene starts, so the welcome message and the AI's opening
        // four cards are those of difficulty 4.
        Load("Level", grade: 4);
        Transform map = Canvas.Find("Map");
        // The map has 83 squares, numbered 0 to 82: square 0 is the start, 82 is Lingshan, and the
        // squares between show their numbers.
        Assert.Equal(83, map.childCount);
        Assert.Equal("大唐", map.GetChild(0).Find("Text").GetComponent<Text>().text);
        Assert.Equal("41", map.GetChild(41).Find("Text").GetComponent<Text>().text);
        Assert.Equal("灵山", map.GetChild(82).Find("Text").GetComponent<Text>().text);
        Assert.Equal(81, MapSystem.instance.listSystemCard.Count);
        Assert.Equal("欢迎来到<<西行传说>>，当前难度4", Log);
        Assert.Equal(new[] { 2001, 3001, 4009, 1001 }, AIManager.instance.listCard.Select(card => card.id));
        Assert.Equal(map.GetChild(0).position.x, Blue.transform.position.x);
        Assert.Equal(map.GetChild(0).position.y, Red.transform.position.y);
    }

    [Fact]
    public void ActionRollsWalksActsThenRedPlaysRollsAndHandsTheTurnBack()
    {
        Load("Level", grade: 2);
        Place(Blue, 10);
        GameManager.instance.blueState.maxNumber = 1;
        // The first click starts the turn, and a second click while that turn runs is expected to
        // do nothing.
        Assert.True(Host.Click("ActionBT"));
        Assert.False(Host.Click("ActionBT"));
        // The turn-end card is already logged and in the bag right after the click, before the
        // walk has finished.
        Assert.Contains("蓝方回合结束随机获得了一张新卡", Log);
        Assert.Single(Bag);

        WaitUntil(() => Log.Contains("第16难"));
        // With seed 1 and maxNumber 1, the logged roll is 6, taking blue from 10 to square 16,
        // which hands over weapon 2006; maxNumber is back to 0 afterwards.
        Assert.Contains("<color=#B3C9FF>蓝方本回合获得点数</color>6", Log);
        Assert.Equal(0, GameManager.instance.blueState.maxNumber);
        Assert.Contains("第16难，收得沙僧，<color=#B3C9FF>蓝方获得兵器卡降妖宝杖</color>", Log);
        Assert.Equal(2006, Bag.Last().GetComponent<CardManager>().cardC.id);

        // Red's whole turn runs here: it equips a mount and a weapon, rolls exactly once and draws
        // its turn-end card.
        WaitUntil(BlueCanAct);
        Assert.Contains("<color=#FFB3B3>红方装备了坐骑</color>御赐白马", Log);
        Assert.Contains("<color=#FFB3B3>红方装备了兵器</color>护身宝剑", Log);
        Assert.Equal(1, Count(Log, "红方本回合获得点数"));
        Assert.Contains("红方回合结束随机获得了一张新卡", Log);
        Assert.True(Red.playerPoint > 0);
        // 红方的护身宝剑把蓝方击退1格
        Assert.Equal(15, Blue.playerPoint);
        Assert.True(Host.Click("ActionBT"));
    }

    [Fact]
    public void SetbackSquareWalksBackAndPassesTheTurnOnce()
    {
        Load("Level");
        // Starting from 14, the same roll of 6 lands on 20, the setback square.
        Place(Blue, 14);
        GameManager.instance.blueState.maxNumber = 1;
        Host.Click("ActionBT");
        WaitUntil(() => Log.Contains("第20难，贬退心猿，"));
        // The turn is still blue's when the square's message appears, and it passes to red only
        // after that.
        Assert.True(GameManager.instance.isBlue);
        WaitUntil(() => !GameManager.instance.isBlue);
        // Blue ends back on 0 and stays there through red's single-roll turn, so the setback does
        // not cost blue a second turn.
        Assert.Equal(0, Blue.playerPoint);
        WaitUntil(BlueCanAct);
        Assert.Equal(1, Count(Log, "红方本回合获得点数"));
        Assert.Equal(0, Blue.playerPoint);
    }

    [Fact]
    public void RedLandingOnCardSquareGetsTheCardAndAPushNeverPassesTheTurn()
    {
        Load("Level");
        // Red walks from 13 to 16 without a roll, by setting NextPoint and calling Movement
        // directly.
        Place(Red, 13);
        Red.NextPoint = 16;
        Red.Movement();
        WaitUntil(() => Red.playerPoint == 16 && Log.Contains("第16难"));
        Assert.Contains("<color=#FFB3B3>红方获得兵器卡降妖宝杖</color>", Log);
        Assert.Equal(2006, AIManager.instance.listCard.Single().id);
        Host.Wait(1);
        // One second after red's card is logged, blue can act, so the landing did not pass the
        // turn a second time.
        Assert.True(BlueCanAct());
    }

    [Fact]
    public void OvershootingLingshanBouncesBackWithoutActingOnTheSquare()
    {
        Load("Level");
        // From 80 a roll of 6 would reach 86; the 4 squares past 82 are walked back, 82 - 4 = 78,
        // and square 78 is not acted on.
        Place(Blue, 80);
        GameManager.instance.blueState.maxNumber = 1;
        Host.Click("ActionBT");
        WaitUntil(() => !GameManager.instance.isBlue);
        Assert.Equal(78, Blue.playerPoint);
        Assert.DoesNotContain("第78难", Log);
        Assert.False(Canvas.Find("WinPanel").gameObject.activeSelf);
    }

    [Fact]
    public void BlindRollTurnedBackwardLandsAndActs()
    {
        Load("Level");
        // A build of 1 puts blue in the blind state that the log reports for this turn.
        Place(Blue, 12);
        GameManager.instance.blueState.build = 1;
        GameManager.instance.blueState.maxNumber = 1;
        Host.Click("ActionBT");
        // The wait lets the turn begin before the reseed, so the direction draw comes from seed 0.
        Host.Wait(3.2f);
        // 种子0的第一个 Random.value 大于0.5：方向反转
        UnityEngine.Random.InitState(0);
        WaitUntil(() => !GameManager.instance.isBlue);
        Assert.Contains("蓝方本回合处于失明状态，导致行动方向变为后退", Log);
        // Going back 6 from 12 lands on 6, whose square is then acted on; the blindness is used up
        // and isSwitch stays false.
        Assert.Equal(6, Blue.playerPoint);
        Assert.Contains("第6难，落坑折从，", Log);
        Assert.Equal(0, GameManager.instance.blueState.build);
        Assert.False(GameManager.instance.isSwitch);
    }

    [Fact]
    public void ReachingLingshanShowsWinPanelRaisesGradeAndReturnsToMain()
    {
        Load("Level", grade: 1);
        // 76 plus 6 reaches 82 exactly, which wins and lifts the stored grade from 1 to 2.
        Place(Blue, 76);
        GameManager.instance.blueState.maxNumber = 1;
        Host.Click("ActionBT");
        WaitUntil(() => Canvas.Find("WinPanel").gameObject.activeSelf);
        Assert.StartsWith("游戏结束，恭喜蓝方获得胜利！", Text("WinPanel/Text"));
        Assert.Equal(2, PlayerPrefs.GetInt("Grade"));
        // Eight seconds later it is still blue's turn and red has not rolled, so play stops after
        // the win.
        Host.Wait(8);
        Assert.True(GameManager.instance.isBlue);
        Assert.DoesNotContain("红方本回合获得点数", Log);
        // QuitBT sets the quit flag, and ReturnBT loads the scene whose root is StartPanel.
        Assert.True(Host.Click("QuitBT"));
        Assert.True(Host.IsQuit);
        Assert.True(Host.Click("ReturnBT"));
        Assert.Contains(Engine.Roots, root => root.name == "StartPanel");
    }

    [Fact]
    public void GameOverRaisesGradeOnlyOnABlueWinAndUpToFour()
    {
        // A red win leaves grade 2 as it was, and a blue win at grade 4 keeps the grade at 4.
        Load("Level", grade: 2);
        GameManager.instance.GameOver("红方");
        Assert.StartsWith("游戏结束，很遗憾你失败了", Text("WinPanel/Text"));
        Assert.Equal(2, PlayerPrefs.GetInt("Grade"));
        Load("Level", grade: 4);
        GameManager.instance.GameOver("蓝方");
        Assert.Equal(4, PlayerPrefs.GetInt("Grade"));
    }

    [Fact]
    public void AiPlaysOnlyWhatItsRulesAllow()
    {
        Load("Level");
        StateManager red = GameManager.instance.redState;
        // Red is made the side to move, with 5 mana, 2 shackles, and blue on square 10.
        GameManager.instance.isBlue = false;
        red.consume = 5;
        red.shackles = 2;
        Place(Blue, 10);
        AIManager.instance.listCard.AddRange(new[] { Card(2001), Card(4006), Card(1003), Card(1007) });
        // 被束缚时只出解困牌，两张都在同一回合打出
        AIManager.instance.AiUseCard();
        // The two unshackle cards are 1003 and 1007: both are played, shackles drop to 0 and mana
        // to 3, and the other two cards stay in order.
        Assert.Equal(new[] { 2001, 4006 }, AIManager.instance.listCard.Select(card => card.id));
        Assert.Equal(0, red.shackles);
        Assert.Equal(3, red.consume);

        // 玩家还没到第6格时不装备兵器
        Place(Blue, 5);
        AIManager.instance.AiUseCard();
        Assert.Null(red.weaponC);
        // 4006 has been played on blue, shackling it for 2, while the weapon is held back.
        Assert.Equal(2, GameManager.instance.blueState.shackles);
        // At square 8 blue is past the sixth square, so 2001 is equipped and the hand is left
        // empty.
        Place(Blue, 8);
        AIManager.instance.AiUseCard();
        Assert.Equal(2001, red.weaponC.id);
        Assert.Empty(AIManager.instance.listCard);

        // 连续卡牌回到手中后再打出，不改变卡牌库里的数据
        red.consume = 4;
        // 1010 is played, returned by CardReturn and played again, spending all 4 mana; the
        // library's 1011 keeps its count of 2, and 1012 is queued in nextCard.
        AIManager.instance.listCard.Add(Card(1010));
        AIManager.instance.AiUseCard();
        AIManager.instance.CardReturn();
        AIManager.instance.AiUseCard();
        Assert.Equal(0, red.consume);
        Assert.Equal(2, MapSystem.instance.listSystemCard.Find(card => card.id == 1011).count);
        Assert.Equal(1012, AIManager.instance.nextCard.Single().id);
    }
}
