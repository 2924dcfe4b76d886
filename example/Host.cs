// The start's engine part: runs the frame loop with a fixed time step, presses buttons, drags and clicks
// cards as Unity's event system would, and reports the Texts. Used by Program and by the tests.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public const float Step = 0.02f;
    private static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>(ReferenceEqualityComparer.Instance);

    public static bool IsQuit { get; private set; }

    /// <summary>Registers the scenes, loads one and runs until its Start methods have run.</summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        Scenes.Register();
        shown.Clear();
        IsQuit = false;
        Application.quitting += () => IsQuit = true;
        SceneManager.LoadScene(scene);
        Engine.Frame(Step);
        Engine.Frame(Step);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Step) && !IsQuit; i++)
        {
            Engine.Frame(Step);
        }
    }

    /// <summary>Presses the active, interactable button of that name.</summary>
    public static bool Click(string name)
    {
        Button button = Find<Button>(it => it.gameObject.name == name && it.interactable);
        return button != null && Input(button.onClick.Invoke);
    }

    /// <summary>Drags card N of the card bag and drops it at x, y.</summary>
    public static bool Drag(int n, float x, float y)
    {
        // 卡包收起时在屏幕外，拖不到牌
        GameObject card = GameObject.FindWithTag("Canvas").transform.Find("CardBag").position.y < 0 ? null : Card("CardBag", n);
        PointerEventData eventData = new PointerEventData { position = new Vector2(x, y) };
        return card != null && Input(() =>
        {
            card.GetComponent<IBeginDragHandler>().OnBeginDrag(eventData);
            card.GetComponent<IDragHandler>().OnDrag(eventData);
            card.GetComponent<IEndDragHandler>().OnEndDrag(eventData);
        });
    }

    /// <summary>Clicks card N of the card library.</summary>
    public static bool Flip(int n)
    {
        GameObject card = Card("CardLibrary", n);
        return card != null && Input(() => card.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData()));
    }

    private static GameObject Card(string panel, int n)
    {
        Transform content = GameObject.FindWithTag("Canvas").transform.Find(panel + "/ScrollView/Viewport/Content");
        return n >= 1 && n <= content.childCount ? content.GetChild(n - 1).gameObject : null;
    }

    // 输入在一帧内处理，异常像 Unity 一样记录后继续
    private static bool Input(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Engine.Log(e);
        }
        Engine.Frame(Step);
        return true;
    }

    private static T Find<T>(Predicate<T> match) where T : Component
    {
        foreach (KeyValuePair<string, T> pair in All<T>())
        {
            if (match(pair.Value))
            {
                return pair.Value;
            }
        }
        return null;
    }

    /// <summary>Every component of that type on an active object, with its object's path.</summary>
    public static List<KeyValuePair<string, T>> All<T>() where T : Component
    {
        List<KeyValuePair<string, T>> found = new List<KeyValuePair<string, T>>();
        foreach (GameObject root in Engine.Roots)
        {
            Collect(root, root.name, found);
        }
        return found;
    }

    private static void Collect<T>(GameObject go, string path, List<KeyValuePair<string, T>> found) where T : Component
    {
        if (!go.activeInHierarchy)
        {
            return;
        }
        T component = go.GetComponent<T>();
        if (component != null)
        {
            found.Add(new KeyValuePair<string, T>(path, component));
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            Collect(child, path + "/" + child.name, found);
        }
    }

    /// <summary>"path: line" for each Text that changed since the last call; a text that grew shows its new lines.</summary>
    public static List<string> Changes(bool all = false)
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, Text> pair in All<Text>())
        {
            string text = pair.Value.text;
            shown.TryGetValue(pair.Value, out string old);
            if (!all && (text == old || (old == null && text == "")))
            {
                continue;
            }
            if (!all && !string.IsNullOrEmpty(old) && text.StartsWith(old))
            {
                text = text.Substring(old.Length).TrimStart('\n');
            }
            foreach (string line in text.TrimEnd('\n').Split('\n'))
            {
                lines.Add(pair.Key + ": " + line);
            }
            shown[pair.Value] = pair.Value.text;
        }
        return lines;
    }
}
