/*
 * Shows an update notice and enforces an expiry date. Start downloads comma-separated text from
 * the update host, quits if that fails, and fills the panel's Text. A button handler quits once
 * the built-in expiry has passed, otherwise hides the panel.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public partial class MyUpdateManager : MonoBehaviour
{
    const string appTime = "06/02/2021 00:00:00";

    const string edition = "2.0.1.3";

    private Text updateTX;

    private void Awake()
    {
        updateTX = transform.Find("Text").GetComponent<Text>();
    }

    private void Start()
    {
        // The appended local time makes each request URL different.
        string url = UpdateHost + "WestLegend.md?" + System.DateTime.Now.ToString();

        string str = GetWebStr(url);

        if (string.IsNullOrEmpty(str))
        {
            Application.Quit();
            // Quit does not halt this method, so return skips the parsing below.
            return;
        }

        // Field 0 is the server version, 1 the announcement, 2 the semicolon-separated changelog;
        // fewer than three fields throws.
        string[] msg = str.Split(',');

        string[] text = msg[2].Split(';');
        string txt = "";
        foreach (var item in text)
        {
            txt += item + "\n";
        }

        updateTX.text = string.Format("公告：{0}\n当前安装版本为{1}\n服务器最新版本为{2}\n本程序将于{3}后禁止使用\n示例工作室出品\n联系邮箱：studio@mail.example\n最新版更新日志：\n{4}", msg[1], edition, msg[0], appTime, txt);
    }

    public void CheckTimeBT()
    {
        // -1 means the expiry is earlier than the fetched date.
        if (CompareDate(appTime, GetInternetDate().ToString()) == -1)
        {
            Application.Quit();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private string GetWebStr(string url)
    {
        try
        {
            Stream stream = new WebClient().OpenRead(url);
            MemoryStream ms = new MemoryStream();
            byte[] bytes = new byte[1024];
            int r = 0;
            while ((r = stream.Read(bytes, 0, bytes.Length)) > 0)
            {
                ms.Write(bytes, 0, r);
            }

            return Encoding.UTF8.GetString(ms.ToArray());
        }
        catch 
        {
            Application.Quit();
            return null;
        }
    }

    int CompareDate(string dateStr1, string dateStr2)
    {
        // Both strings are parsed with the current culture.
        DateTime s = Convert.ToDateTime(dateStr1);
        DateTime t = Convert.ToDateTime(dateStr2);
        return DateTime.Compare(s, t);
    }
}
