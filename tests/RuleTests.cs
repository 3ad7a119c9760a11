// The rules that the jobs rest on: how rows are made and go, and when a run is saved.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Xunit builds a new instance for each test, so every test starts from the constructor of Session
/// with its own PlayerPrefs file.
/// </summary>
public class RuleTests : Session
{
    [Fact]
    public void ANewRowHoldsOneBallPlusAtLeastOneBrickWorthTheLineScoreAndAtMostOneMoreItem()
    {
        // Reloading under thirty different seeds gives thirty freshly made first rows.
        for (int seed = 0; seed < 30; seed++)
        {
            UnityEngine.Random.InitState(seed);
            Do("tap ReloadGamePlay", "wait 1");
            Row row = Rows().Single();
            // Unity's bool conversion drops empty or destroyed slots.
            var items = row.InstantiatedObjectsInRow.Where(i => i).ToArray();
            Assert.Single(items, i => i.tag == "BallPlus");
            Assert.Contains(items, i => i.tag == "Untagged");
            Assert.All(items.Where(i => i.tag == "Untagged"), i => Assert.Equal("1", i.GetComponent<TextMesh>().text));
            // At most the BallPlus and one other item.
            Assert.True(items.Count(i => i.tag != "Untagged") <= 2);
            // Slot w's Object flag must be 1 exactly where a live item sits, across all seven
            // slots.
            Assert.All(Enumerable.Range(0, 7), w => Assert.Equal(row.InstantiatedObjectsInRow[w] ? 1 : 0, row.TypeOfObjectInRow[w].Object));
        }
    }

    [Fact]
    public void ARowGoesWhenItsLastItemBreaks()
    {
        // One ball, and one row at index 1 whose only item is a value-1 brick in slot 3.
        Board(1, 0, "1: . . . 1 . . .");
        GameObject row = game.InstantiatedRowPrefabs[0];
        ShootAt(new Vector3(0, 7, 0));
        // A destroyed GameObject converts to false.
        Assert.False(row);
    }

    [Fact]
    public void LeavingWhileBallsFlyClearsTheSavedRun()
    {
        Board(1, 3, "2: . . . . . . 1");
        // After 0.3 seconds the balls are still in flight when Escape is pressed.
        Do("drag 0 -200", "wait 0.3", "key Escape", "tap StartGamePlay", "wait 1");
        Assert.Equal(1, game.lineScore);
        // The board was saved with score 3, so 0 shows that the saved run was not restored.
        Assert.Equal(0, game.currentScore);
    }

    [Fact]
    public void EachTurnBringsOneRowEvenWhenBallsLandFramesApart()
    {
        UnityEngine.Random.InitState(6);
        Do("tap DisableHelpScreen", "tap StartGamePlay", "wait 1");
        for (int turn = 1; turn <= 7; turn++)
        {
            // The drag x-values are -63, -26, 11 and so on, which vary the angle and so when the
            // balls land.
            Do("drag " + ((turn * 37) % 200 - 100) + " -200", "wait 8");
            // lineScore starts at 1 and must rise by exactly one each turn.
            Assert.Equal(turn + 1, game.lineScore);
        }
    }
}
