// One test a job, played through the example host's scene as a player would.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Do takes command strings (tap by name, drag, wait, key) and returns what was printed meanwhile,
/// which is why several tests search its result with Assert.Contains.
/// </summary>
public class JobTests : Session
{
    [Fact]
    public void FirstStartShowsHelpThenTheMainMenuWithBestScoreAndCoins()
    {
        Assert.Contains("screens: HelpScreen MainMenu", Host.Screen());
        Assert.Contains("menu: BEST SCORE 0, coins 0", Host.Screen());
        Assert.Contains("screens: MainMenu ", Do("tap DisableHelpScreen"));
        // The second check passes only if dismissing the help screen outlasts Restart.
        Restart();
        Assert.Contains("screens: MainMenu ", Host.Screen());
    }

    [Fact]
    public void NewGameBringsAFirstBallAndAFirstRowDown()
    {
        Do("tap StartGamePlay", "wait 1");
        // The cast to Vector2 drops z, so only x and y are compared.
        Assert.Equal(new Vector2(0, -7.2f), (Vector2)game.FirstBall.transform.position);
        Assert.Equal("x1", game.OnlyNumberOfTextUsed.GetComponent<TextMesh>().text);
        Row row = Assert.Single(Rows());
        Assert.Equal(1, row.currentYPositionNumber);
        // The precision argument rounds both values to 3 decimals, since 4.4 has no exact float
        // form.
        Assert.Equal(4.4f, row.transform.position.y, 3);
    }

    [Fact]
    public void DownwardDragAimsAndLaunchesEveryBallButAShortOneLaunchesNothing()
    {
        Board(3, 0, "1: . . . . . . 1");
        // A 20-pixel drag is too short to shoot, so the ball must still be at its start height.
        Do("drag 0 -20", "wait 1");
        Assert.Equal(-7.2f, game.FirstBall.transform.position.y);
        Engine.SetMouse(new Vector3(500, 900, 0), true);
        Engine.Frame();
        // The pointer stays pressed while moving 100 pixels straight down, which is expected to
        // show the arrow at -90 degrees; only the release on the next call launches.
        Engine.SetMouse(new Vector3(500, 800, 0), true);
        Engine.Frame();
        Assert.True(game.Arrow.activeSelf);
        Assert.Equal(-90, game.Arrow.transform.eulerAngles.z, 3);
        Engine.SetMouse(new Vector3(500, 800, 0), false);
        Engine.Run(0.5f);
        Assert.False(game.Arrow.activeSelf);
        Assert.Equal(3, game.BallsParent.transform.childCount);
        // After 0.5 s every one of the 3 balls must have left the start line at -7.2.
        Assert.All(Enumerable.Range(0, 3), i => Assert.True(game.BallsParent.transform.GetChild(i).position.y > -7));
    }

    [Fact]
    public void HitsLowerABrickAndBreakItAtZeroWithTheScoreRising()
    {
        Board(1, 0, "1: . . . 2 . . 1");
        Row row = Rows().Single();
        ShootAt(row.InstantiatedObjectsInRow[3].transform.position);
        // The brick starts at 2: one hit leaves 1 with no score, and the second sets
        // IsObstacleActive to -1, hides its sprite and adds the single point.
        Assert.Equal(1, row.ValueOfObstacle[3]);
        Assert.Equal("1", row.InstantiatedObjectsInRow[3].GetComponent<TextMesh>().text);
        Assert.Equal(0, game.currentScore);
        ShootAt(row.InstantiatedObjectsInRow[3].transform.position);
        Assert.Equal(-1, row.IsObstacleActive[3]);
        Assert.False(row.InstantiatedObjectsInRow[3].GetComponent<Row>().SpriteColor.gameObject.activeInHierarchy);
        Assert.Equal("1", game.currentScoreText.text);
    }

    [Fact]
    public void PickupsAddBallsAndCoinsFireLasersAndSpreadBalls()
    {
        Board(1, 0, "1: . . . + . . 1", "3: . . . $ . . .");
        // The item is switched on by hand before the shot; the shot must then pass it for the ball
        // count to reach 2 and the coins 1.
        Item(3, 3).SetActive(true);
        ShootAt(new Vector3(0, 7, 0));
        Assert.Equal(2, game.numberOfBalls);
        Assert.Equal("1", game.GamePlayCoinsText.text);

        Board(1, 0, "1: 5 . . 5 . . .", "4: . . . | . . .", "6: . . . = . . 5");
        GameObject vertical = Item(4, 3), horizontal = Item(6, 3);
        vertical.SetActive(true);
        horizontal.SetActive(true);
        Do("drag 0 -200", "wait 0.6");
        // Bricks of 5 in the switched-on items' row and column drop to 4, while Item(1, 0), in
        // neither line, stays at 5.
        Assert.Equal("4", Item(6, 6).GetComponent<TextMesh>().text);
        Assert.Equal("4", Item(1, 3).GetComponent<TextMesh>().text);
        Assert.Equal("5", Item(1, 0).GetComponent<TextMesh>().text);
        // Six more seconds must be enough for both items to switch themselves off.
        Do("wait 6");
        Assert.False(vertical.activeSelf);
        Assert.False(horizontal.activeSelf);

        Board(1, 0, "4: . . . * . . 1");
        Item(4, 3).SetActive(true);
        ShootAt(new Vector3(0, 7, 0), 1);
        // A shot straight up ends with sideways speed only if the item in row 4 turned the ball.
        Assert.NotEqual(0, game.FirstBall.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void LandedBallsGatherAndTheNextRowComesWithAllRowsSteppingDown()
    {
        Board(3, 0, "1: . . . . . . 1");
        ShootAt(new Vector3(2, 7, 0));
        Assert.Equal(1, game.BallsParent.transform.childCount);
        Assert.Equal(new Vector2(game.CurrentXPositionForMonster, -7.2f), (Vector2)game.FirstBall.transform.position);
        Assert.Equal(2, game.lineScore);
        // The old row steps down to 2 and a new row 1 appears; rows sit 1.6 apart, row 1 at 4.4
        // and row 2 at 2.8.
        Assert.Equal(new[] { 2, 1 }, Rows().Select(r => r.currentYPositionNumber));
        Assert.Equal(new[] { 2.8f, 4.4f }, Rows().Select(r => r.transform.position.y));
    }

    [Fact]
    public void ARowThatReachesTheBottomWithABrickEndsTheRunAndSubmitsTheBest()
    {
        Board(1, 500, "7: 1 . . 1 . . .");
        string printed = ShootAt(new Vector3(0, 7, 0));
        Assert.True(game.GameOverScreen.activeInHierarchy);
        Assert.Contains("[ads] interstitial shown", printed);
        // The expected 501 is the 500 given to Board plus the one point scored before the run
        // ended.
        Assert.Contains("Highscore: 501", Do("tap LeaderBoard"));
    }

    [Fact]
    public void OneMoreChanceRevivesOnceARunBySharingFirstThenByVideo()
    {
        Board(1, 0, "7: 1 . . . . . .", "6: . 1 . . . . .");
        ShootAt(new Vector3(0, 7, 0));
        // The first revive asks for a share rather than a video, so the player stays dead with the
        // share button showing.
        Do("tap OneMoreChanceRewardedVideo");
        Assert.True(game.FacebookReviveButton.activeInHierarchy);
        Assert.True(game.isDead);
        Do("tap ShareToFacebookForRevive", "wait 3.5");
        Assert.False(game.GameOverScreen.activeInHierarchy);
        Assert.False(game.isDead);
        // After the revive only one row remains, and the ball is back at -7.2.
        Assert.Equal(new[] { 1 }, Rows().Select(r => r.currentYPositionNumber));
        Assert.Equal(-7.2f, game.FirstBall.transform.position.y);

        Board(1, 0, "7: 1 . . . . . .");
        ShootAt(new Vector3(0, 7, 0));
        // A second death in the same run must no longer offer the revive button.
        Assert.False(game.OneMoreChanceButton.activeInHierarchy);

        Do("tap ReloadGamePlay");
        Board(1, 0, "7: 1 . . . . . .");
        ShootAt(new Vector3(0, 7, 0));
        // In a fresh run the video revive works at once, since the share was already used.
        Do("tap OneMoreChanceRewardedVideo");
        Assert.False(game.isDead);
    }

    [Fact]
    public void AQuitRunIsRestoredAndAFullBoardRestoresAsGameOver()
    {
        Do("tap StartGamePlay", "wait 1");
        ShootAt(Rows()[0].InstantiatedObjectsInRow.First(i => i && i.tag == "Untagged").transform.position);
        // The snapshot is taken after one shot, then compared once the restarted game has had 1.5
        // s to restore.
        string before = Saved();
        Restart();
        Do("tap StartGamePlay", "wait 1.5");
        Assert.Equal(before, Saved());

        // Nine rows all placed at row 1 fill the board, which must show the game-over screen.
        Board(1, 0, Enumerable.Repeat("1: 1 . . . . . .", 9).ToArray());
        Assert.True(game.GameOverScreen.activeInHierarchy);
    }

    string Saved()
    {
        // Joins score, ball count, lineScore, first-ball position (two decimals per axis via
        // ToString) and, for each row, its number and per-slot type/active/value, with "#" marking
        // a visible untagged object, so two equal strings mean matching boards.
        return game.currentScore + " " + game.numberOfBalls + " " + game.lineScore + " " + game.FirstBall.transform.position + string.Concat(Rows().Select(r =>
            r.currentYPositionNumber + ":" + string.Join(",", Enumerable.Range(0, 7).Select(w => r.TypeOfObjectInRow[w].TypeOfObject + "/" + r.IsObstacleActive[w] + "/" + r.ValueOfObstacle[w]
            + (r.InstantiatedObjectsInRow[w] && r.InstantiatedObjectsInRow[w].activeSelf && r.InstantiatedObjectsInRow[w].tag == "Untagged" ? "#" : "")))));
    }

    [Fact]
    public void PauseFreezesTheBallsAndResumeLetsThemGo()
    {
        Board(1, 0, "1: . . . . . . 1");
        // Pausing 0.3 s after the drag catches the ball in flight, so a frozen ball keeps the same
        // height over the next second.
        Do("drag 0 -200", "wait 0.3", "tap TogglePauseAndPlay");
        float y = game.FirstBall.transform.position.y;
        Assert.True(game.PauseScreen.activeInHierarchy);
        Do("wait 1");
        Assert.Equal(y, game.FirstBall.transform.position.y);
        Do("tap TogglePauseAndPlay", "wait 0.3");
        Assert.True(game.GamePlayScreen.activeInHierarchy);
        Assert.NotEqual(y, game.FirstBall.transform.position.y);
    }

    [Fact]
    public void SoundTurnsOffAndStaysOffAtTheNextStart()
    {
        Do("tap ToggleSound");
        // Volume 0 must survive Restart, along with the SoundOff sprite on the button.
        Assert.Equal(0, AudioListener.volume);
        Restart();
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(game.SoundOff, game.SoundButton.sprite);
        Do("tap ToggleSound");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void EscapeAndReloadGoBackToTheMenuAndEscapeOnTheMenuQuits()
    {
        // Escape during play goes to the menu and hides the play area, R does the same after a
        // reload, and Escape on the menu sets Engine.HasQuit.
        Do("tap StartGamePlay", "wait 1", "key Escape");
        Assert.True(game.MainMenu.activeInHierarchy);
        Assert.False(game.GamePlayEnvironment.activeInHierarchy);
        Do("tap ReloadGamePlay");
        Assert.True(game.GamePlayScreen.activeInHierarchy);
        Do("key R");
        Assert.True(game.MainMenu.activeInHierarchy);
        Do("key Escape");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void ShareLinkAndScorePrintTheirText()
    {
        Assert.Contains("Ball Shooter. Download it here.", Do("tap GeneralShareLink"));
        Assert.Contains("I scored 0 in Ball Shooter.", Do("tap GeneralShareScore"));
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        // Only the store-link prefix is checked, not the app id after it.
        Assert.Contains("[open] market://details?id=", Do("tap Rate"));
    }

    [Fact]
    public void LeaderBoardShowsTheBoards()
    {
        Assert.Contains("[leaderboards]", Do("tap LeaderBoard"));
    }

    [Fact]
    public void RemoveAdsStaysUnpaidUntilATestPaysForIt()
    {
        // An unpaid purchase leaves the pref at 0 and the button usable.
        Assert.Contains("not paid", Do("tap NoAds"));
        Assert.Equal(0, PlayerPrefs.GetInt(GameManager.REMOVEADS));
        Do("tap ReloadLevel");
        Assert.True(game.RemoveAdsButton.interactable);
        // Finish with true completes the purchase as the store would report it; after a reload the
        // button is disabled and a game over prints no interstitial.
        SA_Singleton<UM_InAppPurchaseManager>.instance.Finish(GameManager.REMOVEADS, true);
        Do("tap ReloadLevel");
        Assert.False(game.RemoveAdsButton.interactable);
        Board(1, 0, "7: 1 . . . . . .");
        Assert.DoesNotContain("interstitial", ShootAt(new Vector3(0, 7, 0)));
    }
}
