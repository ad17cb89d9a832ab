// The host's part of the game, as the Unity scene held it: makes the cameras, the Canvas, the
// EventSystem and the HotFixMgr object, runs frames, and turns typed commands into input and a text
// screen. Usage: dotnet run --project examples/Player -- [--seed N] [--data DIR] < commands
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Converts wait seconds into frames and sets the length of the startup run. For example, wait
    /// 0.5 gives round(0.5 * 30) = 15 frames.
    /// </summary>
    private const int FramesPerSecond = 30;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // Makes threads that use the default culture format and parse numbers with a dot, matching
        // the invariant parsing used for commands.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        int seed = Environment.TickCount;
        // Each flag reads the next argument as its value; the i + 1 bound ignores a flag that
        // comes last with no value. Unknown arguments are skipped.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--seed") seed = int.Parse(args[++i]);
            else if (args[i] == "--data") Application.persistentDataPath = System.IO.Path.GetFullPath(args[++i]);
        }

        // Seeded before the scene exists, so every UnityEngine.Random draw made by the scene comes
        // from this seed.
        UnityEngine.Random.InitState(seed);
        BuildScene();
        // The objects built above get a full second of frames before the first command is read.
        Frames(FramesPerSecond);

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // Each command is echoed with "> " so the output shows what produced each reply.
            Console.WriteLine("> " + line);
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // Members invoked through reflection in call wrap their exceptions in
                // TargetInvocationException, so the inner message is shown. A failing command
                // never ends the loop.
                Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
            }
        }

        return 0;
    }

    /// <summary>
    /// 场景里原本摆好的物体
    /// </summary>
    private static void BuildScene()
    {
        // The MainCamera tag lets Camera.main find this camera; tap and drag use it to turn world
        // positions into screen points.
        var main = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        main.GetComponent<Camera>().orthographic = true;
        main.transform.position = new Vector3(0, 0, -10);
        var ui = new GameObject("UICamera", typeof(Camera)) { tag = "UICamera" };
        ui.GetComponent<Camera>().orthographic = true;
        ui.transform.position = new Vector3(1000, 0, -10);
        // Any object under this Canvas counts as UI for IsUI, show and the UI lookups.
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
        canvas.layer = LayerMask.NameToLayer("UI");
        canvas.GetComponent<Canvas>().worldCamera = ui.GetComponent<Camera>();
        // click and drag send their input through EventSystem.current.
        new GameObject("EventSystem", typeof(EventSystem));
        // Created last, after the cameras, Canvas and EventSystem exist.
        new GameObject("HotFixMgr", typeof(HotFixMgr));
    }

    private static void Frames(int count)
    {
        // Stops early once a quit is requested.
        for (int i = 0; i < count && !Engine.QuitRequested; i++)
        {
            Engine.RunFrame();
        }
    }

    private static void Run(string line)
    {
        // The first word picks the command and the trimmed remainder is its argument. For example,
        // "set Panel/Slider 0.5" gives set and "Panel/Slider 0.5".
        var parts = line.Split(' ', 2);
        var rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "wait":
                // Math.Round rounds to even, so a value landing exactly on .5 frames goes to the
                // nearest even count.
                Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) * FramesPerSecond));
                break;
            case "show":
                Show();
                break;
            case "scene":
                Scene();
                break;
            case "click":
                Click(FindUI(rest));
                break;
            case "tap":
                Tap(Camera.main.WorldToScreenPoint(FindScene(rest).transform.position));
                break;
            case "drag":
                // Drag needs two space-separated endpoints. A missing second one throws, and the
                // command loop prints the error.
                var ends = rest.Split(' ');
                Drag(ends[0], ends[1]);
                break;
            case "set":
                var pv = rest.Split(' ', 2);
                // With no value given, the empty string is passed, which clears an InputField.
                Set(FindUI(pv[0]), pv.Length > 1 ? pv[1] : "");
                break;
            case "call":
                Call(rest);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + parts[0]);
                break;
        }
    }

    // ---------- screens ----------

    private static IEnumerable<GameObject> Roots()
    {
        // Top-level objects are those with no parent and no hide flags, so hidden objects never
        // show up in listings or lookups.
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.gameObject.hideFlags == HideFlags.None).Select(t => t.gameObject);
    }

    private static bool IsUI(GameObject go)
    {
        // GetComponentInParent also checks the object itself, so the Canvas object counts as UI.
        return go.GetComponentInParent<Canvas>() != null;
    }

    private static string PathOf(Transform t)
    {
        // Builds a slash-joined path from the root down, for example "Canvas/Panel/Start".
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    private static void Show()
    {
        // Lists UI under active roots that contain a Canvas. Only objects with something to
        // describe are printed, for example Canvas/Panel/Start text="Go" [button].
        foreach (var root in Roots().Where(r => r.activeInHierarchy && r.GetComponentInChildren<Canvas>() != null))
        {
            foreach (var t in root.GetComponentsInChildren<Transform>())
            {
                var info = Describe(t.gameObject, true);
                if (info.Length > 0 && IsUI(t.gameObject)) Console.WriteLine(PathOf(t) + info);
            }
        }
    }

    private static void Scene()
    {
        // Covers roots without a Canvas on the root itself. UI beneath them appears only if it has
        // something to describe.
        foreach (var root in Roots().Where(r => r.activeInHierarchy && r.GetComponent<Canvas>() == null))
        {
            foreach (var t in root.GetComponentsInChildren<Transform>())
            {
                if (IsUI(t.gameObject) && Describe(t.gameObject, true).Length == 0) continue;
                var p = t.position;
                // Positions are printed with at most two decimals, for example (1.5, -2).
                Console.WriteLine($"{PathOf(t)} ({p.x:0.##}, {p.y:0.##}){Describe(t.gameObject, false)}");
            }
        }
    }

    private static string Describe(GameObject go, bool ui)
    {
        // Each entry starts with a space, so the result can be appended straight after a path. An
        // empty result means nothing to report.
        var sb = new StringBuilder();
        var text = go.GetComponent<Text>();
        // Text counts only while enabled, but TextMesh is always shown.
        if (text != null && text.enabled) sb.Append($" text=\"{text.text}\"");
        var mesh = go.GetComponent<TextMesh>();
        if (mesh != null) sb.Append($" text=\"{mesh.text}\"");
        foreach (var audio in go.GetComponents<AudioSource>())
        {
            if (audio.isPlaying && audio.clip != null) sb.Append($" playing={audio.clip.name}");
        }
        if (ui)
        {
            var image = go.GetComponent<Image>();
            if (image != null && image.sprite != null) sb.Append($" sprite={image.sprite.name}");
            if (go.GetComponent<Button>() != null) sb.Append(" [button]");
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) sb.Append($" toggle={(toggle.isOn ? "on" : "off")}");
            var slider = go.GetComponent<Slider>();
            // The slider value prints with at most two decimals, for example 0.333 becomes 0.33.
            if (slider != null) sb.Append($" value={slider.value:0.##}");
            var dropdown = go.GetComponent<Dropdown>();
            // A dropdown shows its selected index, not the option's text.
            if (dropdown != null) sb.Append($" dropdown={dropdown.value}");
            var input = go.GetComponent<InputField>();
            if (input != null) sb.Append($" input=\"{input.text}\"");
        }
        else
        {
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.sprite != null) sb.Append($" sprite={sprite.sprite.name}");
        }

        return sb.ToString();
    }

    // ---------- finding ----------

    /// <summary>
    /// 路径或唯一的名字；同名的多个用 PATH#n 取第n个（从1数起）
    /// </summary>
    private static GameObject Find(string path, Func<GameObject, bool> filter)
    {
        int nth = 0;
        var hash = path.LastIndexOf('#');
        // Only a # after the first character with a number behind it is read as an index.
        // Otherwise the whole string stays the path and nth stays 0.
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
        var all = Roots().Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<Transform>())
            .Select(t => t.gameObject).Where(filter).ToList();
        // Matches either the full path or any path ending in "/" plus the given text, so a bare
        // name matches at any depth.
        var byPath = all.Where(g => PathOf(g.transform) == path || PathOf(g.transform).EndsWith("/" + path)).ToList();
        // With "Start#2" and three matches, the second is returned. An index past the count falls
        // through: one match then gives "no active object", several give "not unique".
        if (nth > 0 && nth <= byPath.Count) return byPath[nth - 1];
        if (byPath.Count == 1 && nth == 0) return byPath[0];
        if (byPath.Count > 1) throw new Exception($"'{path}' is not unique: " + string.Join(", ", byPath.Select(g => PathOf(g.transform))));
        throw new Exception($"no active object '{path}'");
    }

    private static GameObject FindUI(string path)
    {
        return Find(path, IsUI);
    }

    private static GameObject FindScene(string path)
    {
        return Find(path, g => !IsUI(g));
    }

    // ---------- input ----------

    private static void Click(GameObject target)
    {
        var es = EventSystem.current;
        // The target is set before the press frame so the EventSystem sees the pointer over it for
        // both frames.
        es.PointerTarget = target;
        Input.SetMouseButton(0, true);
        Frames(1);
        // While UI input is disabled, the click is not delivered, but both frames still run.
        if (es.enabled) es.SimulateClick(target);
        Input.SetMouseButton(0, false);
        Frames(1);
        es.PointerTarget = null;
    }

    private static void Tap(Vector3 screen)
    {
        // The press and release go through Input only, one frame each, for scene code that reads
        // the mouse itself.
        Input.SetMousePosition(screen);
        Input.SetMouseButton(0, true);
        Frames(1);
        Input.SetMouseButton(0, false);
        Frames(1);
    }

    private static void Drag(string from, string to)
    {
        // A UI start object uses the EventSystem's simulated drag, and then the target must also
        // be UI. Any other start becomes a real mouse drag.
        var fromUI = TryFind(from, IsUI);
        if (fromUI != null)
        {
            EventSystem.current.SimulateDrag(fromUI, FindUI(to));
            Frames(1);
            return;
        }

        var a = ScreenPoint(from);
        var b = ScreenPoint(to);
        Input.SetMousePosition(a);
        Input.SetMouseButton(0, true);
        Frames(1);
        // Ten move frames between the press and release frames make 12 frames in all. At i = 5 the
        // pointer is halfway.
        for (int i = 1; i <= 10; i++)
        {
            Input.SetMousePosition(Vector3.Lerp(a, b, i / 10f));
            Frames(1);
        }

        Input.SetMouseButton(0, false);
        Frames(1);
    }

    private static GameObject TryFind(string path, Func<GameObject, bool> filter)
    {
        try
        {
            return Find(path, filter);
        }
        catch (Exception)
        {
            // Any failure, including a name that matches several objects, gives null, so drag then
            // treats the endpoint as a scene object or coordinates.
            return null;
        }
    }

    /// <summary>
    /// 场景物体名，或屏幕坐标 x,y
    /// </summary>
    private static Vector3 ScreenPoint(string s)
    {
        var xy = s.Split(',');
        // "120,340" becomes the screen point (120, 340, 0). Text whose first part is not a number
        // is looked up as a scene object.
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x))
        {
            return new Vector3(x, float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
        }

        return Camera.main.WorldToScreenPoint(FindScene(s).transform.position);
    }

    private static void Set(GameObject go, string value)
    {
        // The first of toggle, slider, dropdown and input field found on the object takes the
        // value, in that order.
        var toggle = go.GetComponent<Toggle>();
        var slider = go.GetComponent<Slider>();
        var dropdown = go.GetComponent<Dropdown>();
        var input = go.GetComponent<InputField>();
        if (toggle != null) toggle.isOn = bool.Parse(value);
        else if (slider != null) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (dropdown != null) dropdown.value = int.Parse(value);
        else if (input != null) input.text = value;
        else throw new Exception($"'{PathOf(go.transform)}' takes no value");
        // One frame runs so listeners on the changed control react before the next command.
        Frames(1);
    }

    // ---------- the debug console ----------

    /// <summary>
    /// call Type.member.member ARGS：静态成员链，最后一个是方法（按参数个数）或字段/属性（有参数则赋值），
    /// 中间的成员也可以是无参方法
    /// </summary>
    private static void Call(string rest)
    {
        // The first token is the member chain and the rest are arguments. Repeated spaces are
        // dropped.
        var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var result = Evaluate(parts[0], parts.Skip(1).ToArray());
        // A void call or an assignment prints ok. Anything else prints "= " and its formatted
        // value, including "= null".
        Console.WriteLine(result == Done ? "ok" : "= " + Format(result));
    }

    /// <summary>
    /// A private sentinel that no member can return, so a null result is told apart from "no
    /// result".
    /// </summary>
    private static readonly object Done = new object();

    private static object Evaluate(string chain, string[] args)
    {
        var names = chain.Split('.');
        Type type = null;
        int i = names.Length - 1;
        // Tries the longest dotted prefix first and keeps at least one member. For "A.B.C.D" it
        // tries "A.B.C", then "A.B". The final i-- leaves i one below the type's segment count, so
        // k starts at the first member.
        for (; i > 0 && type == null; i--)
        {
            var typeName = string.Join(".", names.Take(i));
            // The first loaded assembly that knows the full type name wins.
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
        }

        if (type == null) throw new Exception("no type in " + chain);
        object target = null;
        // Non-public and instance members are reachable too. Static members are invoked with no
        // target, and instance members use the value from the previous step.
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        for (int k = i + 1; k < names.Length; k++)
        {
            var name = names[k];
            bool last = k == names.Length - 1;
            // The final method must accept the given argument count, with any further parameters
            // optional or params. A middle step must take no parameters. Among matches, the first
            // one GetMethods returns is used.
            var method = type.GetMethods(flags).FirstOrDefault(m => m.Name == name && (last ? m.GetParameters().Length >= args.Length
                                                                            && m.GetParameters().Skip(args.Length).All(p => p.IsOptional || IsParams(p))
                                                                            : m.GetParameters().Length == 0));
            if (method != null)
            {
                var ps = method.GetParameters();
                // A params parameter always gets an empty array. Other parameters take the
                // converted argument at their position, or their default value.
                var values = ps.Select((p, n) => IsParams(p) ? Array.CreateInstance(p.ParameterType.GetElementType(), 0)
                    : n < args.Length ? Convert(args[n], p.ParameterType) : p.DefaultValue).ToArray();
                var result = method.Invoke(method.IsStatic ? null : target, values);
                if (!last)
                {
                    target = result;
                    // The next lookup uses the runtime type of the result, or the declared return
                    // type when the result is null.
                    type = result?.GetType() ?? method.ReturnType;
                    continue;
                }

                // Runs a frame after the final call so its effects apply before the reply is
                // printed.
                Frames(1);
                return method.ReturnType == typeof(void) ? Done : result;
            }

            var field = type.GetField(name, flags);
            var prop = field == null ? type.GetProperty(name, flags) : null;
            if (field == null && prop == null) throw new Exception($"no member {name} in {type.Name}");
            var memberType = field?.FieldType ?? prop.PropertyType;
            if (last && args.Length > 0)
            {
                // The arguments are joined back with spaces, so "call T.Name hello world" assigns
                // "hello world".
                var value = Convert(string.Join(" ", args), memberType);
                if (field != null) field.SetValue(target, value);
                else prop.SetValue(target, value);
                return Done;
            }

            // Reading a middle or final member makes it the new target. A read as the last step is
            // the value returned.
            target = field != null ? field.GetValue(target) : prop.GetValue(target);
            type = target?.GetType() ?? memberType;
        }

        return target;
    }

    private static bool IsParams(ParameterInfo p)
    {
        return p.IsDefined(typeof(ParamArrayAttribute));
    }

    /// <summary>
    /// 参数：数字、文字、枚举名；向量写作 x,y[,z]；其他对象写作 null 或一条静态成员链
    /// </summary>
    private static object Convert(string s, Type type)
    {
        // Enum values are given by name.
        if (type.IsEnum) return Enum.Parse(type, s);
        if (type == typeof(string)) return s;
        // The string check comes first, so "null" stays the text "null" for string parameters.
        if (type == typeof(Vector2) || type == typeof(Vector3))
        {
            var v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            // "1,2" gives Vector2(1, 2); for a Vector3 a missing z becomes 0.
            return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
        }

        // Numbers, bool and other IConvertible types are converted with the invariant culture.
        if (typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        // Any other type takes null or a parameterless static chain, evaluated recursively, e.g. a
        // static property that returns the object.
        return s == "null" ? null : Evaluate(s, new string[0]);
    }

    private static string Format(object o)
    {
        // Strings are excluded because they enumerate as characters. Other sequences are formatted
        // recursively, so a list of 1 and 2 prints [1, 2].
        if (o is System.Collections.IEnumerable e && !(o is string))
        {
            return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        }

        return o?.ToString() ?? "null";
    }
}
