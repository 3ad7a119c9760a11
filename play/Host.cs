// The example host: stands in for the engine's player. It builds the scene (Scene.cs) as level 0,
// runs frames and plays typed commands, printing the screen as text after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Every drag starts here, the middle of the stub's 1080 by 1920 screen, and the drag command
    /// gives only the offset from it.
    /// </summary>
    static readonly Vector3 DragStart = new Vector3(540, 960, 0);

    public static int Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "ballshooter.prefs");
        Console.WriteLine(Screen());
        string line;
        // HasQuit is tested before each read, so no further line is read once a command or a
        // script has quit; a null line means input has ended.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped here because Command reads words[0], which a line of only
            // spaces would not have.
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            Console.WriteLine(Command(line));
        }
        // Ending input without a quit still calls Quit, so OnApplicationQuit runs on live scripts
        // and PlayerPrefs are written to the file.
        if (!Engine.HasQuit)
        {
            Application.Quit();
        }
        return 0;
    }

    /// <summary>Opens PlayerPrefs from the file, loads level 0 and runs its first frame.</summary>
    public static void Start(string prefsFile)
    {
        PlayerPrefs.Open(prefsFile);
        Engine.LoadScene(Scene.Build);
        Engine.Frame();
    }

    /// <summary>Plays one command and returns the screen, or what went wrong.</summary>
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "tap":
                // The word must match a public, parameterless instance method of GameManager
                // exactly, case included.
                MethodInfo method = typeof(GameManager).GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
                if (method == null)
                {
                    return "no button calls " + words[1];
                }
                method.Invoke(GameManager.instance, null);
                // Two frames run after the call (2 * FrameTime / FrameTime rounds to 2), so its
                // effects reach Update and coroutines before the screen is printed.
                Engine.Run(2 * Engine.FrameTime);
                break;
            case "drag":
                Drag(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "key":
                // A key is held for one frame only, because Frame clears the keys at its end; the
                // second frame runs without it.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Run(2 * Engine.FrameTime);
                break;
            case "wait":
                // Frames are counted by rounding seconds * 60: wait 1 runs 60 frames, wait 0.01
                // runs 1 (0.6 rounds up) and wait 0.005 runs none.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "quit":
                Application.Quit();
                return "quit";
            default:
                return "commands: tap NAME, drag DX DY, key NAME, wait SECONDS, quit";
        }
        return Engine.HasQuit ? "quit" : Screen();
    }

    /// <summary>Presses the mouse, moves it by (dx, dy) screen pixels over 5 frames and releases it.</summary>
    static void Drag(float dx, float dy)
    {
        // Six held frames move the mouse by fifths of the offset, so drag 100 -200 goes (540,960),
        // (560,920) and on to (640,760); the first presses the button because the mouse was up
        // before.
        for (int step = 0; step <= 5; step++)
        {
            Engine.SetMouse(DragStart + new Vector3(dx, dy, 0) * (step / 5f), true);
            Engine.Frame();
        }
        // Releasing at the end point makes SetMouse report mouseUp on this seventh frame.
        Engine.SetMouse(DragStart + new Vector3(dx, dy, 0), false);
        Engine.Frame();
    }

    /// <summary>The screen as text: screens up, scores, balls and each row's slots.</summary>
    public static string Screen()
    {
        GameManager game = GameManager.instance;
        var text = new StringBuilder("screens:");
        // A revive button is listed only while GameOverScreen is up too, since activeInHierarchy
        // counts its parent.
        foreach (var screen in new[] { game.HelpScreen, game.MainMenu, game.GamePlayScreen, game.PauseScreen, game.GameOverScreen, game.OneMoreChanceButton, game.FacebookReviveButton })
        {
            if (screen.activeInHierarchy)
            {
                text.Append(" " + screen.name);
            }
        }
        text.AppendLine(AudioListener.volume == 0 ? "  (sound off)" : "  (sound on)");
        if (game.MainMenu.activeInHierarchy)
        {
            text.AppendLine("menu: " + game.BestScoreInMainMenu.text + ", coins " + game.MainMenuCoinsText.text);
        }
        if (game.GameOverScreen.activeInHierarchy)
        {
            text.AppendLine("game over: score " + game.CurrentScoreTextInGameOver.text + ", " + game.HighScoreTextInGameOver.text + ", coins " + game.GameOverScreenCoinsText.text);
        }
        // Scores, balls and rows are printed only while the board is active; menus alone end here.
        if (!game.GamePlayEnvironment.activeInHierarchy)
        {
            return text.ToString();
        }
        text.AppendLine("score " + game.currentScoreText.text + "  best " + game.HighScoreText.text + "  coins " + game.GamePlayCoinsText.text + "  line " + game.lineScore);
        // All children of BallsParent but one are counted as more balls; with a single child
        // nothing is added.
        int flying = game.BallsParent.transform.childCount - 1;
        // The quoted text appears only when that object exists and its text is not empty, and the
        // arrow angle, in whole degrees, only when Arrow itself is active.
        text.AppendLine("balls " + game.numberOfBalls + ": first at " + (game.FirstBall ? game.FirstBall.transform.position.ToString() : "-") + (flying > 0 ? ", " + flying + " more on the board" : "")
            + (game.OnlyNumberOfTextUsed && game.OnlyNumberOfTextUsed.GetComponent<TextMesh>().text != "" ? "  \"" + game.OnlyNumberOfTextUsed.GetComponent<TextMesh>().text + "\"" : "")
            + (game.Arrow.activeSelf ? "  arrow " + game.Arrow.transform.eulerAngles.z.ToString("F0") + " deg" : ""));
        // Empty entries and inactive rows are skipped, and rows are printed highest first so the
        // text reads top to bottom.
        foreach (GameObject row in game.InstantiatedRowPrefabs.Where(r => r && r.activeInHierarchy).OrderByDescending(r => r.transform.position.y))
        {
            text.Append("row " + row.GetComponent<Row>().currentYPositionNumber + " (y " + row.transform.position.y.ToString("F1") + "):");
            foreach (GameObject item in row.GetComponent<Row>().InstantiatedObjectsInRow)
            {
                // Padding each slot to three characters keeps columns lined up for values up to
                // three digits.
                text.Append(" " + Slot(item).PadLeft(3));
            }
            text.AppendLine();
        }
        return text.ToString();
    }

    /// <summary>A brick shows its value; + BallPlus, $ Coin, = and | lasers, * SpreadBall, . nothing.</summary>
    static string Slot(GameObject item)
    {
        // Missing or inactive items, such as a brick that Row.Hit has turned off, print as a dot.
        if (!item || !item.activeInHierarchy)
        {
            return ".";
        }
        switch (item.tag)
        {
            case "BallPlus": return "+";
            case "Coin": return "$";
            case "HorizontalBreak": return "=";
            case "VerticalBreak": return "|";
            case "SpreadBall": return "*";
            // Any other tag, as on an untagged brick, shows the item's TextMesh text, which Row
            // keeps at the brick's remaining value.
            default: return item.GetComponent<TextMesh>().text;
        }
    }
}
