// Test helper: one run of the example host on a PlayerPrefs file of the test's own, with a fixed seed.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Session : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected Session()
    {
        UnityEngine.Random.InitState(7);
        Restart();
    }

    protected GameManager game { get { return GameManager.instance; } }

    /// <summary>Quits if running, then starts as a new process would: static fields as at load.</summary>
    protected void Restart()
    {
        if (GameManager.instance != null && !Engine.HasQuit)
        {
            Host.Command("quit");
        }
        GameManager.reloadGame = false;
        GameManager.rewardedVideoAdOnlyOnce = false;
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Host.Start(prefs);
    }

    /// <summary>Plays the commands and returns what was printed, the last screen included.</summary>
    protected string Do(params string[] commands)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            foreach (string command in commands)
            {
                printed.WriteLine(Host.Command(command));
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    /// <summary>Starts on a saved run: rows as "INDEX: SLOTS" in the screen's symbols, restored by StartGamePlay.</summary>
    protected void Board(int balls, int score, params string[] rows)
    {
        Host.Command("quit");
        PlayerPrefs.SetInt("ShouldGamePlayBeRestored", 1);
        PlayerPrefs.SetInt("SavedNumberOfRows", rows.Length - 1);
        PlayerPrefs.SetInt("savedLineScore", 1);
        PlayerPrefs.SetInt("savedNumberOfBalls", balls);
        PlayerPrefs.SetInt("savedCurrentScore", score);
        for (int i = 0; i < rows.Length; i++)
        {
            string[] slots = rows[i].Split(new[] { ':', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            PlayerPrefs.SetInt("RowData" + i + "currentYPositionNumber", int.Parse(slots[0]));
            for (int w = 0; w < 7; w++)
            {
                int type = "0+$=|*".IndexOf(slots[w + 1]);
                int value;
                bool brick = int.TryParse(slots[w + 1], out value);
                PlayerPrefs.SetInt("RowData" + i + "ObstaclesObject" + w, slots[w + 1] == "." ? 0 : 1);
                PlayerPrefs.SetInt("RowData" + i + "ObstaclesTypeOfObject" + w, brick ? 0 : type);
                PlayerPrefs.SetInt("RowData" + i + "IsObstacleActive" + w, slots[w + 1] == "." ? 0 : 1);
                PlayerPrefs.SetInt("RowData" + i + "ValueOfObstacle" + w, brick ? value : 1);
            }
        }
        PlayerPrefs.Save();
        Restart();
        Do("tap StartGamePlay", "wait 1.5");
    }

    /// <summary>The live rows, lowest first.</summary>
    protected Row[] Rows()
    {
        return game.InstantiatedRowPrefabs.Where(r => r && r.activeInHierarchy).Select(r => r.GetComponent<Row>()).OrderBy(r => r.transform.position.y).ToArray();
    }

    /// <summary>The item in slot w of the row at y index.</summary>
    protected GameObject Item(int index, int w)
    {
        return Rows().Single(r => r.currentYPositionNumber == index).InstantiatedObjectsInRow[w];
    }

    /// <summary>Drags away from the target so that the first ball flies at it, then waits for the turn.</summary>
    protected string ShootAt(Vector3 target, float seconds = 8)
    {
        Vector3 drag = (game.FirstBall.transform.position - target).normalized * 200;
        return Do(FormattableString.Invariant($"drag {drag.x} {drag.y}"), "wait " + seconds);
    }

    public void Dispose()
    {
        if (!Engine.HasQuit)
        {
            Host.Command("quit");
        }
        File.Delete(prefs);
    }
}
