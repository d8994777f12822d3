/*
 * Builds a scene of named game objects, runs Unity-style frames over it, and turns each typed
 * command into input for those frames. The constructor wires a LogicScript to its texts and
 * toggle, then lays out the intro, the menu, the map with one sprite and collider per country, the
 * camera with its CameraZoom, and the StonePanel. Run sets the static Input state, calls Frame
 * once or more, and then prints through Tell the watched texts and visibilities that differ from
 * the last report. Between calls, Frame remembers which behaviours were woken and started, which
 * object is under the pointer, and whether the pointer is over the panel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Does Unity's part for the scripts in src/: builds the scene that they look up, runs the frame
/// loop, and takes the player's input as typed lines, one a frame.
/// </summary>
public class Host
{
    // Every country of the scripts' lists at a rough map place: longitude, latitude, and the width
    // and height of its box, in degrees. A degree is 10 screen pixels at the start.
    static readonly (string, float, float, float, float)[] countries =
    {
        ("Norway", 8.5f, 61f, 5f, 7f), ("Sweden", 15f, 62f, 5f, 8f), ("Finland", 26f, 64f, 6f, 8f),
        ("Russia", 38f, 57f, 14f, 14f), ("Estonia", 25.5f, 58.7f, 4f, 1.6f), ("Latvia", 25f, 56.9f, 5f, 1.6f),
        ("Belarus", 28f, 53.5f, 6f, 3f), ("Ukraine", 31f, 49f, 9f, 4f), ("Kaliningrad Oblast", 21f, 54.7f, 1.5f, 0.8f),
        ("Lithuania", 24f, 55.2f, 3.5f, 1.4f), ("Poland", 19.5f, 52f, 6f, 4f), ("Slovakia", 19.5f, 48.7f, 4f, 1.4f),
        ("Hungary", 19.5f, 47f, 5f, 2f), ("Romania", 25f, 45.8f, 5f, 3f), ("Moldova", 28.5f, 47f, 1.6f, 2.4f),
        ("Crimea", 34f, 45.3f, 3f, 1.2f), ("Germany", 10.5f, 51f, 6f, 6f), ("Czech", 15.5f, 49.8f, 4f, 1.6f),
        ("Austria", 14.5f, 47.5f, 5f, 1.6f), ("Slovenia", 14.8f, 46.1f, 2f, 0.8f), ("Croatia", 16f, 45.2f, 2f, 1f),
        ("Serbia", 21f, 44f, 3f, 4f), ("Bulgaria", 25.5f, 42.7f, 5f, 2f), ("Denmark", 9.5f, 56f, 3f, 2f),
        ("Netherlands", 5.5f, 52.2f, 2.4f, 2f), ("Belgium", 4.5f, 50.6f, 2.4f, 1.2f), ("France", 2.5f, 46.5f, 8f, 7f),
        ("Luxembourg", 6.1f, 49.7f, 0.6f, 0.6f), ("Switzerland", 8.2f, 46.8f, 3f, 1.4f), ("Liechtenstein", 9.55f, 47.15f, 0.6f, 0.6f),
        ("Italy", 12.5f, 42.8f, 5f, 7f), ("Bosnia and Herzegovina", 17.8f, 44.2f, 2f, 1.2f), ("Montenegro", 19.2f, 42.8f, 1f, 0.8f),
        ("Kosovo", 20.9f, 42.6f, 1f, 0.8f), ("Albania", 20f, 41.1f, 1f, 2f), ("North Macedonia", 21.7f, 41.6f, 1.6f, 0.8f),
        ("Greece", 22f, 39.5f, 4f, 3f), ("Turkey", 32f, 39f, 14f, 4f), ("Spain", -3.7f, 40.2f, 8f, 6f),
        ("Andorra", 1.5f, 42.5f, 0.6f, 0.6f), ("Portugal", -8f, 39.5f, 2f, 4f), ("Morocco", -6f, 32f, 8f, 4f),
        ("Algeria", 3f, 30f, 8f, 5f), ("Tunisia", 9.5f, 34f, 2f, 3f), ("Cyprus", 33f, 35f, 2f, 1f),
        ("Malta", 14.4f, 35.9f, 0.6f, 0.6f), ("San Marino", 12.45f, 43.94f, 0.6f, 0.6f), ("Monaco", 7.42f, 43.74f, 0.6f, 0.6f),
        ("Vatican", 12.45f, 41.9f, 0.6f, 0.6f), ("England", -0.5f, 52.5f, 3f, 4f), ("Also England", -4f, 57f, 4f, 3f),
        ("Also also England", -3.8f, 52.3f, 1.4f, 1.6f), ("Ireland", -8f, 53f, 3f, 3f), ("Iceland", -19f, 65f, 5f, 2.5f)
    };
    // The countries with a second piece, named with a "1", lying over them.
    static readonly string[] pieces = { "Andorra", "Liechtenstein", "Luxembourg", "San Marino", "Monaco", "Vatican", "Kaliningrad Oblast", "Kosovo" };
    // The stone panel's part of the screen, in pixels: it covers the west of Iceland.
    const float panelRight = 120f, panelBottom = 380f;

    readonly LogicScript logic;
    readonly StonePanel stonePanel;
    readonly Camera camera;
    readonly GameObject menu, screen;
    /// <summary>
    /// A behaviour joins awoken when it gets Awake and joins started when it gets Start, so it gets
    /// each of these calls once while this Host lives.
    /// </summary>
    readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
    /// <summary>
    /// Holds the last value printed under each label; a label prints the first time it is told and
    /// afterwards only when its value differs.
    /// </summary>
    readonly Dictionary<string, string> told = new Dictionary<string, string>();
    /// <summary>
    /// Holds whether the pointer was over the panel's rectangle last frame, so enter and exit go
    /// only on a change; it starts false, as the pointer starts at (0, 0), outside.
    /// </summary>
    bool overPanel;
    GameObject mouseOver;
    /// <summary>
    /// A new builder is made by each Run, and Catch, Tell and Show append to it.
    /// </summary>
    StringBuilder output;

    public Host()
    {
        // The scene list is static, so clearing it drops any earlier host's objects from Find,
        // FindObjectsOfType and the ray tests. Input is static as well, and only the pointer is
        // reset here.
        GameObject.scene.Clear();
        Input.mousePosition = new Vector3(0f, 0f, 0f);
        // FindObjectsOfType gives components in the order their objects were made, so this order
        // of lines is the order in which behaviours get Awake, Start and Update in each frame.
        logic = Make<LogicScript>("Logic Manager");
        logic.txtCountry = Make<TMP_InputField>("Country");
        logic.txtGameText = Make<TextMeshProUGUI>("Game Text");
        logic.txtGameText.text = "Get from ";
        logic.txtGuesses = Make<TextMeshProUGUI>("Guesses");
        logic.txtGuesses.text = "Guesses: ?";
        logic.txtHover = Make<TextMeshProUGUI>("Text Hover");
        logic.txtAdditional = Make<TextMeshProUGUI>("Extra Guesses");
        logic.txtAdditional.text = "0";
        logic.toggleEnglish = Make<Toggle>("English");
        logic.toggleEnglish.isOn = true;

        // The clip advances one frame per Update, so it ends in the fifth frame the host runs.
        Make<VideoPlayer>("NORLETEC").frameCount = 5;
        screen = new GameObject("Screen");
        new GameObject("Panel (3)");
        menu = new GameObject("Menu") { tag = "HideableMenu" };
        new GameObject("Play Button") { tag = "HideableMenu" };

        SpriteRenderer map = Make<SpriteRenderer>("Map");
        // At the start, the camera sees 2 × 5 = 10 units high and 10 × 1.6 = 16 units wide, so
        // this 16 by 10 map fills the 800 by 500 screen at 50 pixels a unit.
        map.transform.localScale = new Vector3(16f, 10f, 1f);
        foreach ((string name, float longitude, float latitude, float width, float height) in countries)
        {
            Country(name, longitude, latitude, width, height);
            if (pieces.Contains(name))
            {
                // The piece gets the same place and box as its country and is made right after it.
                Country(name + "1", longitude, latitude, width, height);
            }
        }

        camera = Make<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.pixelWidth = 800;
        camera.pixelHeight = 500;
        CameraZoom zoom = camera.gameObject.AddComponent<CameraZoom>();
        zoom.cam = camera;
        zoom.mapRenderer = map;
        zoom.maxZoom = 5f;

        stonePanel = Make<StonePanel>("Stone Panel");
    }

    static T Make<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    static void Country(string name, float longitude, float latitude, float width, float height)
    {
        GameObject country = new GameObject(name) { tag = "Hideable" };
        // One unit is 5 degrees, centred on longitude 10 and latitude 50. For example, Germany
        // (10.5, 51) lands at (0.1, 0.2), which is pixel (400 + 0.1 / 8 × 400, 250 + 0.2 / 5 ×
        // 250) = (405, 260).
        country.transform.position = new Vector3((longitude - 10f) / 5f, (latitude - 50f) / 5f, 0f);
        // The collider's box is this scale, so Germany's 6 by 6 degrees give a 1.2 unit square, 60
        // pixels at the start.
        country.transform.localScale = new Vector3(width / 5f, height / 5f, 1f);
        country.AddComponent<SpriteRenderer>();
        country.AddComponent<Collider2D>();
        country.AddComponent<MouseHover>();
    }

    /// <summary>
    /// Takes one line of the player's input, runs its frames, and gives back what the player sees
    /// change.
    /// </summary>
    public string Run(string line)
    {
        output = new StringBuilder();
        // The line is split at the first space only, so "type Bosnia and Herzegovina" keeps the
        // whole name, and a line with no space gets an empty argument.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "type":
                logic.txtCountry.text = argument;
                Frame(null);
                break;
            case "extra":
                logic.txtAdditional.text = argument;
                Frame(null);
                break;
            case "english":
                // Any argument other than "on", including none, turns the toggle off.
                logic.toggleEnglish.isOn = argument == "on";
                Frame(null);
                break;
            case "return":
                // The key lasts one frame, because Frame clears keyDown at its end.
                Input.keyDown = KeyCode.Return;
                Frame(null);
                break;
            case "play":
                // The click runs after the pointer events and before Update, in the same frame.
                Frame(logic.Play);
                break;
            case "restart":
                Frame(logic.Restart);
                break;
            case "mouse":
                Input.mousePosition = Point(argument);
                Frame(null);
                break;
            case "drag":
                // The first frame presses at the old position and the second holds the button at
                // the new one. The release gets no frame of its own, so the next command's frame
                // sees it.
                Input.mouseButtonDown = Input.mouseButton = true;
                Frame(null);
                Input.mousePosition = Point(argument);
                Frame(null);
                Input.mouseButton = false;
                break;
            case "scroll":
                // Invariant culture makes "0.1" parse the same on any locale, and the wheel value
                // lasts one frame.
                Input.scrollWheel = float.Parse(argument, CultureInfo.InvariantCulture);
                Frame(null);
                break;
            case "wait":
                // A count of 0 or less runs no frame, and a non-number throws out of Run.
                for (int frame = 0; frame < int.Parse(argument); frame++)
                {
                    Frame(null);
                }
                break;
            case "show":
                // This lists the scene without running a frame.
                Show();
                break;
            default:
                output.AppendLine("unknown input: " + line);
                break;
        }
        // These labels are told after every command, even an unknown one.
        Tell("game", logic.txtGameText.text);
        Tell("guesses", logic.txtGuesses.text);
        Tell("hover", logic.txtHover.text);
        Tell("menu", menu.activeSelf ? "shown" : "hidden");
        Tell("intro", screen.activeSelf ? "shown" : "hidden");
        return output.ToString();
    }

    static Vector3 Point(string argument)
    {
        // Expects two numbers split by single spaces, such as "405 260". A third number is
        // ignored, and fewer than two throw out of Run.
        float[] xy = argument.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(xy[0], xy[1], 0f);
    }

    /// <summary>
    /// One frame of Unity's loop: Awake, then Start before a behaviour's first Update, the pointer's
    /// events, a button's click, then Update for enabled behaviours on active objects.
    /// </summary>
    void Frame(Action click)
    {
        // The list is taken once per frame, so an object made or activated during this frame gets
        // its calls from the next frame on.
        MonoBehaviour[] behaviours = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>();
        // HashSet.Add is true only the first time, so Awake goes once to each behaviour, whether
        // enabled or not.
        foreach (MonoBehaviour behaviour in behaviours.Where(awoken.Add))
        {
            Send(behaviour, "Awake");
        }
        // A disabled behaviour gets Start in the first later frame in which it is enabled, still
        // before its Update in that frame.
        foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && started.Add(b)))
        {
            Send(behaviour, "Start");
        }

        // Iceland's centre is pixel (110, 400) and its box spans x 85 to 135. So the pointer at
        // (100, 400) is over the panel, and at (130, 400) it is over Iceland alone.
        bool overPanelNow = Input.mousePosition.x <= panelRight && Input.mousePosition.y >= panelBottom;
        if (overPanelNow != overPanel)
        {
            overPanel = overPanelNow;
            Catch(() =>
            {
                if (overPanel)
                {
                    stonePanel.OnPointerEnter(new PointerEventData());
                }
                else
                {
                    stonePanel.OnPointerExit(new PointerEventData());
                }
            });
        }

        // Unity sends OnMouseEnter and OnMouseExit to the topmost collider under the pointer.
        GameObject top = Physics2D.GetRayIntersectionAll(camera.ScreenPointToRay(Input.mousePosition))
            .Select(h => h.collider.gameObject).OrderByDescending(g => g.GetComponent<SpriteRenderer>().sortingOrder).FirstOrDefault();
        // OrderByDescending is stable, so among equal sorting orders the collider made first wins.
        // The old object gets its exit before the new one gets its enter.
        if (top != mouseOver)
        {
            SendAll(mouseOver, "OnMouseExit");
            SendAll(top, "OnMouseEnter");
            mouseOver = top;
        }

        if (click != null)
        {
            Catch(click);
        }
        // The enabled and active tests run here, after the clicks and pointer events, so a
        // behaviour switched off earlier in this frame misses this Update.
        foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && b.gameObject.activeSelf))
        {
            Send(behaviour, "Update");
        }
        // The pointer position and the held button stay set until a command changes them.
        Input.keyDown = KeyCode.None;
        Input.mouseButtonDown = false;
        Input.scrollWheel = 0f;
    }

    void SendAll(GameObject gameObject, string method)
    {
        if (gameObject != null)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                Send(behaviour, method);
            }
        }
    }

    void Send(MonoBehaviour behaviour, string method)
    {
        // Non-public methods are included, so a private Update is found, and a type without the
        // method is skipped.
        MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (info != null)
        {
            // DoNotWrapExceptions lets the behaviour's own exception reach Catch instead of a
            // TargetInvocationException, so the printed type is the real one.
            Catch(() => info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null));
        }
    }

    /// <summary>
    /// An exception in a behaviour is printed, as Unity's console does, and the loop goes on.
    /// </summary>
    void Catch(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            // Only the short type name and the message are printed, with no stack trace.
            output.AppendLine(e.GetType().Name + ": " + e.Message);
        }
    }

    void Tell(string what, string now)
    {
        if (!told.TryGetValue(what, out string before) || before != now)
        {
            output.AppendLine(what + ": " + now);
            told[what] = now;
        }
    }

    /// <summary>
    /// The camera, and every country sprite that shows, with its place on the screen.
    /// </summary>
    void Show()
    {
        Vector3 position = camera.transform.position;
        output.AppendLine("camera at " + Text(position.x, position.y) + " size " + Text(camera.orthographicSize));
        // Only sprites tagged "Hideable" are listed, which excludes the map; a disabled renderer
        // or an inactive object is left out.
        foreach (SpriteRenderer sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.enabled && s.gameObject.CompareTag("Hideable")))
        {
            Color color = sprite.color;
            Vector3 scale = sprite.transform.localScale;
            // Gives the sprite's centre in pixels under the current camera, for example Germany at
            // (405, 260) before any zoom.
            Vector3 place = camera.WorldToScreenPoint(sprite.transform.position);
            output.AppendLine(sprite.gameObject.name + ": colour " + Text(color.r, color.g, color.b, color.a)
                + " scale " + Text(scale.x, scale.y) + " order " + sprite.sortingOrder + " at " + Text(place.x, place.y));
        }
    }

    static string Text(params float[] values)
    {
        // Values get up to three decimals with no trailing zeros, so 5 gives "5"; two or more
        // values are bracketed, as in "(0.1, 0.2)".
        string text = string.Join(", ", values.Select(v => v.ToString("0.###", CultureInfo.InvariantCulture)));
        return values.Length > 1 ? "(" + text + ")" : text;
    }
}
