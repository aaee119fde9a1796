// The host's part, which the Unity player and the scene files play in the real game: builds each
// scene in code, runs frames and turns typed commands into clicks and button presses.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>The game server that Base0's login talks to: the stand-in on this machine.</summary>
    public static string Server = "http://127.0.0.1:5080";

    /// <summary>
    /// The static constructor runs before Main, so Engine.Frame can call Build at the end of any
    /// frame in which a scene load was asked for.
    /// </summary>
    static Host() => Engine.Build = Build;

    public static void Main(string[] args)
    {
        // An optional first argument replaces the server address that Base0's Login02 is given.
        if (args.Length > 0)
            Server = args[0];
        // LoadScene only records the name, so Base0 is built at the end of the first of the frames
        // that Run then plays.
        Run("load Base0");
        Console.WriteLine("commands: click <object> | drag <dx> | press <object> <method> [arg] | load <scene> | wait <seconds> | show <object> | quit");
        // Reads until the input ends or a line is just quit, with or without spaces around it.
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // A malformed command throws, for example a missing argument or an object name
                // that matches nothing. No frames run for that command; the message is printed and
                // the loop goes on.
                Console.WriteLine(e.Message);
            }
        }
    }

    /// <summary>Runs one command, then half a second of frames (wait: its own seconds).</summary>
    public static void Run(string command)
    {
        // Repeated spaces give no empty words. An empty line gives no words, so FirstOrDefault is
        // null and the command falls through to unknown command.
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = 0.5f;
        switch (w.FirstOrDefault())
        {
            case "click":
                Input.mousePosition = Find(w[1]).transform.position;
                Input.held = true;
                // Input.Step in this frame sees the button newly held, so GetMouseButtonDown is
                // true for this frame's Update calls. The release is seen in the first frame of
                // Engine.Run below.
                Engine.Frame();
                Input.held = false;
                break;
            case "drag":
                // Pressed below the pegs, so the drag clicks none of them.
                Input.mousePosition = new Vector3(0, -50, 0);
                Input.held = true;
                // Eleven frames run with the button held. The first presses at x 0, and x grows by
                // a tenth of the distance after each frame, so drag 30 visits 0, 3, ... 30.
                for (int i = 0; i <= 10; i++, Input.mousePosition.x += float.Parse(w[1]) / 10)
                    Engine.Frame();
                Input.held = false;
                break;
            case "press":
                // Takes the first component with a public method of that name. The method's
                // parameter types then convert each extra word, so the word 2 becomes the int 2
                // for an int parameter. More words than parameters throw.
                Component target = Find(w[1]).Components.First(c => c.GetType().GetMethod(w[2]) != null);
                var parameters = target.GetType().GetMethod(w[2]).GetParameters();
                // Engine.Call logs an exception thrown inside the method instead of letting it
                // reach Main.
                Engine.Call(target, w[2], w.Skip(3).Select((a, i) => Convert.ChangeType(a, parameters[i].ParameterType)).ToArray());
                break;
            case "load":
                SceneManager.LoadScene(w[1]);
                break;
            case "wait":
                // Replaces the default half second, so wait 2 runs 128 frames at the stub's 1/64 s
                // step.
                seconds = float.Parse(w[1]);
                break;
            case "show":
                GameObject go = Find(w[1]);
                Console.WriteLine($"{go.name} active={go.activeSelf} position={go.transform.position} angles={go.transform.eulerAngles}");
                // Skip(1) leaves out the Transform, which the GameObject constructor always adds
                // first; GetFields lists only public fields.
                foreach (Component c in go.Components.Skip(1))
                    Console.WriteLine("  " + c.GetType().Name + string.Concat(c.GetType().GetFields().Select(f => $" {f.Name}={Show(f.GetValue(c))}")));
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
        // At 1/64 s a frame the default 0.5 s is 32 frames, run after any frames the click or drag
        // already played.
        Engine.Run(seconds);
    }

    /// <summary>The object of that name, an active one first.</summary>
    public static GameObject Find(string name) =>
        Engine.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).First();

    /// <summary>
    /// Engine objects print by name and arrays element by element, so a list holding red1 and then
    /// a null slot shows [red1, null].
    /// </summary>
    static string Show(object value) => value is UnityEngine.Object o ? o.name
        : value is Array a ? "[" + string.Join(", ", a.Cast<object>().Select(Show)) + "]" : value?.ToString() ?? "null";

    /// <summary>
    /// Each new GameObject adds itself to Engine.objects, so it joins the scene being built. Its
    /// position is a world position and does not follow the parent.
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static Text Label(string name) => Make(name).AddComponent<Text>();

    /// <summary>A peg's base: a tall box on layer "Base" that a click hits.</summary>
    static GameObject Peg(GameObject go)
    {
        // The layer is registered on first use, so its index matches the mask that Gamemanager
        // later builds from the same name.
        go.layer = LayerMask.NameToLayer("Base");
        // The stub raycast hits when the pointer is within 1 unit of the peg in x and 20 units in
        // y, so the whole height of the peg counts.
        go.AddComponent<BoxCollider>().size = new Vector3(2, 40, 2);
        return go;
    }

    /// <summary>Builds a scene as its scene file would.</summary>
    public static void Build(string scene)
    {
        if (scene == "Base0")
        {
            // The ADS object survives later loads once dontDel's Awake has run in the next frame.
            GameObject ads = Make("ADS");
            ads.AddComponent<AdsManager>();
            ads.AddComponent<dontDel>();
            Login02 login = Make("Login").AddComponent<Login02>();
            login.isOne = true;
            login.Server = Server;
            login.RetSet = Make("RetSet", active: false).transform;
        }
        else if (scene == "Game02_Home")
        {
            GameObject home = Make("Home");
            Login02 login = home.AddComponent<Login02>();
            TTF0 fonts = home.AddComponent<TTF0>();
            login.AA = fonts.AA = new Font { name = "AA" };
            login.BB = fonts.BB = new Font { name = "BB" };
            login.name01 = Label("name01");
            login.ret01 = Label("ret01");
            login.aboutname = Label("aboutname");
            login.aboutUS_ = Label("aboutUS");
            home.AddComponent<MainLevel>();
            Make("logo").AddComponent<Rot>();
        }
        else if (scene == "Colour")
        {
            // Two colours and a spare peg, each peg full but the spare: three moves win.
            Transform rig = Make("CameraRig").transform;
            // The camera sits at z -20 and the pegs at z 0, so a ray from it meets them at
            // distance 20, which the raycast needs to be non-negative.
            GameObject cam = Make("Camera", new Vector3(0, 0, -20), rig);
            cam.AddComponent<Camera>();
            cam.AddComponent<GameManager_02>().Movetext = Label("Moves");
            cam.AddComponent<TagMove02>();
            string[] pegs = { "Red", "Green", "Blue" };
            // Red holds red1 under blue1, Green is empty, and Blue holds blue2 under red2.
            string[][] deal = { new[] { "red1", "blue1" }, new string[0], new[] { "blue2", "red2" } };
            for (int i = 0; i < 3; i++)
            {
                Vector3 at = new Vector3(i * 10 - 10, 0, 0);
                GameObject peg = Make(pegs[i], at);
                GetBox01 box = peg.AddComponent<GetBox01>();
                // One slot for each disc a peg holds, GameManager_02.Layer, which is 2.
                box.Nowlist = new Transform[GameManager_02.Layer];
                Peg(Make("box2", at, peg.transform));
                Make("pole", at, peg.transform);
                Make("top", at + Vector3.up * 10, peg.transform);
                foreach (string name in deal[i])
                {
                    // NowNumber counts the discs already dealt, so the first disc stands at y 1
                    // and the second at y 2.
                    GameObject disc = Make(name, at + Vector3.up * (box.NowNumber + 1));
                    Tag_02 tag = disc.AddComponent<Tag_02>();
                    tag.parent0 = peg.transform;
                    // Drops the last character and capitalises the first, so red1 gives Red and
                    // blue2 gives Blue, the name of the peg the disc must reach.
                    tag.Target = char.ToUpper(name[0]) + name.Substring(1, name.Length - 2);
                    disc.AddComponent<Renderer>().material = new Material { name = tag.Target };
                    disc.AddComponent<Rigidbody>();
                    disc.AddComponent<MeshCollider>();
                    box.Nowlist[box.NowNumber++] = disc.transform;
                }
            }
        }
        else if (scene[0] >= '1' && scene[0] <= '9')
        {
            int n = scene[0] - '0';
            Make("Main").AddComponent<Gamemanager>();
            for (int i = 1; i <= 3; i++)
                Peg(Make("box" + i, new Vector3(i * 10 - 20, 0, 0))).AddComponent<BoxGet>();
            Make("Camera", new Vector3(0, 0, -20)).AddComponent<Camera>();
            LockTime pause = Make("Pause").AddComponent<LockTime>();
            pause.NowTag = n;
            pause.isAdd = true;
            pause.Baselist = new Transform[3];
            pause.DiskList = new Transform[n];
            Material glow = new Material { name = "highlight" };
            for (int i = 0; i < n; i++)
            {
                // Inactive prefabs: LockTime lays copies of them.
                GameObject disc = Make("disc" + (i + 1), active: false);
                disc.AddComponent<TagMove>().BaseMat = glow;
                disc.AddComponent<Rigidbody>();
                disc.AddComponent<Renderer>().material = new Material { name = "colour" + (i + 1) };
                disc.AddComponent<MeshCollider>();
                pause.DiskList[i] = disc.transform;
            }
            pause.title1 = Label("title1");
            pause.title2 = Label("title2");
            pause.ShowT = Label("ShowT");
            pause.ShowM = Label("ShowM");
            pause.ET = Label("ET").transform;
            pause.EM = Label("EM").transform;
            pause.CT = Label("CT").transform;
            pause.CM = Label("CM").transform;
            pause.xing01 = Make("xing01", active: false).transform;
            pause.xing02 = Make("xing02", active: false).transform;
            pause.xing03 = Make("xing03", active: false).transform;
        }
    }
}
