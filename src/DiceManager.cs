/*
 * Shows a rolling die for about 3.5 s and then moves the current side by the result through
 * GameManager.Movement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiceManager : MonoBehaviour
{
    public List<Sprite> listDice = new List<Sprite>();
    private Image diceImg;//骰子图片
    public int diceNumber=6;//骰子点数
    private float shakeTime;//骰子摇动时间
    private float updateTime;//骰子替换图片时间
	void Awake ()
    {
        diceImg = GetComponent<Image>();
        //当前是蓝方
        if (GameManager.instance.isBlue)
        {
            // Integer Random.Range excludes 7, giving 1 to 6; with maxNumber above 0 the roll
            // stays 6 and one forced roll is used, so maxNumber 2 gives two sixes before random
            // rolls resume.
            if (GameManager.instance.blueState.maxNumber <= 0)
            {
                diceNumber = Random.Range(1, 7);
            }
            else
            {
                GameManager.instance.blueState.maxNumber--;
            }
        }
        else
        {
            if (GameManager.instance.redState.maxNumber <= 0)
            {
                diceNumber = Random.Range(1, 7);
            }
            else
            {
                GameManager.instance.redState.maxNumber--;
            }
        }
    }

	void Update ()
    {
        shakeTime += Time.deltaTime;
        //骰子摇动三秒
        if (shakeTime<3)
        {
            if (updateTime<0.4f)
            {
                updateTime += Time.deltaTime;
            }
            else
            {
                //设置骰子图片
                diceImg.sprite = listDice[Random.Range(0,listDice.Count)];
                updateTime = 0;
            }
        }
        else
        {
            // listDice must hold the faces in order, index 0 for a 1.
            diceImg.sprite = listDice[diceNumber-1];
            if (shakeTime>3.5f)
            {
                //决定移动
                GameManager.instance.Movement(diceNumber);
                // Movement runs once, since the die is destroyed right after.
                Destroy(gameObject);
            }
        }
    }
}
