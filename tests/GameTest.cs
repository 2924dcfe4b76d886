// Helpers for the tests: each test loads a scene that example/ registers and drives the same frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 引擎是全局的，测试逐个运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    public static string Repo
    {
        get
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }
    }

    /// <summary>Loads the scene with a fresh PlayerPrefs file (Grade stored unless null) and a fixed seed.</summary>
    protected static void Load(string scene, int? grade = 0, int seed = 1)
    {
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        if (grade != null)
        {
            PlayerPrefs.SetInt("Grade", grade.Value);
        }
        UnityEngine.Random.InitState(seed);
        Host.Start(scene);
    }

    protected static MoveManager Blue
    {
        get { return GameObject.FindWithTag("Player").GetComponent<MoveManager>(); }
    }

    protected static MoveManager Red
    {
        get { return GameObject.FindWithTag("AI").GetComponent<MoveManager>(); }
    }

    protected static string Text(string path)
    {
        return GameObject.FindWithTag("Canvas").transform.Find(path).GetComponent<Text>().text;
    }

    protected static string Log
    {
        get { return Text("Message/Text"); }
    }

    protected static List<GameObject> Bag
    {
        get { return CardBagManager.instance.listCard; }
    }

    protected static CardClass Card(int id)
    {
        return GameManager.instance.CopyCard(MapSystem.instance.listSystemCard.Find(it => it.id == id));
    }

    /// <summary>Puts a piece on a square, as if it had walked there.</summary>
    protected static void Place(MoveManager piece, int square)
    {
        piece.playerPoint = square;
        piece.NextPoint = square;
        piece.transform.position = MapSystem.instance.listGridTF[square].position;
    }

    /// <summary>Runs frames until the condition holds; fails after the given game time.</summary>
    protected static void WaitUntil(Func<bool> condition, float seconds = 30)
    {
        for (float time = 0; !condition(); time += Host.Step)
        {
            Assert.True(time < seconds, "timed out");
            Engine.Frame(Host.Step);
        }
    }

    /// <summary>Blue's button is enabled again: red's turn is over.</summary>
    protected static bool BlueCanAct()
    {
        return GameManager.instance.isBlue && GameObject.FindWithTag("Canvas").transform.Find("ControlUI/ActionBT").GetComponent<Button>().interactable;
    }

    // Unity 会记录脚本的异常后继续运行；测试里任何异常都算失败
    public void Dispose()
    {
        Assert.Empty(Engine.Exceptions);
    }
}
