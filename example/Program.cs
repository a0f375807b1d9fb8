// The start of the game on the engine stand-in, doing the Unity player's part: it registers scene 0
// (Splash) and scene 1 (GameManger and all it is wired to, art as blank placeholders), loads scene 0,
// steps frames at 60 a second and turns lines of standard input into clicks, taps, keys and waits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the game headlessly: Start builds and settles the scenes, then Run feeds it commands.
/// Scene fills Panels and Sub, and Do and Report read them later, so both always refer to the
/// latest build of scene 1.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame of simulated time, 1/60 s or about 0.0167 s; every Host.Frame call here advances
    /// by this step, so each command's effect is measured in whole frames.
    /// </summary>
    private const float Frame = 1 / 60f;
    /// <summary>
    /// Every panel made by Panel, in creation order; Report lists the active ones in that order,
    /// and Scene clears the list first so a reload of scene 1 does not keep panels from the
    /// discarded build.
    /// </summary>
    private static readonly List<GameObject> Panels = new List<GameObject>();
    /// <summary>
    /// The SubCamera of the latest scene 1 build; click projects a button's world position through
    /// it to get the screen point to press.
    /// </summary>
    private static Camera Sub;

    public static void Main()
    {
        Start();
        Run(Console.In);
    }

    public static void Start()
    {
        Host.RegisterScene(0, () => Make("Splash", null).AddComponent<Splash>());
        Host.RegisterScene(1, Scene);
        Host.LoadScene(0);
        // Steps up to 600 frames, ten seconds of game time, until a GameManger exists, which Scene
        // creates; if none appears the loop simply ends and Run starts with the splash still
        // showing.
        for (int i = 0; i < 600 && !Host.FindAll<GameManger>().Any(); i++) Host.Frame(Frame);
        // Ten more frames, about 0.17 s, let the new scene run its first updates before the first
        // command arrives.
        for (int i = 0; i < 10; i++) Host.Frame(Frame);
    }

    /// <summary>
    /// Reads one command per line until the input ends or Host.QuitRequested turns true, echoing
    /// each behind "&gt; " and following it with a state report, so the output reads as a
    /// transcript.
    /// </summary>
    public static void Run(TextReader input)
    {
        string line;
        while (!Host.QuitRequested && (line = input.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // Trim drops outer spaces, and Split with a limit of 2 keeps everything after the
            // first space as one argument, so 'wait 1.5' gives 'wait' and '1.5'; an empty line
            // gives one empty word and falls to the help text.
            Do(line.Trim().Split(' ', 2));
            Report();
        }
    }

    private static void Do(string[] words)
    {
        switch (words[0])
        {
            case "click":
                // Among enabled colliders with that name, takes the one with the lowest world z,
                // nearest the SubCamera at z -10: a button on a z -5 popup wins over a same-named
                // button at z 0.
                BoxCollider2D button = Host.FindAll<BoxCollider2D>().Where(c => c.enabled && c.name == words[1]).OrderBy(c => c.transform.position.z).FirstOrDefault();
                if (button == null) Console.WriteLine("no button " + words[1]);
                else Click(Sub.WorldToScreenPoint(button.transform.position));
                break;
            case "tap":
                // Presses the bottom middle of the screen, since Unity counts screen y up from the
                // bottom: on a 1080 by 1920 screen that is (540, 288).
                Click(new Vector3(Screen.width / 2f, Screen.height * 0.15f, 0));
                break;
            case "back":
                // Escape is held for one frame and released in the next, so the game sees one
                // press; Unity reports the Android back key as Escape.
                Input.Keys.Add(KeyCode.Escape);
                Host.Frame(Frame);
                Input.Keys.Remove(KeyCode.Escape);
                Host.Frame(Frame);
                break;
            case "blur":
            case "focus":
                // Focus is given for 'focus' and taken away for 'blur', then one frame lets the
                // game react to the change.
                Host.Focus(words[0] == "focus");
                Host.Frame(Frame);
                break;
            case "wait":
                // Converts seconds to frames at 60 a second, rounded to the nearest: 'wait 1.5'
                // runs 90 frames, 'wait 0.01' one frame (0.6 rounds up), and zero or a negative
                // value none. InvariantCulture makes the decimal point a dot in any locale, and
                // the loop ends early once quitting is requested.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 0 && !Host.QuitRequested; i--) Host.Frame(Frame);
                break;
            default:
                Console.WriteLine("commands: click NAME, tap, back, blur, focus, wait SECONDS");
                break;
        }
    }

    /// <summary>
    /// A press in one frame and a release in the next, both at the same screen point, so the game
    /// sees a down and then an up at that spot.
    /// </summary>
    private static void Click(Vector3 screen)
    {
        Input.mousePosition = screen;
        Input.mouseDown = true;
        Host.Frame(Frame);
        Input.mouseUp = true;
        Host.Frame(Frame);
    }

    /// <summary>
    /// Prints only a splash line while no GameManger exists; otherwise it prints the game state and
    /// time scale, the active panels, the labels whose text is non-empty and whose alpha is above
    /// zero, and every sprite with its sprite name.
    /// </summary>
    private static void Report()
    {
        GameManger gm = Host.FindAll<GameManger>().FirstOrDefault();
        if (gm == null)
        {
            Console.WriteLine("  scene 0 (splash)");
            return;
        }
        Console.WriteLine($"  state: {gm.GS}, timeScale {Time.timeScale}\n"
            + "  panels: " + string.Join(", ", Panels.Where(p => p.activeInHierarchy).Select(p => p.name)) + "\n"
            + "  labels: " + string.Join(", ", Host.FindAll<UILabel>().Where(l => l.text != string.Empty && l.alpha > 0).Select(l => l.name + "=" + l.text)) + "\n"
            + "  sprites: " + string.Join(", ", Host.FindAll<UISprite>().Select(s => s.name + "=" + s.spriteName)));
    }

    /// <summary>
    /// With parent null the object goes to the scene root. SetParent with false keeps local values,
    /// so x, y and z are measured in the parent's space, for example in UI units under the scaled
    /// UI Root. Objects made with active false start hidden.
    /// </summary>
    private static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    private static GameObject Panel(string name, Transform parent, bool active, float z = 0)
    {
        GameObject panel = Make(name, parent, 0, 0, z, active);
        Panels.Add(panel);
        return panel;
    }

    private static GameObject Button(string name, GameObject parent, float x, float y)
    {
        GameObject go = Make(name, parent.transform, x, y);
        // The 160 by 160 size is in the parent's local units, so under the UI Root it is about
        // 0.19 world units across (160 × 0.001199041).
        go.AddComponent<BoxCollider2D>().size = new Vector2(160, 160);
        // The shown TweenScale defaults both from and to to one, so playing this tween leaves the
        // scale at one until those values are set.
        go.AddComponent<TweenScale>().enabled = false;
        return go;
    }

    private static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Make(name, parent.transform).AddComponent<UILabel>();
        // Text defaults to empty, which keeps the label out of Report until the game writes to it.
        label.text = text;
        return label;
    }

    private static UISprite Sprite(GameObject go, string spriteName)
    {
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// The tweener is disabled so it does not start on creation; the shown UITweener advances only
    /// in Update, which Unity calls only on enabled behaviours, and Play enables it.
    /// </summary>
    private static T Tween<T>(GameObject go, float duration, UITweener.Style style = UITweener.Style.Once) where T : UITweener, new()
    {
        T tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.style = style;
        tween.enabled = false;
        return tween;
    }

    /// <summary>
    /// Makes count plain objects named by name plus index: Assets&lt;Material&gt;("Cube", 5) gives
    /// Cube0 to Cube4.
    /// </summary>
    private static T[] Assets<T>(string name, int count) where T : UnityEngine.Object, new() =>
        Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();

    /// <summary>
    /// Rises from 0 to 1 at the midpoint and falls back to 0, with slopes of 4 and -4 at the ends,
    /// so a tween sampled through it goes from its from value to its to value and back again.
    /// </summary>
    private static AnimationCurve Bump() => new AnimationCurve(new Keyframe(0, 0, 4, 4), new Keyframe(0.5f, 1), new Keyframe(1, 0, -4, -4));

    private static void Scene()
    {
        Panels.Clear();
        GameManger gm = Make("GameManger", null).AddComponent<GameManger>();
        // The SubCamera sits at z -10 with orthographic size 1, so it shows 2 world units of
        // height; with the UI Root scale below, that is about 1668 UI units (2 / 0.001199041).
        Sub = gm.SubCamera = Make("SubCamera", null, 0, 0, -10).AddComponent<Camera>();
        Sub.orthographicSize = 1;

        // The UI in pixels: the root's scale is the one the promo's close button is placed by.
        GameObject ui = Make("UI Root", null);
        ui.transform.localScale = Vector3.one * 0.001199041f;
        gm.My_ADS_Scale_Transform = ui.transform;
        // A 1000 by 1700 collider at z 10, behind the buttons at z 0 and the popups at z -5, and
        // taller than the 1668 units the SubCamera shows.
        Make("Background", ui.transform, 0, 0, 10).AddComponent<BoxCollider2D>().size = new Vector2(1000, 1700);
        gm.Black_Object = Panel("Black", ui.transform, false, 5);
        Sprite(gm.Black_Object, "Black");

        gm.Start_Object = Panel("Menu", ui.transform, true);
        GameObject title = Make("Title", gm.Start_Object.transform, 0, 600);
        Sprite(title, "Title");
        gm.Start_Alpha_Tween = Tween<TweenAlpha>(title, 0.3f);
        gm.Start_Alpha_Tween.to = 0;
        gm.Start_Scale_Tween = Tween<TweenScale>(title, 0.3f);
        gm.Start_Scale_Tween.to = Vector3.one * 1.5f;
        string[] menu = { "Start", "Help", "Sound", "Rank", "Achievement", "NoADS", "Restore", "Evaluation", "Facebook", "Aid" };
        // Lays the ten buttons out four to a row, at x -300, -100, 100 and 300 and in rows at y
        // 400, 200 and 0: NoADS, index 5, lands at (-100, 200) and Aid, index 9, at (-100, 0).
        GameObject[] buttons = menu.Select((n, i) => Button(n, gm.Start_Object, -300 + 200 * (i % 4), 400 - 200 * (i / 4))).ToArray();
        gm.Sound_UI = Sprite(buttons[2], "Sound-on");
        // Index 0 is the menu's label; index 1 is filled with the HUD's Game_Best label further
        // down.
        gm.Best_Text = new[] { Label("Best", gm.Start_Object), null };
        gm.Last_Score_Text = Label("Last_Score", gm.Start_Object);

        gm.Aid_Object = Panel("Aid_Panel", ui.transform, false);
        Label("Aid_Text", gm.Aid_Object, "Aid");

        gm.Main_Object = Panel("Game_HUD", ui.transform, false);
        Button("Stop", gm.Main_Object, 300, 700);
        gm.Score_Text = Label("Score", gm.Main_Object);
        gm.Score_Alpha_Tween = Tween<TweenAlpha>(gm.Score_Text.gameObject, 0.3f);
        gm.Best_Text[1] = Label("Game_Best", gm.Main_Object);
        gm.Tap_Alpha_Tween = Tween<TweenAlpha>(Label("Tap", gm.Main_Object, "TAP").gameObject, 0.3f);
        gm.Tap_Alpha_Tween.to = 0;
        gm.Alert_Alpha_Tween = Tween<TweenAlpha>(Label("Alert", gm.Main_Object, "NEW BEST").gameObject, 0.5f);
        gm.Alert_Alpha_Tween.from = 0;

        gm.Stop_Object = Panel("Pause", ui.transform, false);
        Button("Resume", gm.Stop_Object, -100, 0);
        Button("Back", gm.Stop_Object, 100, 0);

        // Exit, Network, Rating, Thanks and Promo sit at z -5, in front of the z 0 panels, which
        // is why their buttons win in click.
        gm.Exit_Object = Panel("Exit", ui.transform, false, -5);
        gm.Exit_UI = Sprite(gm.Exit_Object, "quit");
        Button("Yes", gm.Exit_Object, -100, -200);
        Button("No", gm.Exit_Object, 100, -200);

        gm.Network_Object = Panel("Network", ui.transform, false, -5);
        gm.Network_UI = Sprite(gm.Network_Object, "Error");

        gm.Evaluation_Object = Panel("Rating", ui.transform, false, -5);
        GameObject rating = Make("Rating_Window", gm.Evaluation_Object.transform);
        gm.Evaluation_Position_Tween = Tween<TweenPosition>(rating, 0.3f);
        gm.Evaluation_Alpha_Tween = Tween<TweenAlpha>(rating, 0.3f);
        // Five star buttons, Rate1 to Rate5, at x -400 + 160 × i, which is -240, -80, 80, 240 and
        // 400, all at y 100. With the Rate button added last, Evaluation_UI holds six sprites: the
        // stars at indexes 0 to 4 and Rate at index 5.
        List<UISprite> stars = Enumerable.Range(1, 5).Select(i => Sprite(Button("Rate" + i, rating, -400 + 160 * i, 100), "Star_None")).ToList();
        stars.Add(Sprite(Button("Rate", rating, -100, -200), "Rate_None"));
        gm.Evaluation_UI = stars.ToArray();
        // This Close, the Thanks one and the Promo one share both a name and a world depth, so the
        // depth order in click cannot tell them apart.
        Button("Close", rating, 100, -200);
        gm.Evaluation_Thanks_Object = Panel("Thanks", ui.transform, false, -5);
        Sprite(gm.Evaluation_Thanks_Object, "Thanks");
        Button("Close", gm.Evaluation_Thanks_Object, 100, -200);

        gm.My_ADS_Object = Panel("Promo", ui.transform, false, -5);
        // One button carries both the promo texture and the collider that the game gets as
        // My_ADS_Collider; its Close button starts at the same spot, (0, 0).
        GameObject promo = Button("My_ADS", gm.My_ADS_Object, 0, 0);
        gm.My_ADS_UI = promo.AddComponent<UITexture>();
        gm.My_ADS_Collider = promo.GetComponent<BoxCollider2D>();
        gm.My_ADS_Close_Transform = Button("Close", gm.My_ADS_Object, 0, 0).transform;

        // Index 0 is the tutorial panel and indexes 1 and 2 are its pages, filled by the loop;
        // page 1 starts active and page 2 hidden, and all three go into Panels.
        gm.Tutorial_Object = new[] { Panel("Tutorial", ui.transform, false), null, null };
        for (int i = 1; i < 3; i++)
        {
            gm.Tutorial_Object[i] = Panel("Page" + i, gm.Tutorial_Object[0].transform, i == 1);
            // Each page's Start has the same name and spot, (-300, 400), and the same depth as the
            // menu's first button, so depth does not separate them.
            Button("Start", gm.Tutorial_Object[i], -300, 400);
        }

        // The play world: tiles are laid from (-1.5, 0.1, -4) in steps of 0.48, so the fifth, where the
        // ball stands, is at (0.42, 0.1, -2.08); the ball rests at Ball_Height 1.11 above the ground.
        gm.Game_Object = Make("Game", null, 0, 0, 0, false);
        gm.Game_Transform = gm.Game_Object.transform;
        GameObject ball = Make("Ball", gm.Game_Transform, 0.42f, 1.11f, -2.08f);
        gm.Ball = ball.transform;
        gm.Ball_Rigidbody = ball.AddComponent<Rigidbody>();
        // The ball's 0.1 cube collider carries a Road_Trigger, which is handed the game manager.
        ball.AddComponent<BoxCollider>().size = Vector3.one * 0.1f;
        ball.AddComponent<Road_Trigger>().GM = gm;
        gm.Ball_Position_Tween = Tween<TweenPosition>(ball, 0.3f);
        gm.Ball_Position_Tween.animationCurve = Bump();
        gm.Ball_Image_Object = Make("Ball_Image", ball.transform);
        gm.Character_Mesh_Renderer = gm.Ball_Image_Object.AddComponent<MeshRenderer>();
        gm.Ball_Rotation_Tween = Tween<TweenRotation>(gm.Ball_Image_Object, 0.3f);
        gm.Stun_Object = Make("Stun", ball.transform, 0, 0.5f, 0, false);

        GameObject top = Make("PegTop", gm.Game_Transform);
        // Centred 1.2 up and 2.4 tall, the box spans y 0 to 2.4, which covers the ball's height of
        // 1.11.
        top.tag = "Over";
        BoxCollider topBox = top.AddComponent<BoxCollider>();
        topBox.center = Vector3.up * 1.2f;
        topBox.size = new Vector3(0.3f, 2.4f, 0.3f);
        gm.PegTop_Transform = top.transform;
        gm.PegTop_Rotation_Transform = Make("PegTop_Rotation", top.transform).transform;

        GameObject jump = Make("Jump_Tween", gm.Game_Transform);
        gm.Jump_Tween_Transform = jump.transform;
        gm.Jump_Position_Tween = Tween<TweenPosition>(jump, 0.2f);
        // Through the Bump curve over 0.2 s, this object goes from the origin down 0.1, reached at
        // 0.1 s, and back to the origin at 0.2 s.
        gm.Jump_Position_Tween.to = Vector3.down * 0.1f;
        gm.Jump_Position_Tween.animationCurve = Bump();

        gm.Particle_Transform = Make("Particles", gm.Game_Transform).transform;
        // Index 0 is the cube particle system and index 1 the circle one.
        gm.Particle_System = new[] { Make("Cube_Particle", gm.Particle_Transform).AddComponent<ParticleSystem>(), Make("Circle_Particle", gm.Particle_Transform).AddComponent<ParticleSystem>() };
        gm.Over_Particle = Make("Over_Particle", ball.transform).AddComponent<ParticleSystem>();

        gm.Score_Up_Text = Label("Score_Up", gm.Game_Object);
        gm.Score_Up_Position_Tween = Tween<TweenPosition>(gm.Score_Up_Text.gameObject, 0.5f);
        gm.Score_Up_Alpha_Tween = Tween<TweenAlpha>(gm.Score_Up_Text.gameObject, 0.5f);
        gm.Score_Up_Alpha_Tween.to = 0;

        gm.Speed_Down_Object = new GameObject[2];
        gm.Speed_Down_Transform = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            // Two speed-down items, hidden at first, each with a 0.3 cube collider and the PegTop
            // as its target.
            gm.Speed_Down_Object[i] = Make("Speed_Down" + i, gm.Game_Transform, 0, 0, 0, false);
            gm.Speed_Down_Transform[i] = gm.Speed_Down_Object[i].transform;
            gm.Speed_Down_Object[i].AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
            Speed_Down item = gm.Speed_Down_Object[i].AddComponent<Speed_Down>();
            item.GM = gm;
            item.Target_Transform = gm.PegTop_Transform;
        }
        gm.Speed_Down_Effect_Object = Make("Speed_Down_Effect", gm.Game_Transform, 0, 0, 0, false);
        gm.Speed_Down_Effect_Transform = gm.Speed_Down_Effect_Object.transform;

        // The camera follows the ball through the pivot, looking down at 60 degrees.
        gm.Camera_Transform = new[] { Make("Camera_Pivot", null, 0.42f, 1.11f, -2.08f).transform, null };
        // The shake object is a child of the pivot, so the shake tween moves it around the pivot
        // without changing the pivot's own position.
        gm.Camera_Transform[1] = Make("Camera_Shake", gm.Camera_Transform[0]).transform;
        // PingPong over 0.05 s swings the shake object between its origin and 0.05 to the right,
        // turning back every 0.05 s for as long as the tween is enabled.
        gm.Over_Move_Position_Tween = new[] { Tween<TweenPosition>(gm.Camera_Transform[1].gameObject, 0.05f, UITweener.Style.PingPong) };
        gm.Over_Move_Position_Tween[0].to = Vector3.right * 0.05f;
        GameObject main = Make("MainCamera", gm.Camera_Transform[1]);
        main.transform.localRotation = Quaternion.Euler(60, 0, 0);
        // Places the camera 20 units back along its own view: Euler(60, 0, 0) turns (0, 0, -20)
        // into about (0, 17.32, -10), so the camera looks down through the pivot.
        main.transform.localPosition = main.transform.localRotation * (Vector3.back * 20);
        gm.MainCamera = main.AddComponent<Camera>();
        // Orthographic size 6 shows 12 world units of height.
        gm.MainCamera.orthographicSize = 6;

        // Four playable colours; the last cube material is the neutral one.
        gm.Ground_Mesh = Assets<Mesh>("Mesh", 2);
        gm.Ground_Cube_Material = Assets<Material>("Cube", 5);
        gm.Shadow_Ground_Cube_Material = Assets<Material>("Cube_Shadow", 5);
        gm.Ground_Circle_Material = Assets<Material>("Circle", 4);
        gm.Shadow_Ground_Circle_Material = Assets<Material>("Circle_Shadow", 4);
        gm.Light_Sprite = Assets<UnityEngine.Sprite>("Light", 4);
        gm.Item_Sprite = Assets<UnityEngine.Sprite>("Item", 2);
        gm.Trace_Sprite = Assets<UnityEngine.Sprite>("Trace", 2);
        // One particle colour for each playable colour, each at alpha 0.275.
        gm.Particle_Color = new[] { new Color(1, 0, 0, 0.275f), new Color(0, 1, 0, 0.275f), new Color(0, 0, 1, 0.275f), new Color(1, 1, 0, 0.275f) };
        gm.Game_Curve = Bump();
        GameObject sounds = Make("Sounds", null);
        // Eleven AudioSources, all on the single Sounds object.
        gm.Audio_Play = Enumerable.Range(0, 11).Select(i => sounds.AddComponent<AudioSource>()).ToArray();

        // The tile and block light prefabs, kept inactive.
        gm.Cube_Object = Make("Cube", null, 0, 0, 0, false);
        BoxCollider trigger = gm.Cube_Object.AddComponent<BoxCollider>();
        trigger.center = Vector3.up * 1.2f;
        // Like the PegTop's box, this trigger is centred 1.2 up and is 2.4 tall, but it is 0.4
        // wide.
        trigger.size = new Vector3(0.4f, 2.4f, 0.4f);
        Obstacle obstacle = gm.Cube_Object.AddComponent<Obstacle>();
        obstacle.Trigger = new[] { trigger };
        GameObject block = Make("Block", gm.Cube_Object.transform);
        GameObject shadow = Make("Block_Shadow", block.transform);
        obstacle.Block = block.transform;
        obstacle.Block_Shadow = shadow.transform;
        // In each pair, index 0 is the block and index 1 its shadow.
        obstacle.Ground_Filter = new[] { block.AddComponent<MeshFilter>(), shadow.AddComponent<MeshFilter>() };
        obstacle.Ground_Randerer = new[] { block.AddComponent<MeshRenderer>(), shadow.AddComponent<MeshRenderer>() };
        obstacle.Light_Object = Make("Light", gm.Cube_Object.transform, 0, 0.5f);
        obstacle.Light_Renderer = obstacle.Light_Object.AddComponent<SpriteRenderer>();
        // Over 0.3 s the tile light grows to twice its size while it fades to zero.
        obstacle.Light_Scale_Tween = Tween<TweenScale>(obstacle.Light_Object, 0.3f);
        obstacle.Light_Scale_Tween.to = Vector3.one * 2;
        obstacle.Light_Alpha_Tween = new[] { Tween<TweenAlpha>(obstacle.Light_Object, 0.3f) };
        obstacle.Light_Alpha_Tween[0].to = 0;
        obstacle.Trace_Object = Make("Trace", gm.Cube_Object.transform, 0, 0.45f);
        obstacle.Trace_Renderer = obstacle.Trace_Object.AddComponent<SpriteRenderer>();
        gm.Block_Light_Object = Make("Block_Light", null, 0, 0, 0, false);
        // BlockLightPool.Create takes a SpriteRenderer (for the colour) and a TweenAlpha (for the
        // 0.4 s fade) from each copy it makes, so this prefab needs both.
        gm.Block_Light_Object.AddComponent<SpriteRenderer>();
        Tween<TweenAlpha>(gm.Block_Light_Object, 0.4f);

        GameObject services = Make("Services", null);
        gm.InApp = services.AddComponent<CompleteProject.Purchaser>();
        gm.InApp.GM = gm;
        gm.googleAnalytics = services.AddComponent<GoogleAnalyticsV4>();
    }
}
