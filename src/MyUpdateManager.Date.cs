/*
 * Takes the current date from the Date header in the update host's HTTP response, the host being
 * changeable through UPDATE_HOST; on any failure it calls Application.Quit and falls back to the
 * local clock.
 */
using System;
using System.Net;
using UnityEngine;

public partial class MyUpdateManager
{
    // 更新服务器地址，环境变量 UPDATE_HOST 可指向本机（如 http://127.0.0.1:8000/）
    private static string UpdateHost
    {
        get { return Environment.GetEnvironmentVariable("UPDATE_HOST") ?? "https://updates.example/"; }
    }

    /// <summary>
    /// 取更新服务器应答头中的日期
    /// </summary>
    private DateTime GetInternetDate()
    {
        try
        {
            WebClient client = new WebClient();
            client.OpenRead(UpdateHost).Close();
            return Convert.ToDateTime(client.ResponseHeaders["Date"]);
        }
        catch
        {
            // 连不上服务器时退出，日期取本机时间
            Application.Quit();
            return DateTime.Now;
        }
    }
}
