// Each side's states: skipped turns, the upkeep of every turn, the equipment and the cards that clear states.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads the Level scene and drives Blue through ActionBT, CardBagBT and drags, then
/// reads its state, log and UI text.
/// </summary>
public class StateTests : GameTest
{
    [Fact]
    public void BoundBlueSkipsExactlyItsNextTurn()
    {
        Load("Level");
        // Per the assertions, maxNumber 1 makes the first action leave Blue bound for one turn,
        // with ActionBT showing 跳过.
        GameManager.instance.blueState.maxNumber = 1;
        Host.Click("ActionBT");
        WaitUntil(BlueCanAct);
        Assert.Contains("第6难，落坑折从，", Log);
        Assert.Equal("跳过", Text("ControlUI/ActionBT/Text"));
        Assert.Equal("束缚1回合", Text("BlueState/StateTX"));

        // The skip clears shackles to 0; on the following turn Blue stands at 6 and the button is
        // back to 行动.
        Host.Click("ActionBT");
        Assert.Contains("<color=#B3C9FF>蓝方跳过了当前回合</color>", Log);
        Assert.Equal(0, GameManager.instance.blueState.shackles);
        WaitUntil(BlueCanAct);
        Assert.Equal(6, Blue.playerPoint);
        Assert.Equal("行动", Text("ControlUI/ActionBT/Text"));
    }

    [Fact]
    public void UpkeepCountsStatesDownAndBurningCostsTheManaPoint()
    {
        Load("Level");
        StateManager blue = GameManager.instance.blueState;
        blue.vertigo = 1;
        blue.rest = 2;
        blue.ignite = 1;
        blue.build = 1;
        blue.consume = 2;
        // One click runs upkeep: vertigo 1→0, rest 2→1, ignite 1→0, while build 1 and consume 2
        // stay unchanged.
        Host.Click("ActionBT");
        Assert.Equal(2, blue.consume);
        Assert.Equal(0, blue.vertigo);
        Assert.Equal(1, blue.rest);
        Assert.Equal(0, blue.ignite);
        Assert.Equal(1, blue.build);
        Assert.Equal("休息1回合\n失明1回合", Text("BlueState/StateTX"));
        Assert.Equal("法力 2", Text("BlueState/PropertyTX"));
    }

    [Fact]
    public void MountLengthensTheWalkAndWeaponPushesTheOtherSideUntilWornOut()
    {
        Load("Level");
        StateManager blue = GameManager.instance.blueState;
        // Mount durability 1 and weapon durability 2: the first action removes the mount and takes
        // the weapon to 1; Red, placed at 10, ends at 7.
        blue.mountC = Card(3002);
        blue.mountC.bout = 1;
        blue.weaponC = Card(2004);
        blue.weaponC.bout = 2;
        blue.maxNumber = 1;
        Place(Red, 10);
        Host.Click("ActionBT");
        Assert.Null(blue.mountC);
        Assert.Contains("<color=#B3C9FF>蓝方的坐骑</color>白龙马耐久度耗尽", Log);
        Assert.Equal(1, blue.weaponC.bout);
        Assert.Equal("法力 1\n兵器 金箍棒 耐久度1", Text("BlueState/PropertyTX"));
        WaitUntil(() => Red.playerPoint == 7 && Red.NextPoint == 7);
        // After a second Blue must still hold the turn.
        Host.Wait(1);
        Assert.True(GameManager.instance.isBlue);

        WaitUntil(() => !GameManager.instance.isBlue);
        Assert.Equal(8, Blue.playerPoint);
        WaitUntil(BlueCanAct);
        // With the weapon at 1, this action removes it and again moves Red from 10 to 7.
        Place(Red, 10);
        Host.Click("ActionBT");
        Assert.Null(blue.weaponC);
        Assert.Contains("<color=#B3C9FF>蓝方的兵器</color>金箍棒耐久度耗尽", Log);
        WaitUntil(() => Red.playerPoint == 7);
    }

    [Fact]
    public void RemoveStateAndRemoveBlindCardsClearWhatTheySay()
    {
        Load("Level");
        StateManager blue = GameManager.instance.blueState;
        blue.shackles = 2;
        blue.rest = 1;
        blue.build = 2;
        CardBagManager.instance.AddCard(Card(1006));
        CardBagManager.instance.AddCard(Card(4001));
        Host.Click("CardBagBT");
        Host.Wait(0.6f);
        // Drags slot 1 to screen point (960, 700), 0.6 s after the bag opens; while bound the
        // first card is refused, and the second drag clears shackles, rest and build.
        Host.Drag(1, 960, 700);
        Assert.Contains("当前处于束缚状态，<color=#B3C9FF>蓝方只能使用解困卡牌</color>", Log);
        Host.Drag(2, 960, 700);
        Assert.Equal(0, blue.shackles + blue.rest + blue.build);
        Assert.Equal("", Text("BlueState/StateTX"));

        blue.build = 2;
        CardBagManager.instance.AddCard(Card(4019));
        Host.Click("CardBagBT");
        Host.Wait(0.6f);
        // Card 4019 in slot 2 alone must take build from 2 to 0.
        Host.Drag(2, 960, 700);
        Assert.Equal(0, blue.build);
    }
}
