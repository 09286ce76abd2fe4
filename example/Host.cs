// The example host: plays the part of the Unity player. It builds the scenes that the scripts load by
// name, turns typed commands into input, runs frames and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Shared by every scene and keyed by object name; a scene build replaces an entry of the same
    /// name, and press uses an entry only while an active object of that name exists, so entries
    /// left from earlier scenes do nothing.
    /// </summary>
    static Dictionary<string, Action> buttons = new Dictionary<string, Action>();

    public static void Main(string[] args)
    {
        Run(args.Length > 0 ? args[0] : "Title", Console.In, Console.Out);
    }

    /// <summary>
    /// Prints the screen after each non-empty line, unknown commands included, and stops at the end
    /// of input or once a script quits; the load takes effect in the first Frame, which also runs
    /// Start, so the first screen already shows the built scene.
    /// </summary>
    public static void Run(string first, TextReader input, TextWriter output)
    {
        Register();
        // Static, so a previous run may have left it set, which would end the loop before the
        // first command.
        Application.quit = false;
        SceneManager.LoadScene(first);
        Engine.Frame();
        Print(output);
        string line;
        while (!Application.quit && (line = input.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "click")
            {
                // Only x comes from the command: "click 2" puts the mouse at (2, 0), and a bare
                // "click" puts it at (0, 0).
                Input.mousePosition = new Vector3(words.Length > 1 ? float.Parse(words[1]) : 0, 0, 0);
                Click();
            }
            else if (words[0] == "press" && words.Length > 1 && GameObject.Find(words[1]) != null && buttons.TryGetValue(words[1], out var click))
            {
                // The action runs between frames; the one frame after it lets scripts react, and
                // any scene load the action asks for happens in that frame.
                click();
                Engine.Frame();
            }
            else if (words[0] == "wait" && words.Length > 1)
            {
                for (int i = 0; i < int.Parse(words[1]); i++)
                {
                    Engine.Frame();
                }
            }
            Print(output);
        }
    }

    /// <summary>
    /// In the first frame the button is down and was not down before, so GetMouseButtonDown holds;
    /// in the second it is released after being down, so GetMouseButtonUp holds.
    /// </summary>
    static void Click()
    {
        Input.leftButton = true;
        Engine.Frame();
        Input.leftButton = false;
        Engine.Frame();
    }

    /// <summary>
    /// Active objects in creation order: Text wins over Toggle, and an object with neither prints
    /// its transform, e.g. "  Stage at (0.00, -0.50) angle 0 scale 1".
    /// </summary>
    static void Print(TextWriter output)
    {
        output.WriteLine("[" + Engine.scene + "]");
        foreach (var o in Engine.objects.Where(o => o.activeSelf))
        {
            var text = o.GetComponent<Text>();
            var toggle = o.GetComponent<Toggle>();
            var t = o.transform;
            output.WriteLine(text != null ? $"  {o.name}: \"{text.text}\" alpha {text.color.a:F2}"
                : toggle != null ? $"  {o.name}: " + (toggle.isOn ? "on" : "off")
                : $"  {o.name} at ({t.position.x:F2}, {t.position.y:F2}) angle {t.eulerAngles.z:F0} scale {t.localScale.x:F0}");
        }
    }

    // The scene builders; a prefab is made before any scene loads.
    static void Register()
    {
        Engine.scenes["Title"] = () =>
        {
            Label("Title", "Title").AddComponent<TitleManeger>();
            var toggles = new List<Toggle> { Object("ToggleLv1").AddComponent<Toggle>(), Object("ToggleLv4").AddComponent<Toggle>() };
            // Lv1 starts on, matching its title and image being the pair left shown; both scripts
            // get this same list through private fields.
            toggles[0].isOn = true;
            var lvChange = Object("LvChange").AddComponent<LvChange>();
            var director = Object("SceneDirector").AddComponent<SceneDirector>();
            Serialize(lvChange, "toggles", toggles);
            Serialize(director, "toggles", toggles);
            lvChange.titleLv1 = Object("titleLv1");
            lvChange.ImgLv1 = Object("ImgLv1");
            lvChange.titleLv4 = Object("titleLv4");
            lvChange.ImgLv4 = Object("ImgLv4");
            lvChange.titleLv4.SetActive(false);
            lvChange.ImgLv4.SetActive(false);
            foreach (var toggle in toggles)
            {
                // Works as a toggle group: the pressed toggle goes on and every other toggle off
                // before LvChange hears of it.
                buttons[toggle.name] = () =>
                {
                    toggles.ForEach(other => other.isOn = other == toggle);
                    lvChange.OnClickToggle();
                };
            }
            Button("Start", director.Move_Main);
            Button("Lv1", director.Move_Lv1);
            Button("Lv4", director.Move_Lv4);
            Button("End", director.Move_End);
        };
        Engine.scenes["TitleU"] = () =>
        {
            Label("Title", "Title").AddComponent<TitleManeger>();
            Object("TitleDirectorU").AddComponent<TitleDirectorU>();
        };
        MainScene("MainLv1", "TOPSCORE_LV1", "ResultLv1");
        MainScene("MainLv4", "TOPSCORE_LV4", "ResultLv4");
        MainScene("MainU", "TOPSCOREU", "ResultU");
        Engine.scenes["ResultLv1"] = () => Result<score>("ganba", "Title").TopScoreName = "TOPSCORE_LV1";
        Engine.scenes["ResultLv4"] = () => Result<score>("ganba", "Title").TopScoreName = "TOPSCORE_LV4";
        Engine.scenes["ResultU"] = () => Result<scoreU>("ganbaU", "TitleU");
    }

    static void MainScene(string scene, string topScore, string result)
    {
        // Made at registration, so the first scene load's clearing of the object list takes it out
        // of the world: it never runs, falls or prints, and serves only as the source for
        // Instantiate.
        var piece = new GameObject("Yuki") { tag = "Player" };
        piece.AddComponent<Rigidbody2D>();
        piece.AddComponent<Collider2D>();
        piece.AddComponent<Yuki>().MoveScene = result;
        Engine.scenes[scene] = () =>
        {
            var camera = Object("Main Camera").AddComponent<Camera>();
            camera.gameObject.AddComponent<CameraController>();
            // The view is a band 20 wide and 0.5 tall, centred 2.5 above the camera: with the
            // camera at 0 it spans heights 2.25 to 2.75.
            var view = camera.gameObject.AddComponent<Collider2D>();
            view.isTrigger = true;
            view.size = new Vector2(20, 0.5f);
            view.offset = new Vector2(0, 2.5f);
            // Its top is at -0.5 + 1/2 = 0, so a 1-unit piece resting on it is centred at 0.5.
            Object("Stage", 0, -0.5f).AddComponent<Collider2D>().size = new Vector2(5, 1);
            Object("taiyou", 4, 6);
            Label("HighText");
            Label("TopText");
            var generator = Object("YukiGenerator").AddComponent<YukiGenerator>();
            generator.mainCamera = camera;
            generator.animals = new[] { piece };
            generator.SaveTopText = topScore;
            generator.MoveResult = result;
            // The pointer-down reaches RotateButton first, as a tap on the button would, then come
            // the click's two frames, then the turn; the press command adds one more frame after
            // these.
            Button("Rotate", () =>
            {
                GameObject.Find("Rotate").GetComponent<RotateButton>().OnPointerDown(null);
                Click();
                generator.RotateAnimal();
            }).AddComponent<RotateButton>();
            Button("Retry", generator.Retry);
        };
    }

    /// <summary>
    /// The script of type T gets its private ScoreText and RenewText fields set to fresh empty
    /// labels, and it is returned so a caller can set more on it.
    /// </summary>
    static T Result<T>(string cheer, string title) where T : MonoBehaviour
    {
        Object(cheer);
        Object("ResultDirector").AddComponent<ResultDirector>().MoveScene = title;
        var result = Object("Result").AddComponent<T>();
        Serialize(result, "ScoreText", Label("ScoreText").GetComponent<Text>());
        Serialize(result, "RenewText", Label("RenewText").GetComponent<Text>());
        return result;
    }

    static GameObject Object(string name, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    static GameObject Label(string name, string text = "")
    {
        var o = Object(name);
        o.AddComponent<Text>().text = text;
        return o;
    }

    static GameObject Button(string name, Action click)
    {
        buttons[name] = click;
        return Label(name, name);
    }

    /// <summary>
    /// Stands in for the inspector and reaches private fields too; a name the type lacks, or a
    /// private field declared in a base class, makes GetField return null, and SetValue then throws
    /// a NullReferenceException.
    /// </summary>
    static void Serialize(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, value);
    }
}
