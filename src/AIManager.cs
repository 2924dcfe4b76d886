/*
 * Drives the computer-controlled red side. Start seeds its hand of copied card data by difficulty
 * grade. AiUseCard walks that hand, asks AiLogic whether each card is worth playing and passes
 * accepted ones to GameManager.UseCard while a short animation shows the played card. AiLogic
 * reads the red StateManager and the board points of the objects tagged Player and AI. CardReturn,
 * run at turn end, refills the hand.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// AI逻辑
/// </summary>
public class AIManager : MonoBehaviour
{
    public static AIManager instance;
    public List<CardClass> listCard = new List<CardClass>();
    public List<CardClass> nextCard = new List<CardClass>();
    public GameObject cardPfab;
    /// <summary>
    /// The RedState panel under the canvas: its StateManager holds the AI's status, and it is the
    /// parent of played-card visuals.
    /// </summary>
    private Transform redState;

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
        redState=GameObject.FindWithTag("Canvas").transform.Find("RedState");
    }

    void Start()
    {//初始化AI牌组
        // Grades outside 1 to 4 match no case, so the hand starts empty; each higher grade adds
        // one card id to the previous set.
        switch (GameManager.instance.grade)
        {
            case 1:
                AddCard(3001);
                break;
            case 2:
                AddCard(2001);
                AddCard(3001);
                break;
            case 3:
                AddCard(2001);
                AddCard(3001);
                AddCard(4009);
                break;
            case 4:
                AddCard(2001);
                AddCard(3001);
                AddCard(4009);
                AddCard(1001);
                break;
        }
    }

    /// <summary>
    /// AI逻辑
    /// </summary>
    private bool AiLogic(CardClass card)
    {
        // While the AI is shackled, only cards 1003, 1007 and 4001 get past this check, and they
        // still face the rules below.
        if (redState.GetComponent<StateManager>().shackles > 0)
        {
            if (card.id != 1003 && card.id != 1007 && card.id != 4001)
            {
                return false;
            }
        }
        // Cards with a push-back distance are held until the player's point reaches 8.
        if (card.backDistance>0 && GameObject.FindWithTag("Player").GetComponent<MoveManager>().playerPoint < 8)
        {
            return false;
        }
        // Gap is player point minus AI point: with player 20 and AI 15 the gap is 5, so draw cards
        // are held; at a gap of 8 or more, backStart cards wait for player point 71.
        if (GameObject.FindWithTag("Player").GetComponent<MoveManager>().playerPoint - GameObject.FindWithTag("AI").GetComponent<MoveManager>().playerPoint< 8)
        {
            if (card.specialType == SpecialType.draw.ToString())
            {
                return false;
            }
        }
        else
        {
            if (card.specialType == SpecialType.backStart.ToString())
            {
                if (GameObject.FindWithTag("Player").GetComponent<MoveManager>().playerPoint < 71)
                {
                    return false;
                }
            }
        }


        if (card.cardType==CardType.skill.ToString())
        {
            if (card.consume>redState.GetComponent<StateManager>().consume)
            {
                return false;
            } 
            // A shackles skill with negative bout is played only while the AI itself is shackled.
            if (card.controlType == ControlType.shackles.ToString() && card.bout<0)
            {
                if (redState.GetComponent<StateManager>().shackles==0)
                {
                    return false;
                }
            }
        }
        else if(card.cardType==CardType.weapon.ToString())
        {
            // Equipment is played only into an empty slot; weapons also wait until the player
            // reaches point 6.
            if (redState.GetComponent<StateManager>().weaponC!=null)
            {
                return false;
            }
            if (GameObject.FindWithTag("Player").GetComponent<MoveManager>().playerPoint < 6)
            {
                return false;
            }
        }
        else if (card.cardType == CardType.mount.ToString())
        {
            if (redState.GetComponent<StateManager>().mountC!=null)
            {
                return false;
            }
        }
        else if (card.cardType == CardType.armor.ToString())
        {
            if (redState.GetComponent<StateManager>().armorC!=null)
            {
                return false;
            }
        }
        else if (card.cardType == CardType.treasure.ToString())
        {
            if (card.specialType==SpecialType.removeState.ToString())
            {
                // removeState is played only when at least one of build, rest or shackles is 2 or
                // more.
                if (redState.GetComponent<StateManager>().build<2 && redState.GetComponent<StateManager>().rest < 2 && redState.GetComponent<StateManager>().shackles < 2)
                {
                    return false;
                }
            }
            else if (card.specialType == SpecialType.removeBlind.ToString())
            {
                if (redState.GetComponent<StateManager>().build==0)
                {
                    return false;
                }
            }
            else if (card.specialType == SpecialType.thiefEquip.ToString())
            {
                // thiefEquip targets the blue side and is held unless that side has a weapon.
                Transform blueState = GameObject.FindWithTag("Canvas").transform.Find("BlueState");
                if (blueState.GetComponent<StateManager>().weaponC==null)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// AI使用卡片逻辑
    /// </summary>
    public void AiUseCard()
    {
        for (int i = 0; i < listCard.Count; i++)
        {
            if (AiLogic(listCard[i]))
            {
                // The visual is created before UseCard runs, so it appears even if UseCard returns
                // false; it starts at the panel origin, invisible and tilted 60 degrees.
                GameObject aiCard = Instantiate(cardPfab, redState);
                aiCard.GetComponent<CardManager>().master = CardMaster.ai;
                aiCard.GetComponent<CardManager>().InitCard(listCard[i]);
                aiCard.transform.localPosition = Vector3.zero;
                aiCard.transform.localScale = Vector3.zero;
                aiCard.transform.localEulerAngles = new Vector3(0, 0, 60);
                aiCard.transform.DOLocalMove(new Vector2(-1250,350),0.5f).SetEase(Ease.OutQuad);
                aiCard.transform.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.OutQuad);
                // 用掉的牌已从手牌移除，下一张牌移到了当前索引
                if (GameManager.instance.UseCard(listCard[i]))
                {
                    // When UseCard returns false the card stays in the hand and the loop moves on.
                    i--;
                }
                // After growing, the visual waits 2 s, fades over 0.5 s and is destroyed, apart
                // from the hand list.
                aiCard.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuad).OnComplete(()=>
                {
                    aiCard.GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.OutQuad).SetDelay(2).OnComplete(()=> 
                    {
                        Destroy(aiCard);
                    });
                });
            }                
        }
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
                listCard.Add(GameManager.instance.CopyCard(card));
            }
            nextCard.Clear();
        }
        // Integer Random.Range excludes the upper bound, so index runs 0 to Count-1.
        int index = Random.Range(0, MapSystem.instance.listSystemCard.Count);
        CardClass info = MapSystem.instance.listSystemCard[index];
        // Like AddCard, a copy is added, so using the card leaves the shared list entry untouched.
        listCard.Add(GameManager.instance.CopyCard(info));
        MessageManager.instance.AddMessage("红方回合结束随机获得了一张新卡" + info.title);
    }
    /// <summary>
    /// 添加卡
    /// </summary>
    public void AddCard(int id)
    {
        // Looks up the library card by id and adds a copy, keeping the hand apart from MapSystem's
        // list.
        CardClass info = MapSystem.instance.listSystemCard.Find(it => it.id.Equals(id));
        listCard.Add(GameManager.instance.CopyCard(info));
    }
}
