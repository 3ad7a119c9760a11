// The example host's scene: what the engine would load from the game's scene file, built in code
// with the numbers in shared/DESIGN.md. Art and sound are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Parents first and then sets the local position, so x and y are relative to the parent; a
    /// null parent leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent == null ? null : parent.transform;
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    /// <summary>
    /// Returns the component rather than the object, so a GameManager field can take it directly.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// A trigger box reports OnTriggerEnter2D to its scripts; a solid one gives collisions, which
    /// Row's OnCollisionEnter2D handles on a brick.
    /// </summary>
    static BoxCollider2D Box(GameObject obj, float width, float height, bool trigger)
    {
        var box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Pickups are triggers 0.9 wide, a little less than the one-unit spacing Row.CreateItem gives
    /// its slots (x = w - 3), and their tag is what scripts and Host.Slot read to tell them apart.
    /// </summary>
    static GameObject Item(string name, string tag, GameObject prefabs)
    {
        var item = Make(name, prefabs);
        item.tag = tag;
        Box(item, 0.9f, 0.9f, true);
        item.AddComponent<SpriteRenderer>();
        item.AddComponent<Break>();
        return item;
    }

    /// <summary>
    /// The beam is a hidden child that Break.ObjectBreak points at; the horizontal one is 7 wide,
    /// about the span of the seven slots from x -3.45 to 3.45, and the vertical one 14 tall.
    /// </summary>
    static GameObject Laser(string name, string tag, GameObject prefabs, float width, float height)
    {
        var item = Item(name, tag, prefabs);
        var beam = Make("Beam", item);
        Box(beam, width, height, true);
        beam.AddComponent<Rigidbody2D>().isKinematic = true;
        beam.SetActive(false);
        item.GetComponent<Break>().ObjectBreak = beam;
        return item;
    }

    /// <summary>Builds level 0 and wires every GameManager field that the scripts use.</summary>
    public static void Build()
    {
        var camera = Make("Main Camera", null);
        camera.AddComponent<Camera>();
        var game = camera.AddComponent<GameManager>();
        // Same height as the first row, yPositions[0].
        game.InitialPosition = new Vector3(0, 6, 0);
        game.yPositions = new float[9];
        for (int i = 0; i < 9; i++)
        {
            // Rows are 1.6 apart from y 6 down to 6 - 1.6 * 8 = -6.8, above the floor at -8.
            game.yPositions[i] = 6 - 1.6f * i;
        }
        game.BallColors = new[] { Color.white };
        game.InstantiatedRowPrefabs = new GameObject[9];
        game.InstantiatedBallsInDragAndRelease = new GameObject[300];
        // Each of the nine saved rows is created up front, so RowData never holds a null entry.
        game.RowData = new Game.Test[9];
        for (int i = 0; i < 9; i++)
        {
            game.RowData[i] = new Game.Test();
        }

        // Sound
        var audio = Make("Audio", null);
        game.AudioEffectSource = audio.AddComponent<AudioSource>();
        game.BallHitAudioEffectSource = audio.AddComponent<AudioSource>();
        game.LaserAudioEffectSource = audio.AddComponent<AudioSource>();
        game.NumberOfCoinsBallPlusAudioSource = audio.AddComponent<AudioSource>();
        game.SpreadBallAudioEffectSource = audio.AddComponent<AudioSource>();
        game.BallObjectHitSound = new AudioClip();
        game.SpreadBallHitSound = new AudioClip();
        game.ButtonClickSound = new AudioClip();
        game.ExplodeSound = new AudioClip();
        game.CoinCollect = new AudioClip();
        game.Laser = new AudioClip();
        game.GameOverSound = new AudioClip();
        game.BallPlusSound = new AudioClip();
        game.TapSound = new AudioClip();

        // Screens and their texts, images and buttons
        var canvas = Make("Canvas", null);
        game.HelpScreen = Make("HelpScreen", canvas);
        game.MainMenu = Make("MainMenu", canvas);
        game.GamePlayScreen = Make("GamePlayScreen", canvas);
        game.PauseScreen = Make("PauseScreen", canvas);
        game.GameOverScreen = Make("GameOverScreen", canvas);
        // The two revive buttons are children of GameOverScreen, so they can be seen only while it
        // is active.
        game.OneMoreChanceButton = Make("OneMoreChanceButton", game.GameOverScreen);
        game.FacebookReviveButton = Make("FacebookReviveButton", game.GameOverScreen);
        // Only help and gameplay start hidden; the main menu, pause and game over screens start
        // active as made.
        game.HelpScreen.SetActive(false);
        game.GamePlayScreen.SetActive(false);
        game.BestScoreInMainMenu = Add<Text>("BestScoreInMainMenu", game.MainMenu);
        game.MainMenuCoinsText = Add<Text>("MainMenuCoinsText", game.MainMenu);
        game.RemoveAdsButton = Add<Button>("RemoveAdsButton", game.MainMenu);
        game.SoundButton = Add<Image>("SoundButton", game.MainMenu);
        game.MusicOffLineObj = Add<Image>("MusicOffLineObj", game.MainMenu);
        game.currentScoreText = Add<Text>("currentScoreText", game.GamePlayScreen);
        game.HighScoreText = Add<Text>("HighScoreText", game.GamePlayScreen);
        game.GamePlayCoinsText = Add<Text>("GamePlayCoinsText", game.GamePlayScreen);
        game.SoundButton1 = Add<Image>("SoundButton1", game.PauseScreen);
        game.MusicOffLineObj1 = Add<Image>("MusicOffLineObj1", game.PauseScreen);
        game.CurrentScoreTextInGameOver = Add<Text>("CurrentScoreTextInGameOver", game.GameOverScreen);
        game.HighScoreTextInGameOver = Add<Text>("HighScoreTextInGameOver", game.GameOverScreen);
        game.GameOverScreenCoinsText = Add<Text>("GameOverScreenCoinsText", game.GameOverScreen);
        game.SoundOn = new Sprite();
        game.SoundOff = new Sprite();

        // The board: walls, floor and the parent of the balls
        game.GamePlayBG = Make("GamePlayBG", null);
        game.GamePlayEnvironment = Make("GamePlayEnvironment", null);
        // Walls at x ±4 and 1 wide have inner faces at ±3.5, just outside the outer slots, whose
        // edges are at ±3.45; they are solid and tagged Boundary.
        foreach (var wall in new[] { Make("LeftWall", game.GamePlayEnvironment, -4, 0), Make("RightWall", game.GamePlayEnvironment, 4, 0) })
        {
            wall.tag = "Boundary";
            Box(wall, 1, 20, false);
        }
        // The top wall's lower face is at 7, one unit above the first row.
        var top = Make("TopWall", game.GamePlayEnvironment, 0, 7.5f);
        top.tag = "Boundary";
        Box(top, 10, 1, false);
        // The floor has its own tag, Down, so scripts can tell it from the other walls.
        var floor = Make("Floor", game.GamePlayEnvironment, 0, -8);
        floor.tag = "Down";
        Box(floor, 10, 1, false);
        game.BallsParent = Make("BallsParent", game.GamePlayEnvironment);
        game.Arrow = Make("Arrow", null);
        game.PathInArrow = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            game.PathInArrow[i] = Make("Dot " + i, game.Arrow);
            game.PathInArrow[i].AddComponent<SpriteRenderer>();
        }

        // Prefabs, under an inactive root so that only their clones take part
        var prefabs = Make("Prefabs", null);
        // Engine wakes and starts only scripts whose object is active in hierarchy, so the Ball,
        // Row and Break scripts on these prefabs never run.
        prefabs.SetActive(false);
        game.BallPrefab = Make("Ball", prefabs);
        var ball = game.BallPrefab.AddComponent<Ball>();
        ball.rigid = game.BallPrefab.AddComponent<Rigidbody2D>();
        ball.rigid.mass = 0.00015f;
        ball.maxSpeed = 0.09f;
        ball.waitTime = 0.1f;
        var circle = game.BallPrefab.AddComponent<CircleCollider2D>();
        circle.radius = 0.15f;
        circle.enabled = false;
        game.BallPrefab.AddComponent<SpriteRenderer>();
        game.NumberOfTextPrefab = Make("NumberOfText", prefabs);
        game.NumberOfTextPrefab.AddComponent<TextMesh>();

        // A brick gets Row too, where Row.Start returns at once since Objects is unset and only
        // its hit handling matters; its box is solid so hits come as collisions.
        var brick = Make("Brick", prefabs);
        Box(brick, 0.9f, 0.9f, false);
        brick.AddComponent<TextMesh>();
        brick.AddComponent<Row>().SpriteColor = Add<SpriteRenderer>("SpriteColor", brick);
        game.RowPrefab = Make("Row", prefabs);
        // The row prefab is made inactive itself as well as through its parent.
        game.RowPrefab.SetActive(false);
        // Order sets the indices Row uses: 0 brick and 1 BallPlus are fixed, and extras are rolled
        // in Random.Range(2, 7), so 2 to 5 pick Coin, HorizontalBreak, VerticalBreak or SpreadBall
        // and 6 places nothing.
        game.RowPrefab.AddComponent<Row>().Objects = new[]
        {
            brick,
            Item("BallPlus", "BallPlus", prefabs),
            Item("Coin", "Coin", prefabs),
            Laser("HorizontalBreak", "HorizontalBreak", prefabs, 7, 0.2f),
            Laser("VerticalBreak", "VerticalBreak", prefabs, 0.2f, 14),
            Item("SpreadBall", "SpreadBall", prefabs)
        };
    }
}
