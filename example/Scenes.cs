// The start's stand-in for the missing Unity scene files: builds "Main" and "Level" with only what the
// scripts look up, the button wiring that the inspector would hold, and blank placeholder sprites.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // Only the builders are stored here; Engine runs one when SceneManager.LoadScene names it.
        Engine.RegisterScene("Main", BuildMain);
        Engine.RegisterScene("Level", BuildLevel);
    }

    private static void BuildMain()
    {
        // A null parent makes StartPanel a root object, and each of its buttons calls a method of
        // the StartManager on that same root.
        StartManager start = Node("StartPanel", null).AddComponent<StartManager>();
        Label("InfoTX", start.transform, "");
        Label("ThanksTX", start.transform, "");
        ButtonNode("PveBT", start.transform, start.PveBT);
        ButtonNode("ClearBT", start.transform, start.ClearBT);
        ButtonNode("QuitBT", start.transform, start.QuitBT);
        ButtonNode("ThanksBT", start.transform, start.Thanks);

        MyUpdateManager update = Node("UpdatePanel", null).AddComponent<MyUpdateManager>();
        Label("Text", update.transform, "");
        ButtonNode("OKBT", update.transform, update.CheckTimeBT);
    }

    private static void BuildLevel()
    {
        // 预制体放在未激活的根物体下，自身不会 Awake
        GameObject prefabs = Node("Prefabs", null);
        // Deactivating Prefabs keeps every object below it out of Host.All and FindWithTag, while
        // Grid, Card and Dice keep activeSelf true, so a clone placed under an active parent is
        // active and gets its Awake at Instantiate.
        prefabs.SetActive(false);
        GameObject grid = Node("Grid", prefabs.transform);
        grid.AddComponent<Image>();
        Label("Text", grid.transform, "");
        GameObject card = Node("Card", prefabs.transform);
        card.AddComponent<Image>();
        card.AddComponent<CardManager>();
        foreach (string name in new[] { "TitleTX", "ContentTX", "CountTX", "SortTX" })
        {
            Label(name, card.transform, "");
        }
        GameObject back = Node("Back", card.transform);
        // Clones copy activeSelf, so each card made from this prefab starts with its Back hidden.
        back.SetActive(false);
        Label("Text", back.transform, "");
        GameObject dice = Node("Dice", prefabs.transform);
        dice.AddComponent<Image>();
        DiceManager diceManager = dice.AddComponent<DiceManager>();
        // The list holds six sprites in order, named dice1 to dice6.
        for (int i = 1; i <= 6; i++)
        {
            diceManager.listDice.Add(new Sprite { name = "dice" + i });
        }

        GameObject canvas = Node("Canvas", null);
        // Host.Drag and Host.Card find the card panels through this tag, so they need it on the
        // Canvas.
        canvas.tag = "Canvas";
        canvas.transform.position = new Vector3(960, 540);
        GameManager gameManager = canvas.AddComponent<GameManager>();
        gameManager.dicePfb = dice;
        StateManager redState = StateNode("RedState", canvas.transform);
        StateManager blueState = StateNode("BlueState", canvas.transform);

        GameObject control = Node("ControlUI", canvas.transform);
        // The button's label is a child Text, so Host.Changes reports it under the path
        // Canvas/ControlUI/ActionBT/Text.
        Label("Text", ButtonNode("ActionBT", control.transform, gameManager.ActionBT).transform, "行动");
        // No listener yet: the card bag does not exist until further down, where its ShowBagBT is
        // added.
        Button cardBagBT = ButtonNode("CardBagBT", control.transform, null);

        GameObject win = Node("WinPanel", canvas.transform);
        // While WinPanel is inactive its Text is not reported and Host.Click cannot press ReturnBT
        // or QuitBT, because Host.All skips inactive objects.
        win.SetActive(false);
        Label("Text", win.transform, "");
        ButtonNode("ReturnBT", win.transform, gameManager.ReturnMainBT);
        ButtonNode("QuitBT", win.transform, gameManager.QuitBT);

        Node("Map", canvas.transform).AddComponent<MapSystem>().gridPfb = grid;
        Label("Text", Node("Message", canvas.transform).AddComponent<MessageManager>().transform, "");

        CardBagManager cardBag = Node("CardBag", canvas.transform).AddComponent<CardBagManager>();
        cardBag.cardPfb = card;
        // A y below zero makes Host.Drag treat the bag as put away and refuse every drag, until
        // something raises the bag above zero.
        cardBag.transform.position = new Vector3(960, -560);
        // This builds ScrollView, Viewport and Content, one inside the next; Host.Card counts the
        // children of Content as cards 1, 2 and so on.
        Node("ScrollView/Viewport/Content", cardBag.transform);
        ButtonNode("HideBT", cardBag.transform, cardBag.HideBagBT);
        cardBagBT.onClick.AddListener(cardBag.ShowBagBT);

        CardLibraryManager library = Node("CardLibrary", canvas.transform).AddComponent<CardLibraryManager>();
        library.cardPfb = card;
        ButtonNode("AllBT", library.transform, library.ShowAllBT);
        ButtonNode("WeaponBT", library.transform, library.ShowWeapon);
        ButtonNode("MountBT", library.transform, library.ShowMount);
        ButtonNode("TreasureBT", library.transform, library.ShowTreasure);
        ButtonNode("SkillBT", library.transform, library.ShowSkill);
        Node("ScrollView/Viewport/Content", library.transform);

        // Player goes with the blue state and AI with the red; the tags set here are what
        // StateManager and MoveManager match by FindWithTag and tag comparison.
        PieceNode("Player", canvas.transform, blueState, "blue");
        PieceNode("AI", canvas.transform, redState, "red").gameObject.AddComponent<AIManager>().cardPfab = card;
    }

    // "a/b" 路径依次建出子物体
    private static GameObject Node(string path, Transform parent)
    {
        GameObject go = null;
        // Each segment becomes a child of the one before, and only the deepest object is returned;
        // with a null parent the first segment is a root.
        foreach (string name in path.Split('/'))
        {
            go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent);
                // A zero local position puts each child at its parent's place, so nodes without a
                // position of their own share the parent's.
                go.transform.localPosition = Vector3.zero;
            }
            parent = go.transform;
        }
        return go;
    }

    private static Text Label(string name, Transform parent, string text)
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Button ButtonNode(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        // A null onClick leaves the button without any listener, as CardBagBT is until its
        // listener is added.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static StateManager StateNode(string name, Transform parent)
    {
        StateManager state = Node(name, parent).AddComponent<StateManager>();
        Label("StateTX", state.transform, "");
        Label("PropertyTX", state.transform, "");
        return state;
    }

    private static MoveManager PieceNode(string tag, Transform parent, StateManager state, string sprite)
    {
        GameObject piece = Node(tag, parent);
        // The tag is the same string as the object's name, "Player" or "AI".
        piece.tag = tag;
        piece.AddComponent<Image>();
        MoveManager move = piece.AddComponent<MoveManager>();
        move.stateManager = state;
        // These sprites are blank and named only, after the side's colour; UpdateSelfSprite
        // switches between them.
        move.allSprite = new Sprite { name = sprite };
        move.halfSprite = new Sprite { name = sprite + "Half" };
        return move;
    }
}
