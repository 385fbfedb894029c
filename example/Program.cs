/*
 * Runs the game from a console: Main points PlayerPrefs at a file, Launch builds the scene with
 * SceneBuilder and runs its first frames, and then each input line goes to Run. Run turns each
 * command into input changes followed by one or more Engine frames, so the components see every
 * change. Taps and presses go through PressAt and Lift, which share the static _pointer and switch
 * mouse0 down and up. Show reads the GameScene, CoreManager, ShopManager and MapManager instances
 * and SceneBuilder's lists to print the state. Launch must run before Run or Show, since both rely
 * on the objects Build creates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: builds the game scene, runs its frames and takes a player's commands from standard
/// input, one a line (see Help). What the screen would show is printed.
/// </summary>
public static class Host
{
    /// <summary>
    /// Printed once at start and again for any command word that Run does not recognise; the first
    /// word of a line picks the case in Run.
    /// </summary>
    private const string Help =
        "commands:\n" +
        "  tap ID [SECOND]     press and release the button with that Id and SecondId\n" +
        "  press ID [SECOND]   press the button and keep holding it; drag DX DY moves, lift releases\n" +
        "  tapobj NAME         tap the hit object of that name (Ship, Heli, Jet, Fuel, House, Bridge)\n" +
        "  hold KEY, release KEY  Left, Right, Up, Down or Fire\n" +
        "  axis NAME VALUE     JoystickHorizontal or JoystickVertical, -1 to 1\n" +
        "  tilt X Y            the device's acceleration\n" +
        "  escape              the back key\n" +
        "  answer LABEL        click the button of the open alert with that label\n" +
        "  focus off|on        leave the app, come back\n" +
        "  wait SECONDS        let the game run\n" +
        "  show                what the screen holds\n" +
        "  relaunch            close the app and start it again\n" +
        "  quit";

    /// <summary>
    /// Screen-space pointer shared by PressAt, which sets it to the target's screen point, and
    /// drag, which offsets it. It is never reset, so it keeps its value across commands and
    /// relaunches, and a drag before any press starts from the zero vector.
    /// </summary>
    private static Vector3 _pointer;

    public static void Main(string[] args)
    {
        // Set before Launch, so anything the scene loads from PlayerPrefs comes from this file,
        // and saved values carry over to relaunch and later runs.
        PlayerPrefs.FilePath = args.Length > 0 ? args[0] : "game.prefs";
        Console.WriteLine(Help);
        Launch();
        Console.WriteLine(Show());
        string line;
        // HasQuit is tested before ReadLine, so no further line is read once the engine reports a
        // quit; end of input, or a line that is exactly quit after trimming, also ends the loop.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Echoes the command so the printed output lines up with the input that caused it.
            Console.WriteLine("> " + line);
            Run(line);
        }
    }

    /// <summary>Starts the app: a new scene, as Unity loads it, and its first frame.</summary>
    public static void Launch()
    {
        Engine.Reset();
        SceneBuilder.Build();
        // A short run of frames after Build lets the new scene start up before the first Show.
        Wait(0.1f);
    }

    public static void Wait(float seconds)
    {
        // The frame count is seconds divided by DeltaTime, rounded, and at least one. For example,
        // with a DeltaTime of 0.02, Wait(0.1f) runs 5 frames, and Wait(0) still runs 1.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Engine.DeltaTime)); i++)
        {
            Engine.Frame();
        }
    }

    public static void Run(string line)
    {
        // Splits on spaces and drops empty entries, so repeated spaces do no harm; a blank line
        // gives no words and is ignored.
        string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
        {
            return;
        }
        // arg is everything after the command word, trimmed, so names and alert labels keep their
        // inner spaces: "answer   Yes please" gives "Yes please".
        string arg = line.Trim().Substring(a[0].Length).Trim();
        switch (a[0])
        {
            case "tap":
            case "press":
                // Without SECOND, secondId is null and FindButton accepts any SecondId, so the
                // first on-screen button with that Id in build order is used.
                UI_Button button = FindButton(int.Parse(a[1]), a.Length > 2 ? int.Parse(a[2]) : (int?)null);
                if (button == null)
                {
                    Console.WriteLine("no such button on screen");
                    return;
                }
                // Presses at the button's centre as seen by the UI camera. tap lifts at once,
                // while press leaves mouse0 down for later drag and lift commands.
                PressAt(SceneBuilder.UICamera, button.transform.position);
                if (a[0] == "tap")
                {
                    Lift();
                }
                break;
            case "tapobj":
                // Only active objects below the top edge of the screen qualify; the y test has no
                // lower bound. The first match in MapObjects wins, and o is tested first so
                // entries that convert to false are skipped.
                HitObject target = SceneBuilder.MapObjects.Find(o => o && o.gameObject.activeInHierarchy && o.name == arg &&
                    SceneBuilder.GameCamera.WorldToScreenPoint(o.transform.position).y < Screen.height);
                if (target == null)
                {
                    Console.WriteLine("no " + arg + " on screen");
                    return;
                }
                PressAt(SceneBuilder.GameCamera, target.transform.position);
                Lift();
                break;
            case "drag":
                // Moves the held pointer by DX and DY screen pixels, then runs 0.1 s of frames so
                // pointer-driven controls can follow it.
                _pointer += new Vector3(Parse(a[1]), Parse(a[2]), 0);
                Input.mousePosition = _pointer;
                Wait(0.1f);
                break;
            case "lift":
                Lift();
                break;
            case "hold":
            case "release":
                // arg is the key name: hold sets it down, release sets it up, and one frame
                // follows so the change is read.
                Input.SetButton(arg, a[0] == "hold");
                Engine.Frame();
                break;
            case "axis":
                Input.SetAxis(a[1], Parse(a[2]));
                Engine.Frame();
                break;
            case "tilt":
                Input.acceleration = new Vector3(Parse(a[1]), Parse(a[2]), 0);
                Engine.Frame();
                break;
            case "escape":
                // The back key stays down for exactly one frame, which gives a single press, and
                // is up again before the following frames.
                Input.SetButton("Escape", true);
                Engine.Frame();
                Input.SetButton("Escape", false);
                Wait(0.1f);
                break;
            case "answer":
                // Calls the alert callback directly with the label as typed.
                EtceteraAndroidManager.alertButtonClicked(arg);
                Wait(0.1f);
                break;
            case "focus":
                // Every object gets both messages: leaving sends focus false and pause true, and
                // coming back sends the reverse. Any arg other than on counts as leaving.
                Engine.SendToAll("OnApplicationFocus", arg == "on");
                Engine.SendToAll("OnApplicationPause", arg != "on");
                Wait(0.1f);
                break;
            case "wait":
                Wait(Parse(a[1]));
                break;
            case "show":
                Console.WriteLine(Show());
                break;
            case "relaunch":
                Launch();
                Console.WriteLine(Show());
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    private static float Parse(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public static UI_Button FindButton(int id, int? secondId)
    {
        // Returns the first button in SceneBuilder's build order that matches and is on screen, or
        // null if none does.
        return SceneBuilder.Buttons.Find(b => b.Id == id && (secondId == null || b.SecondId == secondId) && OnScreen(b));
    }

    private static bool OnScreen(UI_Button b)
    {
        Vector3 p = SceneBuilder.UICamera.WorldToScreenPoint(b.transform.position);
        // On screen means active in the hierarchy and horizontally within the screen; the vertical
        // position is not checked.
        return b.gameObject.activeInHierarchy && p.x >= 0 && p.x <= Screen.width;
    }

    private static void PressAt(Camera camera, Vector3 world)
    {
        // Converts through the camera that renders the target: the UI camera for buttons and the
        // game camera for map objects.
        _pointer = camera.WorldToScreenPoint(world);
        Input.mousePosition = _pointer;
        Input.SetButton("mouse0", true);
        // One frame with mouse0 held lets the target register the press before any release.
        Engine.Frame();
    }

    private static void Lift()
    {
        Input.SetButton("mouse0", false);
        // The release is followed by two frames, so the up change and one more frame both run
        // before the next command.
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>State, open menus, buttons on screen, the numbers and the texts.</summary>
    public static string Show()
    {
        GameScene gs = GameScene.Instance;
        StringBuilder sb = new StringBuilder();
        // InvariantCulture keeps number formats the same on any machine, and F0 prints fuel with
        // no decimals.
        sb.AppendFormat(CultureInfo.InvariantCulture, "state: {0}  score: {1}  lives: {2}  coins: {3}  map: {4}  fuel: {5:F0}  high score: {6}\n",
            CoreManager.Instance.CurrentState, gs.Score, gs.LifeCount, ShopManager.Instance.CoinsCount,
            MapManager.Instance.CurrentMapId, gs.MyFighter.Fuel, gs.HighScore);
        List<string> menus = new List<string>();
        // Only these five menu roots are reported, each by name, when active in the hierarchy.
        foreach (GameObject menu in new[] { SceneBuilder.MainMenu, SceneBuilder.SettingsMenu, SceneBuilder.ShopMenu, SceneBuilder.ItemInfoWindow, SceneBuilder.GameOverMenu })
        {
            if (menu.activeInHierarchy)
            {
                menus.Add(menu.name);
            }
        }
        sb.Append("menus: " + (menus.Count > 0 ? string.Join(", ", menus) : "none") + "\nbuttons:");
        foreach (UI_Button b in SceneBuilder.Buttons)
        {
            if (OnScreen(b))
            {
                // Buttons print as name=Id, with /SecondId only when it is nonzero, e.g. Exit=5/1
                // next to Leaderboard=5. These are the numbers the tap command takes.
                sb.Append(" " + b.name + "=" + b.Id + (b.SecondId != 0 ? "/" + b.SecondId : ""));
            }
        }
        sb.Append("\ntexts:");
        foreach (TextMesh t in SceneBuilder.Texts)
        {
            // Texts with an empty string are skipped, so blank number fields stay out of the
            // output.
            if (t.gameObject.activeInHierarchy && t.text != "")
            {
                sb.Append(" " + t.name + "=\"" + t.text + "\"");
            }
        }
        return sb.ToString();
    }
}
