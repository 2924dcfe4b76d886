/*
 * Keeps the player's blue-side hand as card objects under the scroll view content: AddCard
 * instantiates a player-owned card there and records it in listCard, CardReturn adds queued
 * nextCard entries plus one random library card at turn end, and two buttons slide the panel in
 * and out.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 卡牌界面
/// </summary>
public class CardBagManager : MonoBehaviour
{
    public static CardBagManager instance;
    public GameObject cardPfb;
    private Transform contentTF;
    public List<GameObject> listCard = new List<GameObject>();
    public List<CardClass> nextCard = new List<CardClass>();

    void Awake()
    {//单例模式
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        contentTF = transform.Find("ScrollView/Viewport/Content");
    }

    void Start()
    {
    }

    /// <summary>
    /// 回合结束返回牌
    /// </summary>
    public void CardReturn()
    {
        if (nextCard.Count > 0)
        {
            foreach (CardClass card in nextCard)
            {
                // No copy is made here because CardManager.InitCard copies the data itself.
                AddCard(card);
            }
            nextCard.Clear();
        }
        int index = Random.Range(0, MapSystem.instance.listSystemCard.Count);
        CardClass info = MapSystem.instance.listSystemCard[index];
        AddCard(info);
        MessageManager.instance.AddMessage("蓝方回合结束随机获得了一张新卡" + info.title);
    }

    /// <summary>
    /// 查询是否获得某张牌
    /// </summary>
    public GameObject IsHave(int id)
    {
        // Linear search by id; returns the first matching card object, or null when none matches.
        foreach (GameObject g in listCard)
        {
            if (g.GetComponent<CardManager>().cardC.id == id)
            {
                return g;
            }
        }
        return null;
    }
    /// <summary>
    /// 添加卡
    /// </summary>
    public void AddCard(CardClass newCard)
    {
        GameObject card = Instantiate(cardPfb,contentTF);
        card.GetComponent<CardManager>().master = CardMaster.player;
        card.GetComponent<CardManager>().InitCard(newCard);
        listCard.Add(card);
    }
    /// <summary>
    /// 隐藏卡包
    /// </summary>
    public void HideBagBT()
    {
        // Tweens world Y to -560 over 0.5 s; ShowBagBT brings it back to 0.
        transform.DOMoveY(-560, 0.5f).SetEase(Ease.OutQuad);
    }
    /// <summary>
    /// 显示卡包
    /// </summary>
    public void ShowBagBT()
    {
        transform.DOMoveY(0, 0.5f).SetEase(Ease.OutQuad);
    }
}
