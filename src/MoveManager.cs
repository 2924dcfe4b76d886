/*
 * Walks one piece grid by grid from playerPoint towards NextPoint: every half-second DOMove calls
 * Step again through OnComplete until the two meet, then Arrive settles the grid through MapSystem
 * after a forward step or when GameManager.isSwitch was set, and otherwise only refreshes sprites.
 * Callers set NextPoint and then call Movement; a move that began in this piece's own side's turn
 * ends with GameManager.SwitchBout.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 棋子移动
/// </summary>
public class MoveManager : MonoBehaviour
{
    public int playerPoint;//当前格子
    public int NextPoint;//目标格子
    public StateManager stateManager;//所属方状态
    public Sprite allSprite;//完整图片
    public Sprite halfSprite;//双方同格时的半边图片
    private bool isForward;//最后一步是否前进
    private bool isLand;//失明反向的点数也结算格子
    private bool isOwnBout;//移动开始于本方回合
    private bool isMoving;

    void Start()
    {
        transform.position = MapSystem.instance.listGridTF[playerPoint].position;
        GameManager.instance.UpdateAllSprite();
    }

    /// <summary>
    /// 从当前格子走到目标格子
    /// </summary>
    public void Movement()
    {
        // True when it is blue's turn and this is Player, or red's turn and this is AI, so a
        // knockback done to the other side's piece never switches the turn when it lands.
        isOwnBout = GameManager.instance.isBlue == (gameObject.tag == "Player");
        isLand = GameManager.instance.isSwitch;
        GameManager.instance.isSwitch = false;
        isForward = false;
        isMoving = true;
        Step();
    }

    /// <summary>
    /// 每0.5秒走一格
    /// </summary>
    private void Step()
    {
        // A knockback past the start is held at grid 0: from grid 1, knocked back 3, the target -2
        // becomes 0.
        if (NextPoint < 0)
        {
            NextPoint = 0;
        }
        if (playerPoint < NextPoint)
        {
            isForward = true;
            playerPoint++;
            // 超过终点的点数反弹，如目标85变为79
            if (NextPoint > 82 && playerPoint == 82)
            {
                // The rebound is worked out once, as the piece reaches 82, and the next Step calls
                // then walk it back down.
                NextPoint = 82 - (NextPoint - 82);
            }
            transform.DOMove(MapSystem.instance.listGridTF[playerPoint].position, 0.5f).OnComplete(Step);
        }
        else if (playerPoint > NextPoint)
        {
            isForward = false;
            playerPoint--;
            transform.DOMove(MapSystem.instance.listGridTF[playerPoint].position, 0.5f).OnComplete(Step);
        }
        else
        {
            Arrive();
        }
    }

    /// <summary>
    /// 到达：前进结算格子，其他后退只更新图片；本方回合的移动停下后交换回合
    /// </summary>
    private void Arrive()
    {
        isMoving = false;
        if (isForward || isLand)
        {
            isLand = false;
            MapSystem.instance.RewardsAndPunishment(this);
        }
        else
        {
            GameManager.instance.UpdateAllSprite();
        }
        // 格子引起的后续移动结束后再交换；到达灵山游戏结束
        if (isMoving || playerPoint == 82)
        {
            return;
        }
        if (isOwnBout)
        {
            GameManager.instance.SwitchBout();
        }
    }

    /// <summary>
    /// 更新自身图片
    /// </summary>
    public void UpdateSelfSprite(bool isAll)
    {
        if (isAll)
        {
            GetComponent<Image>().sprite = allSprite;
        }
        else
        {
            GetComponent<Image>().sprite = halfSprite;
        }
    }
}
