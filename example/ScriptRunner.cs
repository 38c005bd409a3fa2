/*
 * Runs the app from a text script with no real device input. Start resets Host with a data folder,
 * registers the scenes, loads the first one and runs one frame. Run then passes each script line
 * to Do until the script ends or the app asks to quit. Do strips comments, splits the line into
 * words and dispatches them through Act; the four expected exception kinds are printed as "error:"
 * lines and the script goes on. Almost every action is followed by Frames(1). Frames adds a frame
 * whenever the scene changes and waits for the sign detectors. Start must run before Run or Do.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part from a script: starts the app at its first scene, then runs one action a line,
/// each followed by one frame (and, when a scene was loaded, the frames that start it).
/// </summary>
public class ScriptRunner
{
    /// <summary>
    /// Receives error lines and the text printed by dump, prefs, outbox and log.
    /// </summary>
    private readonly TextWriter output;
    /// <summary>
    /// Number of Host.Log entries already printed, so "log" prints only entries added since the
    /// last call.
    /// </summary>
    private int logShown;
    /// <summary>
    /// Last position given to finger 0; release reuses it because it takes no coordinates.
    /// </summary>
    private Vector2 finger;

    public ScriptRunner(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>Registers the scenes and starts at the splash; persistent data goes to the folder given, if any.</summary>
    public void Start(string persistentDataPath = null)
    {
        // With no folder given, the platform's default persistent data path is used.
        Host.Reset(persistentDataPath ?? Application.persistentDataPath);
        AppScenes.Register();
        Host.LoadScene(AppScenes.First);
        // One frame lets the first scene start before the script's first line runs.
        Frames(1);
    }

    public void Run(TextReader script)
    {
        string line;
        while (!Host.QuitRequested && (line = script.ReadLine()) != null) Do(line);
    }

    public void Do(string line)
    {
        // A # only starts a comment at the line start or after whitespace, so "click Ok # done"
        // becomes "click Ok", while "a#b" stays whole.
        line = Regex.Replace(line, @"(^|\s)#.*$", "").Trim();
        if (line.Length == 0) return;
        // A word is either a quoted run, kept without its quotes and with its spaces, or a run of
        // non-space characters: `type Field "two words"` gives [type, Field, two words].
        var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
        string action = words[0];
        var args = words.Skip(1).ToList();
        try
        {
            Act(action, args);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException || e is IOException)
        {
            output.WriteLine("error: " + line + ": " + e.Message);
        }
    }

    private void Act(string action, List<string> args)
    {
        switch (action)
        {
            case "scene":
                UnityEngine.SceneManagement.SceneManager.LoadScene(args[0]);
                break;
            case "click":
                // All the words form the object path, so a path with spaces needs no quotes.
                var button = Component<Button>(string.Join(" ", args));
                if (button.interactable) button.onClick.Invoke();
                else output.WriteLine("(not interactable)");
                break;
            case "toggle":
                // "toggle Some Path on": the last word sets the state, and any word other than
                // "on" turns it off.
                Component<Toggle>(Path(args, 1)).isOn = args.Last() == "on";
                break;
            case "type":
                // The first word is the field path, so quote it when it contains spaces. The
                // remaining words become the text, joined by single spaces.
                Component<InputField>(args[0]).text = string.Join(" ", args.Skip(1));
                break;
            case "key":
                Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), args[0]));
                break;
            case "touch":
                Touch(0, Point(args, 0), TouchPhase.Began);
                break;
            case "move":
                Touch(0, Point(args, 0), TouchPhase.Moved);
                break;
            case "release":
                Touch(0, finger, TouchPhase.Ended);
                break;
            case "swipe":
                // Sends Began, then Moved at the midpoint, then Moved at the end, then Ended, with
                // a frame after each. From (0,0) to (100,40) the midpoint is (50,20).
                Vector2 from = Point(args, 0), to = Point(args, 2);
                Touch(0, from, TouchPhase.Began);
                Frames(1);
                Touch(0, (from + to) / 2, TouchPhase.Moved);
                Frames(1);
                Touch(0, to, TouchPhase.Moved);
                Frames(1);
                Touch(0, to, TouchPhase.Ended);
                break;
            case "pinch":
                Pinch(Number(args[0]), Number(args[1]));
                break;
            case "tap":
                // The last two words are x and y, and the path is everything before them. Handlers
                // are called directly, with no raycast, and the event carries only the position.
                var position = Point(args, args.Count - 2);
                var target = Find(Path(args, 2));
                foreach (var handler in target.GetComponents<IPointerClickHandler>())
                    handler.OnPointerClick(new PointerEventData { position = position });
                break;
            case "orientation":
                Input.SetDeviceOrientation((DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), args[0]));
                break;
            case "tilt":
                Input.SetAcceleration(new Vector3(Number(args[0]), Number(args[1]), Number(args[2])));
                break;
            case "track":
                Track(args);
                break;
            case "camera":
                WebCamTexture.SetImage(args[0]);
                break;
            case "language":
                Application.SetSystemLanguage((SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[0]));
                break;
            case "wait":
                string n = args[0];
                // "wait 5" runs 5 frames, while "wait 0.1s" runs seconds divided by
                // Host.FrameTime, rounded up. The -1e-4 stops float error from turning an exact
                // 5.00001 into 6 frames.
                if (n.EndsWith("s")) Frames((int)Math.Ceiling(Number(n.TrimEnd('s')) / Host.FrameTime - 1e-4));
                else Frames(int.Parse(n));
                // Return skips the trailing frame, so "wait 0" runs no frames.
                return;
            case "dump":
                foreach (var l in Host.Dump(args.Count == 0 ? null : string.Join(" ", args))) output.WriteLine(l);
                break;
            case "prefs":
                foreach (var l in PlayerPrefs.Dump()) output.WriteLine(l);
                break;
            case "outbox":
                output.Write(File.Exists(Mail.OutboxPath) ? File.ReadAllText(Mail.OutboxPath) : "(no mail)\n");
                break;
            case "log":
                // Reading and counting under one lock keeps logShown equal to the number of
                // entries printed, provided writers lock the same list.
                lock (Host.Log)
                {
                    foreach (var l in Host.Log.Skip(logShown)) output.WriteLine(l);
                    logShown = Host.Log.Count;
                }
                break;
            default:
                // Do reports this error as a line, like bad arguments.
                throw new ArgumentException("unknown action " + action);
        }
        Frames(1);
    }

    /// <summary>Runs frames; a scene loaded in one gets the frame that starts it.</summary>
    private void Frames(int count)
    {
        for (int i = 0; i < count && !Host.QuitRequested; i++)
        {
            string scene = Host.CurrentScene;
            Host.Frame();
            SignCheckScenes.WaitForDetectors();
            // A scene change costs one extra frame, so if a scene loads during "wait 3", four
            // frames run.
            if (Host.CurrentScene != scene) count++;
        }
    }

    private void Touch(int fingerId, Vector2 position, TouchPhase phase)
    {
        Input.SetTouch(fingerId, position, phase);
        // Only finger 0's position is remembered for release.
        if (fingerId == 0) finger = position;
    }

    /// <summary>Two fingers about the screen's centre, from d1 to d2 pixels apart in five steps.</summary>
    private void Pinch(float d1, float d2)
    {
        var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        for (int step = 0; step <= 6; step++)
        {
            // With d1=100 and d2=200, the steps give 100, 120, 140, 160, 180, 200, then 200 again
            // at step 6, because Min caps the step at 5.
            float d = step == 0 ? d1 : d1 + (d2 - d1) * Math.Min(step, 5) / 5f;
            var phase = step == 0 ? TouchPhase.Began : step == 6 ? TouchPhase.Ended : TouchPhase.Moved;
            Touch(0, centre - new Vector2(d / 2, 0), phase);
            Touch(1, centre + new Vector2(d / 2, 0), phase);
            // Step 6 (Ended) gets its frame from the frame at the end of Act instead.
            if (step < 6) Frames(1);
        }
    }

    private void Track(List<string> args)
    {
        // "track Path Status 30": when the last word is a number, it gives the X rotation and the
        // status is the word before it. Otherwise the status is the last word.
        bool hasDegrees = float.TryParse(args.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out float degrees);
        int tail = hasDegrees ? 2 : 1;
        var target = Component<Vuforia.TrackableBehaviour>(Path(args, tail));
        if (hasDegrees) target.transform.localRotation = Quaternion.Euler(degrees, 0, 0);
        target.SetStatus((Vuforia.TrackableBehaviour.Status)Enum.Parse(typeof(Vuforia.TrackableBehaviour.Status), args[args.Count - tail]));
    }

    /// <summary>
    /// Joins every word except the last tail words.
    /// </summary>
    private static string Path(List<string> args, int tail) => string.Join(" ", args.Take(args.Count - tail));

    /// <summary>
    /// The invariant culture makes "1.5" parse the same under any system locale.
    /// </summary>
    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    private static Vector2 Point(List<string> args, int at) => new Vector2(Number(args[at]), Number(args[at + 1]));

    private static GameObject Find(string path)
    {
        // An object that is missing or inactive in the hierarchy is reported as an
        // ArgumentException, just as bad script input is.
        var go = Host.Find(path) ?? throw new ArgumentException("no object " + path);
        if (!go.activeInHierarchy) throw new ArgumentException(path + " is not active");
        return go;
    }

    private static T Component<T>(string path)
    {
        var c = Find(path).GetComponent<T>();
        if (c == null) throw new ArgumentException(path + " has no " + typeof(T).Name);
        return c;
    }
}
