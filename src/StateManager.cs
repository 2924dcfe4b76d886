/*
 * Holds one side's mana, status turn counts and equipped weapon, mount and armor cards, and writes
 * them into its child Texts StateTX and PropertyTX. BoutState runs that side's turn upkeep: it
 * decides from the counts, before ticking them, whether the side acts, lowers ignite, vertigo,
 * shackles and rest by one, and, when acting, adds the mount's distance to its own piece's
 * NextPoint and knocks the other piece back with the weapon, wearing each card down by one use.
 * Both Texts are rewritten after each turn.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一方的状态与装备
/// </summary>
public class StateManager : MonoBehaviour
{
    public int consume;//法力
    public int vertigo;//眩晕
    public int shackles;//束缚
    public int rest;//休息
    public int build;//失明
    public int ignite;//点燃
    public int calmingWind;//定风
    public int calmingFire;//避火
    public int maxNumber;//精力充沛
    public CardClass weaponC;//兵器
    public CardClass mountC;//坐骑
    public CardClass armorC;//护具
    private Text stateTX;//状态文字
    private Text propertyTX;//属性文字

    void Awake()
    {
        // The Texts are looked up in Awake, so any script's Start can already call UpdateAllState
        // or UpdateProperty.
        stateTX = transform.Find("StateTX").GetComponent<Text>();
        propertyTX = transform.Find("PropertyTX").GetComponent<Text>();
    }

    void Start()
    {
        UpdateAllState();
        UpdateProperty();
    }

    /// <summary>
    /// 显示所有状态
    /// </summary>
    public void UpdateAllState()
    {
        // Each non-zero count adds a line: vertigo 2 and ignite 1 give "眩晕2回合\n点燃1回合" once the
        // last newline is trimmed, and all zeros give an empty Text.
        string str = "";
        if (vertigo > 0) str += "眩晕" + vertigo + "回合\n";
        if (shackles > 0) str += "束缚" + shackles + "回合\n";
        if (rest > 0) str += "休息" + rest + "回合\n";
        if (build > 0) str += "失明" + build + "回合\n";
        if (ignite > 0) str += "点燃" + ignite + "回合\n";
        if (calmingWind > 0) str += "定风" + calmingWind + "次\n";
        if (calmingFire > 0) str += "避火" + calmingFire + "次\n";
        if (maxNumber > 0) str += "精力充沛" + maxNumber + "回合\n";
        stateTX.text = str.TrimEnd('\n');
    }

    /// <summary>
    /// 显示法力与装备
    /// </summary>
    public void UpdateProperty()
    {
        // The mana line always comes first, so PropertyTX is never empty.
        string str = "法力 " + consume;
        if (weaponC != null) str += "\n兵器 " + weaponC.title + " 耐久度" + weaponC.bout;
        if (mountC != null) str += "\n坐骑 " + mountC.title + " 耐久度" + mountC.bout;
        if (armorC != null) str += "\n护具 " + armorC.title + " 耐久度" + armorC.bout;
        propertyTX.text = str;
    }

    /// <summary>
    /// 解除异常状态
    /// </summary>
    public void RemoveState()
    {
        // calmingWind, calmingFire and maxNumber stay as they are, and neither Text is refreshed
        // here.
        vertigo = 0;
        shackles = 0;
        rest = 0;
        build = 0;
        ignite = 0;
    }

    /// <summary>
    /// 本方回合结算：异常状态减少，点燃扣法力，行动时装备生效
    /// </summary>
    public void BoutState()
    {
        bool isBlue = this == GameManager.instance.blueState;
        string colorField = isBlue ? "<color=#B3C9FF>蓝方" : "<color=#FFB3B3>红方";
        MoveManager selfMove = GameObject.FindWithTag(isBlue ? "Player" : "AI").GetComponent<MoveManager>();
        MoveManager otherMove = GameObject.FindWithTag(isBlue ? "AI" : "Player").GetComponent<MoveManager>();
        // 回合开始时未被眩晕、束缚或休息才行动
        bool isAction = vertigo == 0 && shackles == 0 && rest == 0;

        // With ignite 2 and mana 3 a turn leaves mana 2 and ignite 1; mana already at 0 stays 0
        // while ignite still counts down.
        if (ignite > 0)
        {
            // 点燃：失去本回合获得的法力
            if (consume > 0)
            {
                consume--;
            }
            ignite--;
        }
        // isAction was taken before these decrements, so vertigo 1 drops to 0 this turn, the side
        // still does not act now, and it acts next turn.
        if (vertigo > 0) vertigo--;
        if (shackles > 0) shackles--;
        if (rest > 0) rest--;

        if (isAction)
        {
            // 坐骑：本回合多走几格
            if (mountC != null)
            {
                // Only the target grid grows here; this method starts no move for its own piece.
                selfMove.NextPoint += mountC.moveDistance;
                mountC.bout--;
                // A card with bout 1 is used this turn and then removed, with a message naming it.
                if (mountC.bout <= 0)
                {
                    MessageManager.instance.AddMessage(colorField + "的坐骑</color>" + mountC.title + "耐久度耗尽");
                    mountC = null;
                }
            }
            // 兵器：击退对方
            if (weaponC != null)
            {
                otherMove.NextPoint -= weaponC.backDistance;
                // The other piece moves at once, for example from grid 10 to 7 with a backDistance
                // of 3; since that move does not begin in its own side's turn, landing does not
                // switch the turn.
                otherMove.Movement();
                weaponC.bout--;
                if (weaponC.bout <= 0)
                {
                    MessageManager.instance.AddMessage(colorField + "的兵器</color>" + weaponC.title + "耐久度耗尽");
                    weaponC = null;
                }
            }
        }
        UpdateAllState();
        UpdateProperty();
    }
}
