/*
 * Appends lines to a child Text named Text through one shared static instance set in Awake,
 * putting a newline before each line only when the text already holds something.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 消息栏
/// </summary>
public class MessageManager : MonoBehaviour
{
    public static MessageManager instance;
    private Text messageTX;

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
        messageTX = transform.Find("Text").GetComponent<Text>();
    }

    /// <summary>
    /// 添加一行消息
    /// </summary>
    public void AddMessage(string str)
    {
        if (messageTX.text != "")
        {
            messageTX.text += "\n";
        }
        messageTX.text += str;
    }
}
