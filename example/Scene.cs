// The scene "Main", built in code as the Unity scene holds it, its public fields wired as in the Inspector,
// and the host's hands: running frames, dragging a finger and clicking the buttons on show.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene "Main" in code and gives the host its hands on it. Build clears the button
/// table, then makes the GameManager, inactive templates under Prefabs, the containers, cameras,
/// sound, ads and Canvas panels, storing each in the field the game reads and each button under its
/// name in buttons. Click looks a button up there and fires it; Drag writes finger positions into
/// Input.touches frame by frame; both step the engine only through Run.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Filled only by Button and keyed by object name, so a later button with the same name would
    /// replace the earlier one; Build clears it so a reloaded scene drops the old buttons.
    /// </summary>
    public static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    /// <summary>
    /// The Canvas root, set by Build; its direct children are the panels the start program lists.
    /// </summary>
    public static Transform canvas;

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    public static bool Click(string name)
    {
        // A button counts as on show only while it and every parent are active, so Yes and No
        // inside the hidden VideoDialog return false until the dialog opens.
        if (!buttons.TryGetValue(name, out var button) || !button.gameObject.activeInHierarchy) return false;
        button.onClick.Invoke();
        // Two frames pass after the listeners run, so work the click starts, such as score board
        // replies queued on Engine.nextFrame, can land before the caller prints.
        Run(2);
        return true;
    }

    // A finger put down, moved by pixels (left when negative) over five frames, and lifted.
    public static void Drag(float pixels)
    {
        // The finger goes down at (500, 500) on a frame of its own; each drag clears the list when
        // done, so this touch is index 0.
        Input.touches.Add(new Touch { position = new Vector2(500, 500), phase = TouchPhase.Began });
        Run(1);
        for (int i = 1; i <= 5; i++)
        {
            // Each frame moves a fifth further from the start point: drag -100 gives x = 480, 460,
            // 440, 420, 400.
            Input.touches[0] = new Touch { position = new Vector2(500 + pixels * i / 5, 500), phase = TouchPhase.Moved };
            Run(1);
        }
        // Lifting removes the touch without an Ended phase, so the last frame sees touchCount 0.
        Input.touches.Clear();
        Run(1);
    }

    static GameObject Make(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static T Collide<T>(GameObject go, bool trigger) where T : Collider
    {
        var collider = go.AddComponent<T>();
        collider.isTrigger = trigger;
        return collider;
    }

    static GameObject Button(string name, Transform parent, Action click)
    {
        var button = buttons[name] = Add<Button>(name, parent);
        button.onClick.AddListener(click);
        return button.gameObject;
    }

    /// <summary>
    /// BoxHandler writes its value to children 0 and 1, so the two Number texts must stay the first
    /// children made; Ball adds its Ball child after them.
    /// </summary>
    static GameObject Numbered(string name, Transform parent, bool shown = true)
    {
        var go = Make(name, parent);
        Add<TextMesh>("Number", go.transform, shown);
        Add<TextMesh>("Number", go.transform, shown);
        return go;
    }

    // A ball of the snake: the head, or a body ball whose numbers show once it becomes the head.
    static GameObject Ball(string name, Transform parent, bool head)
    {
        var go = Numbered(name, parent, head);
        go.transform.localScale = new Vector3(20, 20, 20);
        Make("Ball", go.transform);
        // The head's collider is solid and a body ball's is a trigger; radius 0.01 at scale 20
        // gives a half size of 0.2, as SphereCollider.HalfSize multiplies lossyScale by radius.
        Collide<SphereCollider>(go, !head).radius = 0.01f;
        if (head)
        {
            go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<PlayerHandler>();
        }
        else go.AddComponent<SnackBody>();
        return go;
    }

    /// <summary>
    /// Two Side rows, each with an Animator and blocks Block children that each hold a Cube
    /// renderer: 2 per side for Background, 3 for Background2.
    /// </summary>
    static GameObject Background(string name, Transform parent, int blocks)
    {
        var go = Make(name, parent);
        for (int side = 0; side < 2; side++)
        {
            var row = Add<Animator>("Side", go.transform).transform;
            for (int i = 0; i < blocks; i++) Add<MeshRenderer>("Cube", Make("Block", row).transform);
        }
        return go;
    }

    public static void Build()
    {
        buttons.Clear();
        var manager = Add<GameManager>("GameManager", null);
        // Created inactive, so the templates under it stay out of play; the game works with
        // copies, as with the first head below.
        var prefabs = Make("Prefabs", null, false).transform;

        manager.boxPref = Numbered("Box", prefabs);
        Collide<BoxCollider>(manager.boxPref, true).size = Vector3.one * 0.01f;
        manager.boxPref.AddComponent<BoxHandler>();
        manager.itemPref = Numbered("Item", prefabs);
        Collide<SphereCollider>(manager.itemPref, true).radius = 0.01f;
        manager.itemPref.AddComponent<ItemHandler>();
        manager.wallPref = Make("Wall", prefabs);
        // Walls get solid colliders, thinner across x than along z, while boxes and items get
        // triggers.
        Collide<BoxCollider>(manager.wallPref, false).size = new Vector3(0.0025f, 0.01f, 0.01f);
        manager.wallPref.AddComponent<WallHandler>();
        manager.bodyPref = Ball("Body", prefabs, false);
        manager.playerPref = Ball("Player", prefabs, true);
        manager.bgBoxPre = Background("Background", prefabs, 2);
        manager.bgBoxPre2 = Background("Background2", prefabs, 3);
        manager.particle = Make("Particle", prefabs);
        manager.coinEffect = Make("CoinEffect", prefabs);
        manager.snackMaterial = new Material();

        manager.boxContain = Make("Boxes", null).transform;
        manager.itemContain = Make("Items", null).transform;
        manager.wallContain = Make("Walls", null).transform;
        manager.bgBoxContain = Make("Backgrounds", null).transform;
        manager.bodyContain = Make("Snake", null).transform;
        // The first head is a copy of the player template, placed under Snake and kept in
        // manager.last.
        manager.last = UnityEngine.Object.Instantiate(manager.playerPref);
        manager.last.name = "Player";
        manager.last.transform.SetParent(manager.bodyContain);
        manager.cameraTop = Add<Camera>("Top", null).gameObject;
        // Behind starts inactive, so at the start Top is the only live camera and Camera.main
        // gives it.
        manager.cameraBehind = Add<Camera>("Behind", null, false).gameObject;

        var sound = Add<AudioSource>("Sound", null).gameObject.AddComponent<SoundManager>();
        sound.lstSound = new List<AudioClip>();
        // Order matters: index 0 is the background loop and 1 to 4 match SoundType Click, Hit,
        // Coin and Over.
        foreach (var clip in new[] { "Background", "Click", "Hit", "Coin", "Over" }) sound.lstSound.Add(new AudioClip { name = clip });
        Add<GoogleMobileAdsDemoScript>("Ads", null);

        canvas = Make("Canvas", null).transform;
        manager.txtCoin = Add<Text>("Total", Make("Coins", canvas, false).transform);
        manager.txtCurrentCoin = Add<Text>("Earned", Make("RunCoins", canvas, false).transform);

        var start = manager.startObj = Make("Start", canvas);
        var startHandler = start.AddComponent<StartHandler>();
        startHandler.txtSCore = Add<Text>("Score", start.transform);
        startHandler.txtBest = Add<Text>("Best", start.transform);
        startHandler.txtCoin = Add<Text>("Coins", start.transform);
        // The lambda reads btnStart only when clicked, so it can be set further down.
        Button("Play", start.transform, () => manager.OnPlayClick(startHandler.btnStart.gameObject));
        Button("Shop", start.transform, startHandler.OnShopClick);
        Button("Leaderboard", start.transform, startHandler.OnLeaderBoardClick);
        Button("Video", start.transform, startHandler.OnShowVideoClick);
        Button("Top", start.transform, () => manager.OnChoiceModeClick(0));
        Button("Behind", start.transform, () => manager.OnChoiceModeClick(1));
        startHandler.btnStart = buttons["Play"];
        startHandler.lstButton = new List<Transform> { buttons["Play"].transform, buttons["Shop"].transform, buttons["Leaderboard"].transform, buttons["Video"].transform };

        var shop = manager.shopObj = startHandler.shop = Make("Shop", canvas, false);
        var shopHandler = shop.AddComponent<ShopHandler>();
        shopHandler.start = start;
        shopHandler.character = Add<Image>("Skin", shop.transform);
        shopHandler.txtIndex = Add<Text>("Index", shop.transform);
        shopHandler.txtCost = Add<Text>("Cost", shop.transform);
        shopHandler.txtPlayerCost = Add<Text>("Coins", shop.transform);
        var buy = Make("Locked", shop.transform).transform;
        shopHandler.lockObj = Make("Lock", buy);
        Button("Buy", buy, shopHandler.OnBuyCLick);
        shopHandler.btnContinue = Button("ShopContinue", shop.transform, shopHandler.OnContinueClick);
        Button("ShopLeft", shop.transform, () => shopHandler.OnLeftRightClick(true));
        Button("ShopRight", shop.transform, () => shopHandler.OnLeftRightClick(false));
        Button("ShopClose", shop.transform, shopHandler.OnCloseClick);
        shopHandler.videoDlg = Make("VideoDialog", shop.transform, false);
        Add<Text>("Ask", shopHandler.videoDlg.transform).text = "Not enough coins: watch a video for more?";
        Button("Yes", shopHandler.videoDlg.transform, shopHandler.OnYesClick);
        Button("No", shopHandler.videoDlg.transform, shopHandler.OnNoClick);

        // The Keep panel holds Keep, Again and Continue; Over has no children and is only shown or
        // hidden.
        manager.keepObj = Make("Keep", canvas, false);
        Button("Keep", manager.keepObj.transform, manager.OnKeepClick);
        Button("Again", manager.keepObj.transform, manager.OnAgainClick);
        Button("Continue", manager.keepObj.transform, manager.OnContinueClick);
        manager.overObj = Make("Over", canvas, false);

        var board = startHandler.leaderBoard = Make("Leaderboard", canvas);
        // The board stays active but sits 5000 up, which the start program reports as off screen;
        // Click checks activity only, so LeaderboardClose still answers from there.
        board.transform.localPosition = new Vector3(0, 5000, 0);
        var boardHandler = manager.leaderboard = board.AddComponent<LeaderBoardHandler>();
        boardHandler.start = start;
        boardHandler.txtMyRank = Add<Text>("MyRank", board.transform);
        boardHandler.txtmyName = Add<Text>("MyName", board.transform);
        boardHandler.txtMyScore = Add<Text>("MyScore", board.transform);
        boardHandler.contain = Make("Rows", board.transform).transform;
        // The row template lives under the inactive Prefabs, with Rank, Name and Score texts.
        var row = Add<ItemRankingHandler>("Row", prefabs);
        row.txtIndex = Add<Text>("Rank", row.transform);
        row.txtName = Add<Text>("Name", row.transform);
        row.txtScore = Add<Text>("Score", row.transform);
        boardHandler.leaderBoardPre = row.gameObject;
        boardHandler.fail = Add<Text>("Fail", board.transform, false).gameObject;
        boardHandler.fail.GetComponent<Text>().text = "The leaderboard could not be loaded";
        // Hidden with its Save button and name field; the start program's name command writes
        // inpName.text directly.
        var namePanel = Make("NamePanel", board.transform, false).transform;
        boardHandler.inpName = Add<InputField>("Name", namePanel);
        boardHandler.txtFail = Add<Text>("NameFail", namePanel, false).gameObject;
        boardHandler.txtFail.GetComponent<Text>().text = "Empty or taken name";
        Button("Save", namePanel, boardHandler.OnSaveScoreClick);
        Button("LeaderboardClose", board.transform, boardHandler.OnCloseClick);
    }
}
