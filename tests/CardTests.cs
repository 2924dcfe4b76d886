// Cards: the card data, the card library, the card bag and using a card by dragging it.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CardTests : GameTest
{
    /// <summary>
    /// Resolves the scrolling content of a panel under the object tagged Canvas; its children are
    /// the card entries that the tests count and index.
    /// </summary>
    private static Transform Content(string panel)
    {
        return GameObject.FindWithTag("Canvas").transform.Find(panel + "/ScrollView/Viewport/Content");
    }

    /// <summary>
    /// Takes a path relative to the Canvas; a path that matches nothing makes Find return null and
    /// the GetComponent call throw.
    /// </summary>
    private static Button Button(string path)
    {
        return GameObject.FindWithTag("Canvas").transform.Find(path).GetComponent<Button>();
    }

    // 打开卡包再把第 n 张牌拖到 y
    private static void Use(int n, float y = 700)
    {
        // Each 0.6 s wait is longer than the 0.5 s in which CardBagShowsAndHides sees the bag
        // slide fully in, so the drag meets the cards at rest and the drop's effects have frames
        // to run.
        Host.Click("CardBagBT");
        Host.Wait(0.6f);
        Assert.True(Host.Drag(n, 960, y));
        Host.Wait(0.6f);
    }

    /// <summary>
    /// Scans every source file under src, except the two excluded ones, for four-digit ids written
    /// after Equals(, AddCard( or id ==/!=; each id must exist in the loaded library with the type
    /// its thousands digit gives.
    /// </summary>
    [Fact]
    public void EveryCardTheCodeNamesLoadsWithItsTypeAndEveryEffectHasACard()
    {
        Load("Level");
        var cards = MapSystem.instance.listSystemCard;
        string[] types = { "skill", "weapon", "mount", "treasure" };
        string[] words = { "法术卡", "兵器卡|武器卡", "坐骑卡", "宝物卡" };
        foreach (string file in Directory.GetFiles(Path.Combine(Repo, "src"), "*.cs").Where(f => !f.EndsWith("PlayerMove.cs") && !f.EndsWith("MapManager.cs")))
        {
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                foreach (Match match in Regex.Matches(lines[i], @"(?:Equals\(|AddCard\(|id [!=]= )(\d{4})\b"))
                {
                    int id = int.Parse(match.Groups[1].Value);
                    // The thousands digit picks the type: 2001 gives 2 - 1 = 1, so weapon, and
                    // 1010 gives 0, so skill; ids must therefore lie from 1000 to 4999 to index
                    // both arrays.
                    int kind = id / 1000 - 1;
                    CardClass card = cards.Find(it => it.id == id);
                    Assert.True(card != null, id + " is missing");
                    Assert.Equal(types[kind], card.cardType);
                    // In MapSystem.cs an Equals match must be followed, on the next line, by the
                    // word for that card type; for weapons, either of the two alternatives will
                    // do.
                    if (file.EndsWith("MapSystem.cs") && match.Value.StartsWith("Equals"))
                    {
                        Assert.Matches(words[kind], lines[i + 1]);
                    }
                }
            }
        }
        // Weapons need bout and backDistance above zero, and mounts need bout and moveDistance
        // above zero.
        Assert.All(cards.Where(it => it.cardType == "weapon"), it => Assert.True(it.bout > 0 && it.backDistance > 0));
        Assert.All(cards.Where(it => it.cardType == "mount"), it => Assert.True(it.bout > 0 && it.moveDistance > 0));
        // Each name in SpecialType and ControlType must appear on at least one card, and some
        // shackles card must last at least one bout.
        Assert.All(Enum.GetNames(typeof(SpecialType)), name => Assert.Contains(cards, it => it.specialType == name));
        Assert.All(Enum.GetNames(typeof(ControlType)), name => Assert.Contains(cards, it => it.controlType == name));
        Assert.Contains(cards, it => it.controlType == "shackles" && it.bout > 0);
        // The two runs of three ids carry counts 3, 2 and 1 in order; the drag test later gets
        // 1011 back with count 2.
        Assert.Equal(new[] { 3, 2, 1, 3, 2, 1 }, new[] { 1010, 1011, 1012, 4026, 4027, 4028 }.Select(id => cards.Find(it => it.id == id).count));
    }

    [Fact]
    public void LibraryFiltersByTypeAndFlipsACardToItsSource()
    {
        Load("Level");
        // All 81 library cards show at first, which is the sum of the four filters below: 31 + 9 +
        // 28 + 13.
        Assert.Equal(81, Content("CardLibrary").childCount);
        Assert.False(Button("CardLibrary/AllBT").interactable);
        var filters = new[] { ("WeaponBT", "兵器卡", 31), ("MountBT", "坐骑卡", 9), ("TreasureBT", "宝物卡", 28), ("SkillBT", "法术卡", 13) };
        foreach (var (button, sort, count) in filters)
        {
            Assert.True(Host.Click(button));
            Assert.Equal(count, Content("CardLibrary").childCount);
            Assert.All(Enumerable.Range(0, count), i => Assert.Equal(sort, Content("CardLibrary").GetChild(i).Find("SortTX").GetComponent<Text>().text));
            Assert.False(Button("CardLibrary/" + button).interactable);
            // The selected filter's button is disabled, so clicking it again is expected to report
            // false and change nothing.
            Assert.False(Host.Click(button));
        }
        Assert.True(Host.Click("AllBT"));
        Assert.Equal(81, Content("CardLibrary").childCount);

        Transform back = Content("CardLibrary").GetChild(0).Find("Back");
        // Flipping the first card shows its Back child with the card's source text, and a second
        // flip hides it again.
        Host.Flip(1);
        Assert.True(back.gameObject.activeSelf);
        Assert.Equal("孙悟空拜菩提祖师学得筋斗云，一个筋斗十万八千里", back.Find("Text").GetComponent<Text>().text);
        Host.Flip(1);
        Assert.False(back.gameObject.activeSelf);
    }

    [Fact]
    public void CardBagShowsAndHides()
    {
        Load("Level");
        Transform bag = GameObject.FindWithTag("Canvas").transform.Find("CardBag");
        // The bag rests at y -560 when hidden and at 0 when shown, and half a second is enough for
        // either slide.
        Assert.Equal(-560, bag.position.y);
        Host.Click("CardBagBT");
        Host.Wait(0.5f);
        Assert.Equal(0, bag.position.y);
        Host.Click("HideBT");
        Host.Wait(0.5f);
        Assert.Equal(-560, bag.position.y);
    }

    [Fact]
    public void DraggingACardAboveTheLineUsesItAndRefusalsKeepItInTheBag()
    {
        Load("Level");
        StateManager blue = GameManager.instance.blueState;
        foreach (int id in new[] { 2001, 1006, 1004, 1010 })
        {
            CardBagManager.instance.AddCard(Card(id));
        }
        // Two mana is enough for the later plays, but not for 1006, which the log below refuses
        // for lack of mana.
        blue.consume = 2;
        GameObject sword = Bag[0];

        // A drop at y 500 is below the line, so the sword stays first in the bag and no weapon is
        // equipped.
        Use(1, 500);
        Assert.Same(sword, Content("CardBag").GetChild(0).gameObject);
        Assert.Null(blue.weaponC);

        Use(1);
        Assert.Equal(2001, blue.weaponC.id);
        // Uses == rather than Assert.Null, since only the overloaded operator treats a destroyed
        // object as null; the reference itself is still set.
        Assert.True(sword == null);
        Assert.Equal(3, Content("CardBag").childCount);

        // With the sword gone the first card is 1006, which is refused and stays first.
        Use(1);
        Assert.Contains("<color=#B3C9FF>蓝方法力不足，无法使用法术</color>定身法", Log);
        Assert.Equal(1006, Content("CardBag").GetChild(0).GetComponent<CardManager>().cardC.id);

        // The second card is 1004, which spends both mana and gives red a build of 2.
        Use(2);
        Assert.Equal(0, blue.consume);
        Assert.Equal(2, GameManager.instance.redState.build);

        blue.consume = 2;
        // The second card is now 1010, which shackles red for one and leaves only 1006 in the bag.
        Use(2);
        Assert.Equal(1, GameManager.instance.redState.shackles);
        Assert.Single(Bag);
        // 没被束缚时解困牌被拒，法力不减
        blue.consume = 1;
        CardBagManager.instance.AddCard(Card(1003));
        Use(2);
        Assert.Equal(1, blue.consume);
        Assert.Equal(2, Bag.Count);
        // Ending the turn puts the next card of the 1010 chain, 1011, third in the bag, with the
        // count of 2 that the library gives it.
        Host.Click("ActionBT");
        CardManager returned = Bag[2].GetComponent<CardManager>();
        Assert.Equal(1011, returned.cardC.id);
        Assert.Equal(2, returned.cardC.count);
    }

    [Fact]
    public void JumpCardMovesEightSquaresButNeverOntoLingshan()
    {
        Load("Level");
        GameManager.instance.blueState.consume = 4;
        CardBagManager.instance.AddCard(Card(1001));
        CardBagManager.instance.AddCard(Card(1001));
        // From 74 a jump of eight would reach 82, the Lingshan square, so it is refused with no
        // mana spent and both cards kept.
        Place(Blue, 74);
        Use(1);
        Assert.Contains("<color=#B3C9FF>蓝方当前无法使用筋斗云</color>", Log);
        Assert.Equal(74, Blue.playerPoint);
        Assert.Equal(4, GameManager.instance.blueState.consume);
        Assert.Equal(2, Bag.Count);
        // From 10 the jump lands on 18, and NextPoint matches it.
        Place(Blue, 10);
        Use(1);
        Assert.Equal(18, Blue.playerPoint);
        Assert.Equal(18, Blue.NextPoint);
    }
}
