/*
 * Shows a browsable catalogue of the cards in MapSystem's list, filtered by tab buttons for all,
 * weapon, mount, treasure and skill cards. Each Show method clears the content area, swaps which
 * tab button is disabled, then instantiates a library-owned card for each match. Library ownership
 * lets a click flip the card to its back but blocks dragging. Start opens the all tab.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 卡牌库
/// </summary>
public class CardLibraryManager : MonoBehaviour
{
    public GameObject cardPfb;
    /// <summary>
    /// The tab being shown; kept disabled so it can't be pressed again, and re-enabled when another
    /// tab is chosen.
    /// </summary>
    private Button currentBT;
    private Button allBT;
    private Button weaponBT;
    private Button mountBT;
    private Button treasureBT;
    private Button skillBT;
    private Transform contentTF;

    void Awake()
    {
        contentTF = transform.Find("ScrollView/Viewport/Content");
        allBT = transform.Find("AllBT").GetComponent<Button>();
        weaponBT = transform.Find("WeaponBT").GetComponent<Button>();
        mountBT = transform.Find("MountBT").GetComponent<Button>();
        treasureBT = transform.Find("TreasureBT").GetComponent<Button>();
        skillBT = transform.Find("SkillBT").GetComponent<Button>();
    }

    void Start()
    {
        // currentBT must be set before ShowAllBT, which re-enables it first; without this the
        // first call would hit a null button.
        currentBT = allBT;
        ShowAllBT();
    }

    /// <summary>
    /// 清除卡牌
    /// </summary>
    private void RemoveCard()
    {
        if (contentTF.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so childCount stays the same during
            // the loop and every old child is reached; cards the caller adds in the same frame are
            // appended after them and survive.
            for (int i = 0; i < contentTF.childCount; i++)
            {
                Destroy(contentTF.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// 显示全部卡
    /// </summary>
    public void ShowAllBT()
    {
        RemoveCard();
        // For example, leaving the weapon tab re-enables weaponBT and disables allBT.
        currentBT.interactable = true;
        currentBT = allBT;
        currentBT.interactable = false;

        // Unfiltered, so every card type, armor included, appears here.
        foreach (CardClass info in MapSystem.instance.listSystemCard)
        {
            GameObject card = Instantiate(cardPfb, contentTF);
            card.GetComponent<CardManager>().InitCard(info);
            // Ownership is set after InitCard; library ownership is what makes a click flip the
            // card.
            card.GetComponent<CardManager>().master = CardMaster.library;
        }
    }
    /// <summary>
    /// 显示兵器卡
    /// </summary>
    public void ShowWeapon()
    {
        RemoveCard();
        currentBT.interactable = true;
        currentBT = weaponBT;
        currentBT.interactable = false;
        foreach (CardClass info in MapSystem.instance.listSystemCard)
        {
            // cardType is stored as a string and compared with the enum name.
            if (info.cardType==CardType.weapon.ToString())
            {
                GameObject card = Instantiate(cardPfb, contentTF);
                card.GetComponent<CardManager>().InitCard(info);
                card.GetComponent<CardManager>().master = CardMaster.library;
            }
        }
    }
    /// <summary>
    /// 显示坐骑卡
    /// </summary>
    public void ShowMount()
    {
        RemoveCard();
        currentBT.interactable = true;
        currentBT = mountBT;
        currentBT.interactable = false;
        foreach (CardClass info in MapSystem.instance.listSystemCard)
        {
            if (info.cardType==CardType.mount.ToString())
            {
                GameObject card = Instantiate(cardPfb, contentTF);
                card.GetComponent<CardManager>().InitCard(info);
                card.GetComponent<CardManager>().master = CardMaster.library;
            }
        }
    }
    /// <summary>
    /// 显示宝物卡
    /// </summary>
    public void ShowTreasure()
    {
        RemoveCard();
        currentBT.interactable = true;
        currentBT = treasureBT;
        currentBT.interactable = false;
        foreach (CardClass info in MapSystem.instance.listSystemCard)
        {
            if (info.cardType == CardType.treasure.ToString())
            {
                GameObject card = Instantiate(cardPfb, contentTF);
                card.GetComponent<CardManager>().InitCard(info);
                card.GetComponent<CardManager>().master = CardMaster.library;
            }
        }
    }
    /// <summary>
    /// 显示法术卡
    /// </summary>
    public void ShowSkill()
    {
        RemoveCard();
        currentBT.interactable = true;
        currentBT = skillBT;
        currentBT.interactable = false;
        foreach (CardClass info in MapSystem.instance.listSystemCard)
        {
            if (info.cardType == CardType.skill.ToString())
            {
                GameObject card = Instantiate(cardPfb, contentTF);
                card.GetComponent<CardManager>().InitCard(info);
                card.GetComponent<CardManager>().master = CardMaster.library;
            }
        }
    }
}
