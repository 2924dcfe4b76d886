/*
 * Animates a die face on a UI Image. For the first three seconds it swaps to a random sprite from
 * listDice about every 0.4 seconds; after that it shows the face for diceNumber and destroys its
 * own GameObject once 3.5 seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Dice : MonoBehaviour
{
    private Image diceImg;
    public List<Sprite> listDice=new List<Sprite>();
    public int diceNumber = 6;
    private float shakeTime = 0;
    private float updateTime = 0;

    private void Awake()
    {
        diceImg = GetComponent<Image>();
    }
    private void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        shakeTime+= Time.deltaTime;
        if(shakeTime < 3)
        {
            if(updateTime<0.4f)
            {
                updateTime += Time.deltaTime;
            }
            else
            {
                diceImg.sprite = listDice[Random.Range(0, listDice.Count)];
                updateTime = 0;
            }
        }
        else
        {
            // Face values are 1-based, so diceNumber 6 shows listDice[5].
            diceImg.sprite = listDice[diceNumber-1];
            if (shakeTime > 3.5f)
                Destroy(gameObject);
        }
    }
}
