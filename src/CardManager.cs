/*
 * Represents one card on screen: InitCard copies the card data and fills its title, text,
 * back-side source, usage counter and type label. What input does depends on master. Library cards
 * flip between front and back on click. Player cards can be dragged out of their layout and
 * dropped high on the screen to be played through GameManager.UseCard.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 卡牌管理
/// </summary>
public class CardManager : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public CardMaster master;
    public CardClass cardC;
    /// <summary>
    /// Sibling position before the drag, used to put the card back in the same slot.
    /// </summary>
    private int index;//卡牌索引
    private Text titleTX;//卡牌名字UI
    private Text contentTX;//卡牌详情
    private Text countTX;//卡牌使用上限
    private Text sortTX;//卡牌分类
    private Transform backTF;//卡牌背面
    private bool isDestory;
    private bool isBack;
    /// <summary>
    /// Parent before the drag, restored when the card is not played.
    /// </summary>
    private Transform parentTF;

    void Awake()
    {
        titleTX = transform.Find("TitleTX").GetComponent<Text>();
        contentTX = transform.Find("ContentTX").GetComponent<Text>();
        countTX = transform.Find("CountTX").GetComponent<Text>();
        sortTX = transform.Find("SortTX").GetComponent<Text>();
        backTF = transform.Find("Back");
    }
    /// <summary>
    /// 初始化卡牌
    /// </summary>
    public void InitCard(CardClass cardPar)
    {
        // Working on a copy keeps this card's data separate from the passed-in entry.
        cardC = GameManager.instance.CopyCard(cardPar);
        titleTX.text = cardC.title;
        contentTX.text = cardC.info;
        backTF.GetComponentInChildren<Text>().text = cardC.source;
        // Equipment shows bout as durability; other cards show count as remaining uses.
        if(cardC.cardType == CardType.mount.ToString() || cardC.cardType == CardType.weapon.ToString() || cardC.cardType == CardType.armor.ToString())
        {
            countTX.text = "耐久度 <color=#FFE543>" + cardC.bout.ToString()+"</color>";
        }
        else
        {
            countTX.text = "剩余可使用次数 <color=#FFE543>" + cardC.count.ToString() + "</color>";
        }
        if (cardC.cardType == CardType.mount.ToString())
        {
            sortTX.text = "坐骑卡";
            sortTX.color = Color.red;
        }
        else if(cardC.cardType == CardType.skill.ToString())
        {
            // Skill cards keep the label's default color.
            sortTX.text = "法术卡";
        }
        else if (cardC.cardType == CardType.treasure.ToString())
        {
            sortTX.text = "宝物卡";
            sortTX.color = Color.magenta;
        }
        else if (cardC.cardType == CardType.weapon.ToString())
        {
            sortTX.text = "兵器卡";
            sortTX.color = Color.black;
        }
        else if (cardC.cardType == CardType.armor.ToString())
        {
            sortTX.text = "护具卡";
            sortTX.color = Color.gray;
        }
    }
    /// <summary>
    /// 点击卡牌
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        //查看卡牌
        if (master==CardMaster.library)
        {
            // Each click flips isBack, so clicks alternate between back and front.
            isBack = !isBack;
            if (isBack)
            {
                backTF.gameObject.SetActive(true);
            }
            else
            {
                backTF.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 拖拽卡片
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (master != CardMaster.player)
        {
            return;
        }
        index = transform.GetSiblingIndex();
        parentTF = transform.parent;
        // Reparenting to the canvas lifts the card out of the scroll layout so it can follow the
        // pointer freely.
        transform.SetParent(GameObject.FindWithTag("Canvas").transform);
    }
    /// <summary>
    /// 正在拖拽
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (master != CardMaster.player)
        {
            return;
        }
        transform.position = eventData.position;
    }
    /// <summary>
    /// 拖拽结束
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (master != CardMaster.player)
        {
            return;
        }
        //使用卡牌
        if (transform.position.y >= 660 && GameManager.instance.UseCard(cardC))
        {
            // A played card fades over 0.5 s and then destroys itself.
            GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.OutQuad).OnComplete(()=> 
            {
                Destroy(gameObject);
            });
        }
        else
        {
            // Reached when the drop is below y 660 or UseCard returns false, since UseCard is only
            // called once the height check passes; a drop at y 700 that UseCard rejects lands
            // here.
            transform.SetParent(parentTF);
            transform.SetSiblingIndex(index);
        }
    }
}
