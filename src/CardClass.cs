using System;

/// <summary>
/// 卡牌数据，由 Resources/SystemCard 读入
/// </summary>
[Serializable]
public class CardClass
{
    public int id;
    public string title;//卡牌名字
    public string info;//卡牌详情
    public string source;//卡牌出处（背面）
    public string cardType;//CardType 名称
    public string controlType;//ControlType 名称
    public string specialType;//SpecialType 名称
    /// <summary>
    /// StateManager adds this to its own side's target grid each acting turn.
    /// </summary>
    public int moveDistance;//坐骑前进格数
    /// <summary>
    /// Subtracted from the other side's target, which is then moved at once.
    /// </summary>
    public int backDistance;//击退格数
    /// <summary>
    /// StateManager takes one off per acting turn for mount and weapon and removes the item at zero
    /// or below.
    /// </summary>
    public int bout;//耐久度或持续回合
    public int count;//剩余可使用次数
    public int consume;//法力消耗，负数为增加法力
    public int armor;//护具防御

    public CardClass(int id, string title, string info, string source, string cardType, string controlType, string specialType, int moveDistance, int backDistance, int bout, int count, int consume, int armor)
    {
        this.id = id;
        this.title = title;
        this.info = info;
        this.source = source;
        this.cardType = cardType;
        this.controlType = controlType;
        this.specialType = specialType;
        this.moveDistance = moveDistance;
        this.backDistance = backDistance;
        this.bout = bout;
        this.count = count;
        this.consume = consume;
        this.armor = armor;
    }
}

/// <summary>
/// 卡牌种类
/// </summary>
public enum CardType
{
    weapon, mount, treasure, skill, armor
}

/// <summary>
/// 异常状态种类
/// </summary>
public enum ControlType
{
    nothing, blind, ignite, vertigo, shackles, rest
}

/// <summary>
/// 特殊效果种类
/// </summary>
public enum SpecialType
{
    nothing, move, removeState, removeBlind, maxNumber, thiefEquip, draw, wind, getCard, calmingWind, calmingFire, backStart
}

/// <summary>
/// 卡牌归属
/// </summary>
public enum CardMaster
{
    player, library, ai
}
