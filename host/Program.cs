// The start example: plays the engine's part (the start scene, the frame loop, clicks and a text view of the screen).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using proCarMaker;

public static class StartScene
{
    /// <summary>
    /// The Canvas root made by Build; Field and Show search below it, so Build must run first.
    /// </summary>
    public static Transform Canvas;
    /// <summary>
    /// MainMono on the inactive Game root; Show reads its m_tranBg to list map objects.
    /// </summary>
    public static MainMono Main;

    /// <summary>
    /// SetParent with false keeps the new object's local position, rotation and scale instead of
    /// its world pose, so it sits at its parent's origin.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// T is added to an object that already carries an Image, and the new T component is returned.
    /// </summary>
    static T Button<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent, typeof(Image), typeof(T)).GetComponent<T>();
    }

    // 引擎场景不写出来：这里用代码搭起开始场景
    public static void Build()
    {
        var cam = Make("Main Camera", null, typeof(Camera));
        // Camera.main finds the camera through this tag, and Show depends on it.
        cam.tag = "MainCamera";
        // Placed 20 units up and 12 back, then tilted 60 degrees down to look at the map.
        cam.transform.position = new Vector3(0, 20, -12);
        cam.transform.rotation = Quaternion.Euler(60, 0, 0);
        Make("EventSystem", null, typeof(EventSystem));
        Canvas = Make("Canvas", null, typeof(Canvas)).transform;

        // The game root starts inactive, so its components do not wake until GameLoder.StartGame
        // activates it.
        var root = Make("Game", null);
        root.SetActive(false);
        var loder = Make("GameLoder", null).AddComponent<GameLoder>();

        // LoadGame stays inactive while its fields are filled, so it wakes with the buttons
        // already wired.
        var loadGo = Make("LoadGame", Canvas);
        loadGo.SetActive(false);
        var load = loadGo.AddComponent<LoadGame>();
        load.choose = Button<Toggle>("choose", loadGo.transform);
        load.agreeBtn = Button<Button>("agreeBtn", loadGo.transform);
        load.refuseBtn = Button<Button>("refuseBtn", loadGo.transform);
        load.protocolBtn = Button<Button>("protocolBtn", loadGo.transform);
        load.privacyBtn = Button<Button>("privacyBtn", loadGo.transform);
        load.GameLoder = loder.gameObject;
        loder.gameRoot = root;
        loder.loadGame = loadGo;

        // The MainMono fields are filled before the root is activated, so they are set when it
        // first wakes.
        Main = root.AddComponent<MainMono>();
        Main.m_tranCanvas = Canvas;
        Main.m_tranBg = Make("Bg", root.transform).transform;
        Main.m_tranEffectGroup = Make("EffectGroup", root.transform).transform;
        Main.m_tranBoxGroup = Make("BoxGroup", root.transform).transform;
        Main.m_auBG = Make("auBG", root.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        Main.m_auFront = Make("auFront", root.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        Main.m_auFrontLoop = Make("auFrontLoop", root.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        Main.AudioNumber = 5;
        Main.defaultHouseBgColor = new[] { Color.white, Color.gray };

        var uiText = Make("UIText", Canvas).AddComponent<UIText>();
        uiText.btn1 = Button<Button>("btn1", uiText.transform);
        uiText.btn2 = Button<Button>("btn2", uiText.transform);
        // LoadGame is shown last; GameLoder.Start hides it again when the agreement was already
        // accepted.
        loadGo.SetActive(true);
    }

    /// <summary>
    /// Builds each InputField's slash-separated path up to the root and returns the first whose
    /// path ends with the given text, or null. A field "name" under Canvas/Panel has the path
    /// Canvas/Panel/name, which "Panel/name" matches.
    /// </summary>
    public static InputField Field(string path)
    {
        foreach (var f in Canvas.GetComponentsInChildren<InputField>())
        {
            var p = f.name;
            for (var t = f.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
            if (p.EndsWith(path)) return f;
        }
        return null;
    }

    public static void Show()
    {
        Console.Write(EngineHost.Dump(Canvas));
        // Stops after the UI dump while there is no game root or background.
        if (Main == null || Main.m_tranBg == null) return;
        Console.WriteLine("-- map --");
        foreach (var t in Main.m_tranBg.GetComponentsInChildren<Transform>())
        {
            // GetComponentsInChildren includes the root itself, so it is skipped.
            if (t == Main.m_tranBg) continue;
            // Each map object is projected to screen pixels through the tagged camera and printed
            // as whole numbers.
            var p = Camera.main.WorldToScreenPoint(t.position);
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0},{2:0})", t.name, p.x, p.y));
        }
    }
}

public static class Program
{
    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any system locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Main()
    {
        // UTF-8 output lets non-ASCII names and texts print.
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        StartScene.Build();
        // Runs a tenth of a second first, so the scene starts before the first command.
        EngineHost.Run(0.1f);
        string line;
        // Ends on end of input, on quit, or when EngineHost.QuitRequested is set.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Splitting into at most three parts keeps spaces in typed text: "type Panel/name
            // hello world" gives type, Panel/name and "hello world".
            var a = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            switch (a[0])
            {
                case "click":
                    if (!EngineHost.Click(a[1])) Console.WriteLine("no such button: " + a[1]);
                    break;
                case "type":
                    var field = StartScene.Field(a[1]);
                    // Omitting the text clears the field.
                    if (field != null) field.text = a.Length > 2 ? a[2] : "";
                    else Console.WriteLine("no such field: " + a[1]);
                    break;
                case "wait":
                    EngineHost.Run(F(a[1]));
                    break;
                case "drag":
                    // The line is split again without a limit, because drag needs five words.
                    var p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    EngineHost.Drag(new Vector2(F(p[1]), F(p[2])), new Vector2(F(p[3]), F(p[4])));
                    break;
                case "show":
                    StartScene.Show();
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("commands: click PATH | type PATH TEXT | wait SECONDS | drag X1 Y1 X2 Y2 | show | quit");
                    break;
            }
            // Every command is followed by a tenth of a second of frames, so its effect shows
            // before the next command is read.
            EngineHost.Run(0.1f);
        }
    }
}
