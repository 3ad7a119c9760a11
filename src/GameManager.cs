/*
 * Runs one round of a ball-launching game in which rows of obstacles step down a fixed ladder of y
 * slots while the player fires a volley of balls that grows as pickups are collected. One
 * instance, stored in the static `instance`, holds the scores, coins, ball count, the ring of row
 * objects and the array of launched balls, and other scripts call into it. A scored line runs
 * IncreaseScore, then InstantiateAndLowerPrefabs: a new row spawns at InitialPosition and
 * coroutines move every row down one slot. GameOver runs when a row reaching the last slot still
 * holds visible untagged objects. SaveStateOfGamePlay writes progress to PlayerPrefs, and
 * RetrieveStateOfGamePlay with InstantiateAccordingly rebuilds it after a reload; the
 * ShouldGamePlayBeRestored flag steers both paths. Revives go through ContinueGamePlayAfterDeath,
 * reached from a rewarded video or a share, and it takes effect once per GameOver.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine.Advertisements;

/// <summary>
/// Scene-level controller; Awake and Start both store this object in the static `instance`, which
/// the volley coroutine reads.
/// </summary>
public class GameManager : MonoBehaviour {
    private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
    private const string FACEBOOK_URL = "http://www.facebook.com/dialog/share";
    /// <summary>
    /// Leaderboard id that GameOver passes to SubmitScore.
    /// </summary>
    private string leaderBoardId = "Highscore";
    /// <summary>
    /// Serves both as the PlayerPrefs key and as the store product id. A stored 1 means ads are
    /// removed, and every interstitial load or show is skipped when it reads 1.
    /// </summary>
    public const string REMOVEADS = "RemoveAds";
    public GameObject BallsParent;
    public bool nowPickUpBallMovesToMainBall;
    public Vector3 InitialPosition;
    /// <summary>
    /// Ordered y slots that rows step through. A row at index n moves to yPositions[n + 1].
    /// Reaching the last index triggers the game-over test, and an active row at Length - 3 sets
    /// takeScreenshot.
    /// </summary>
    public float[] yPositions;
    public Text currentScoreText;
    public Text HighScoreText;
    public Text MainMenuCoinsText;
    public Text GamePlayCoinsText;
    public Text GameOverScreenCoinsText;
    public int currentScore;
    public int highScore;
    public float CurrentXPositionForMonster;
    public int ReachedBackToDownAfterRelease;
    public AudioClip BallObjectHitSound;
    public AudioClip SpreadBallHitSound;
    public AudioSource AudioEffectSource;
    public AudioSource BallHitAudioEffectSource;
    public AudioSource LaserAudioEffectSource;
    public AudioSource NumberOfCoinsBallPlusAudioSource;
    public AudioSource SpreadBallAudioEffectSource;
    public GameObject Arrow;
    public GameObject[] PathInArrow;
    public Color[] StartColors;
    public Color[] NumberTextColors;
    public GameObject GamePlayEnvironment;
    public int numberOfCoins;
    public Text BestScoreInMainMenu;
    public bool canDeletePowerUpsNow;
    public AudioClip ButtonClickSound;
    public AudioClip ExplodeSound;
    public bool canDragAndRelease;
    public GameObject MonsterHoldingBall;
    public GameObject GamePlayBG;
    public int[] scoreSets;
    /// <summary>
    /// Static, so it keeps its value across Application.LoadLevel. Start reads it to choose between
    /// StartGamePlay and the main menu. ReloadGamePlay sets it to true and ReloadLevel sets it to
    /// false.
    /// </summary>
    public static bool reloadGame = false;
    /// <summary>
    /// Distance per second passed to Vector3.MoveTowards for rows. At 6 units/s and 60 fps a row
    /// moves 0.1 per frame. Restore mode raises it to 1000 so rows snap into place, and
    /// ResetTargetSpeed sets it back to 6.
    /// </summary>
    public float targetSpeed = 6;
    private float targetVolume = 0.3f;
    public static GameObject SpawnPoolObject;
    public GameObject SpawnPoolPrefab;
    public Color[] BallColors;
    private int bannerId1;
    public GameObject HelpScreen;
    /// <summary>
    /// Launch counter kept in PlayerPrefs. A stored value below 1 (first launch) opens the help
    /// screen in Start.
    /// </summary>
    public int numberOfTimesGameOpened;
    public bool canShowPickUpBallTextValue = false;
    public int collectedNumberOfPickUpBalls;
    /// <summary>
    /// Countdown used by the volley coroutine. A revive also sets it back to numberOfBalls.
    /// </summary>
    public int tempNumberOfBalls;
    /// <summary>
    /// Holds only the last object passed to DestroyThis, so DestroyNow can remove that one early; a
    /// later DestroyThis call replaces it.
    /// </summary>
    public GameObject destroyThisObj;
    public bool isCollectedBallCoroutineRunning;
    public GameObject BallPrefab;
    /// <summary>
    /// Single shared TextMesh that shows the "xN" ball count. It is parented to the first ball at
    /// local offset (-0.3, 0.9, 0) and detached before any ball carrying it is destroyed.
    /// </summary>
    public GameObject OnlyNumberOfTextUsed;
    public GameObject NumberOfTextPrefab;
    public int selectedColor;
    public AudioClip CoinCollect;
    public AudioClip Laser;
    public GameObject RowPrefab;
    /// <summary>
    /// Fixed-size ring of live rows. numberOfInstantiatedRowPrefabs is the next slot to write and
    /// wraps to 0 at Length, so the ring's size bounds how many rows are tracked.
    /// </summary>
    public GameObject[] InstantiatedRowPrefabs;
    private int numberOfInstantiatedRowPrefabs = 0;
    bool takeScreenshot = false;
    /// <summary>
    /// Scratch counter reused by MoveToNextYPosition to count visible obstacles in a row at the
    /// bottom slot.
    /// </summary>
    int tempObjectCount;
    public bool isrowMoving;
    public AudioClip GameOverSound;
    public GameObject GameOverScreen;
    /// <summary>
    /// Static counters that survive scene reloads; GameOver increments both.
    /// </summary>
    public static int NumberOfTimesGamePlayedCountForAD;
    public static int numberOfTimesGamePlayed;
    /// <summary>
    /// Ring slot that follows a row destroyed at the bottom. ContinueGamePlayAfterDeath deactivates
    /// the row in that slot when the player revives.
    /// </summary>
    public int DisableThisRowAfterRevive;
    /// <summary>
    /// Mirrors the PlayerPrefs key of the same name, where 1 means this round's revive has been
    /// used. GameOver reads the key to decide whether OneMoreChanceButton is shown.
    /// </summary>
    public static bool rewardedVideoAdOnlyOnce;
    public GameObject OneMoreChanceButton;
    public bool isDead;
    public Text HighScoreTextInGameOver;
    public Text CurrentScoreTextInGameOver;
    /// <summary>
    /// Count of lines played. It starts at 1 on a fresh round, and IncreaseScore shows an
    /// interstitial whenever it reaches a multiple of 15.
    /// </summary>
    public int lineScore = 0;
    /// <summary>
    /// Size of the next volley. IncreaseBallCount raises it, and the volley coroutine reads it once
    /// when it starts.
    /// </summary>
    public int numberOfBalls;
    public int tempLastReleasedNumberOfBalls;
    public GameObject FirstBall;
    public AudioClip BallPlusSound;
    public GameObject GamePlayScreen;
    public Image SoundButton;
    public Image SoundButton1;
    public Sprite SoundOn;
    public Sprite SoundOff;
    public Image MusicOffLineObj;
    public Image MusicOffLineObj1;
    public GameObject PauseScreen;
    public AudioClip TapSound;
    public GameObject MainMenu;
    public GameObject BallSelection;
    /// <summary>
    /// Copy of the PlayerPrefs flag set after a share. OneMoreChanceRewardedVideo offers the
    /// rewarded video only once this flag reads 1.
    /// </summary>
    public int shareToFacebookOnce;
    /// <summary>
    /// Guard for ContinueGamePlayAfterDeath. It is reset in Start and GameOver and set on the first
    /// revive, so later share callbacks or invokes in the same death do nothing.
    /// </summary>
    private bool alreadyCallbackCalled = false;
    public Texture2D GameLogo;
    public Button RemoveAdsButton;
    public static int numOfLoads = 0;
    public GameObject VideoCoinObject;
    public GameObject FacebookReviveButton;
    /// <summary>
    /// Set to 1 once a revive has happened this round, which hides OneMoreChanceButton on any later
    /// GameOver. StartGamePlay resets it to 0.
    /// </summary>
    public int numberOfTimeVideoAdShown;
    public Animation HandAnim;
    public GameObject NextFirstBall;
    /// <summary>
    /// Balls of the current volley. Slot 0 is FirstBall; the volley coroutine fills slots 1 to
    /// numberOfBalls - 1, so Length must exceed the largest ball count.
    /// </summary>
    public GameObject[] InstantiatedBallsInDragAndRelease;
    public static GameManager instance = null;
    /// <summary>
    /// Publishes the singleton before any Start runs, so scripts that read GameManager.instance in
    /// their own Start see this object.
    /// </summary>
    void Awake()
    {
        instance = this;
    }
    public void DisableHelpScreen()
    {
        HelpScreen.SetActive(false);
        // Restores normal time that OpenHelpScreen froze.
        Time.timeScale = 1;
    }
    public void OpenHelpScreen()
    {
        // A timeScale of 0 halts Time.deltaTime-driven motion and disables SetPathInArrow, which
        // runs only at timeScale 1.
        Time.timeScale = 0;
        HelpScreen.SetActive(true);
    }
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
        instance = this;
       
        // Initialize the Facebook SDK
        FB.Init(null, null, null);
        // Must run before the reloadGame branch below. StartGamePlay relies on
        // ShouldGamePlayBeRestored, SavedNumberOfRows and RowData, which this call loads.
        RetrieveStateOfGamePlay();
        numberOfTimesGameOpened = PlayerPrefs.GetInt("numberOfTimesGameOpened");
        if(numberOfTimesGameOpened<1)
        {
            OpenHelpScreen();
        }
        numberOfTimesGameOpened++;
        PlayerPrefs.SetInt("numberOfTimesGameOpened",numberOfTimesGameOpened);

        // Ads are initialised and preloaded only when the RemoveAds purchase flag is not 1.
        if (PlayerPrefs.GetInt(REMOVEADS) != 1)
        {
            UM_AdManager.Init();
            UM_AdManager.LoadInterstitialAd();
        }
         alreadyCallbackCalled = false;

        numberOfCoins = PlayerPrefs.GetInt("savedNumberOfCoins");
        MainMenuCoinsText.text = "" + numberOfCoins;
        GamePlayCoinsText.text = "" + numberOfCoins;
        GameOverScreenCoinsText.text = "" + numberOfCoins;
        canDeletePowerUpsNow = false;
        PauseScreen.SetActive(false);
        GameOverScreen.SetActive(false);
        MainMenu.SetActive(false);
        instance = this;
        Time.timeScale = 1;
        // A stored 0 means sound on and 1 means off. Any other value leaves the listener volume
        // unchanged.
        if (PlayerPrefs.GetInt("SoundOff") == 0)
        {
            AudioListener.volume = 1;
        }
        else if (PlayerPrefs.GetInt("SoundOff") == 1)
        {
            AudioListener.volume = 0;
        }
        // Buttons are updated only when the volume is exactly 0 or 1, the two values this class
        // assigns.
        if (AudioListener.volume==0)
        {
            SoundButton.sprite = SoundOff;
            SoundButton1.sprite = SoundOff;

            SoundButton.color = Color.grey;
            SoundButton1.color = Color.grey;

        }
        else if(AudioListener.volume == 1)
        {
            SoundButton.sprite = SoundOn;
            SoundButton1.sprite = SoundOn;
            SoundButton.color = Color.white;
            SoundButton1.color = Color.white;

            MusicOffLineObj.enabled = false;
            MusicOffLineObj1.enabled = false;
        }
        if(reloadGame)
        {
            StartGamePlay();
        }
        else
        {
            OpenMainMenu();
        }
    }
    /// <summary>
    /// Fires the remaining balls of a volley one by one. Slots numberOfBalls - 1 down to 1 are
    /// filled waitTime apart; each new ball starts at startPositionForBallPrefab, is pushed along
    /// dir and learns its slot. The counter text shows how many are left. For example,
    /// numberOfBalls = 4 spawns slots 3, 2 and 1 while the text reads x3, x2, x1. With one ball the
    /// loop is skipped. FirstBall is only stored in slot 0 here, not launched.
    /// </summary>
    public IEnumerator InstantiateAndGiveforceInDirection(Vector2 dir, float waitTime, Vector3 startPositionForBallPrefab)
    {

        instance.canShowPickUpBallTextValue = false;

        tempNumberOfBalls = instance.numberOfBalls - 1;
      
        instance.InstantiatedBallsInDragAndRelease[0] = instance.FirstBall;
        while (tempNumberOfBalls > 0)
        {
            yield return new WaitForSeconds(waitTime);
            instance.OnlyNumberOfTextUsed.GetComponent<TextMesh>().text = "x" + tempNumberOfBalls;
            // A leftover ball from the previous volley may still occupy the slot; it is destroyed
            // before the new ball takes its place, unless it is the first ball.
            if (instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls] != null)
            {
                if (!instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls].GetComponent<Ball>().isFirstBall)
                {
                    // If the shared counter text is attached to the ball being destroyed, it is
                    // detached first so that Destroy does not take the text with it.
                    if (instance.OnlyNumberOfTextUsed.transform.parent != instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls].transform)
                    {
                        Destroy(instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls]);
                    }
                    else
                    {
                        instance.OnlyNumberOfTextUsed.transform.parent = null;
                        Destroy(instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls]);
                    }
                }
            }
            var ball = Instantiate(instance.BallPrefab, startPositionForBallPrefab, Quaternion.identity);
            ball.transform.parent = BallsParent.transform;
            // Suffixes the slot number to the name, so each volley ball can be told apart in the
            // hierarchy.
            ball.name = "" + ball.name +" "+ tempNumberOfBalls;

            instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls] = ball;
            instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls].GetComponent<Ball>().ApplyForce(dir);
            instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls].GetComponent<Ball>().PositionInArray = tempNumberOfBalls;
            tempNumberOfBalls--;
        }
        // After one more frame, the counter text is cleared and re-attached to FirstBall at the
        // same offset that StartGamePlay uses.
        yield return null;
        instance.OnlyNumberOfTextUsed.GetComponent<TextMesh>().text = "";
        instance.OnlyNumberOfTextUsed.transform.parent = instance.FirstBall.transform;
        instance.OnlyNumberOfTextUsed.transform.localPosition = new Vector3(-0.3f, 0.9f, 0);
    }
    public void DestroyThis(GameObject obj, float time)
    {
        destroyThisObj = obj;
        // Unity's delayed Destroy; DestroyNow can remove the same object sooner.
        Destroy(obj, time);
    }
    public void DestroyNow()
    {
        if (destroyThisObj != null)
        {
            Destroy(destroyThisObj);
        }
    }
    /// <summary>
    /// Fades a floating text while it rises. Alpha drops 0.75 per second and the text climbs 1 unit
    /// per second, so a fully opaque text disappears after about 1.33 s. MoveTowards lands exactly
    /// on 0, which ends the loop; the text object is then destroyed and the running flag cleared.
    /// </summary>
    public IEnumerator CollectedBallsText(GameObject Text)
    {
        while (Text.GetComponent<TextMesh>().color.a != 0)
        {
            isCollectedBallCoroutineRunning = true;
            float alpha = Mathf.MoveTowards(Text.GetComponent<TextMesh>().color.a, 0, 0.75f * Time.deltaTime);
            Text.GetComponent<TextMesh>().color = new Color(Text.GetComponent<TextMesh>().color.r, Text.GetComponent<TextMesh>().color.g, Text.GetComponent<TextMesh>().color.b, alpha);
            Text.transform.position += Vector3.up * Time.deltaTime;
            yield return null;
        }
        isCollectedBallCoroutineRunning = false;
        Destroy(Text);
    }
    /// <summary>
    /// Builds a new round: a first ball on the launch line, the shared counter text, and either the
    /// restored board or a fresh first row. Score, best score and coin texts are then refreshed
    /// from fields and PlayerPrefs.
    /// </summary>
    public void StartGamePlay()
    {
        if (PlayerPrefs.GetInt(REMOVEADS) != 1)
        {
          UM_AdManager.LoadInterstitialAd();
        }
        selectedColor = PlayerPrefs.GetInt("selectedColor");
        Arrow.SetActive(false);
        PauseScreen.SetActive(false);
        GameOverScreen.SetActive(false);
        isDead = false;
       
        canDeletePowerUpsNow = false;
        // y = -7.2 is the launch line. Restored and revived balls are clamped to the same height.
        FirstBall = Instantiate(BallPrefab, Vector3.up * -7.2f, Quaternion.identity);
        FirstBall.transform.parent = BallsParent.transform;
        FirstBall.GetComponent<Ball>().isFirstBall = true;
        InstantiatedBallsInDragAndRelease[0] = FirstBall;
        OnlyNumberOfTextUsed = Instantiate(NumberOfTextPrefab, Vector3.zero, Quaternion.identity);
        OnlyNumberOfTextUsed.transform.parent = FirstBall.transform;
        OnlyNumberOfTextUsed.transform.localPosition = new Vector3(-0.3f, 0.9f, 0);
        numberOfTimeVideoAdShown = 0;
        MainMenu.SetActive(false);
        GamePlayScreen.SetActive(true);
        GamePlayBG.SetActive(true);
        GamePlayEnvironment.SetActive(true);
        FirstBall.GetComponent<Ball>().SetText();
        FirstBall.GetComponent<Ball>().isFirstBall = true;
        numberOfInstantiatedRowPrefabs = 0;
        PlayThisAudio(ButtonClickSound, AudioEffectSource, 0.3f);
        // Resume path. The saved ball position is reused, but any y above -7.2 is pulled down to
        // it: a saved y of -5 becomes -7.2, while -8 is kept.
        if (ShouldGamePlayBeRestored==1)
        {
            FirstBall.transform.position = new Vector3(PlayerPrefs.GetFloat("BallPosX"), PlayerPrefs.GetFloat("BallPosY"), PlayerPrefs.GetFloat("BallPosZ"));
            if(FirstBall.transform.position.y >-7.2f)
            {
                FirstBall.transform.position = new Vector3(FirstBall.transform.position.x, -7.2f, FirstBall.transform.position.z);
            }
            // SavedNumberOfRows holds the index of the last saved row, so 8 means nine rows were
            // saved. RetrieveStateOfGamePlay loads no RowData in that case, and the round is ended
            // at once with the save flags cleared.
            if (SavedNumberOfRows == 8)
            {
                isDead = true;
                SavedNumberOfRows = 0;
                PlayerPrefs.SetInt("SavedNumberOfRows",0);
                PlayerPrefs.SetInt("ShouldGamePlayBeRestored",0);
                GameOver();
            }
            else
            {
                InstantiateAccordingly();
                instance.OnlyNumberOfTextUsed.GetComponent<TextMesh>().text = "x" + numberOfBalls;
            }
        }
        else
        {
            // Fresh round: line score and ball count start at 1, the score at 0, and the first row
            // is spawned 0.1 s later through Invoke.
            PlayerPrefs.SetInt("savedLineScore",1);
            lineScore = 1;
            numberOfBalls = 1;
            Invoke("InstantiateAndLowerPrefabs", 0.1f);
            instance.OnlyNumberOfTextUsed.GetComponent<TextMesh>().text = "x" + 1;
            PlayerPrefs.SetInt("savedCurrentScore", 0);
            currentScore = 0;
        }
        highScore = PlayerPrefs.GetInt("savedHighScore");
        HighScoreText.text = "" + highScore;
        HighScoreTextInGameOver.text = "BEST " + highScore;

        currentScoreText.text = "" + currentScore;
        CurrentScoreTextInGameOver.text = "" + currentScore;
        numberOfCoins = PlayerPrefs.GetInt("savedNumberOfCoins");
        GamePlayCoinsText.text = "" + numberOfCoins;
    }

    /// <summary>
    /// Assigning clip and calling Play restarts the source, so a new call cuts off whatever that
    /// source was playing.
    /// </summary>
    public void PlayThisAudio(AudioClip audio, AudioSource source, float value = 0.3f)
    {
        source.clip = audio;
        source.volume = value;
        source.Play();
    }
   
    public void IncreaseNumberOfCoins()
    {
        numberOfCoins++;
        // Writes the new total first and then reads it back, so the field matches the persisted
        // value.
        PlayerPrefs.SetInt("savedNumberOfCoins", numberOfCoins);
        numberOfCoins = PlayerPrefs.GetInt("savedNumberOfCoins");

        PlayThisAudio(CoinCollect, NumberOfCoinsBallPlusAudioSource,0.25f);
        GamePlayCoinsText.text = "" + numberOfCoins;
    }
    
    /// <summary>
    /// Spawns a row into the next ring slot and advances the index. With a ring of 10, writing slot
    /// 9 makes the index 10, which wraps to 0. Any earlier reference in the slot is simply replaced
    /// in the array.
    /// </summary>
    public void InstantiateAtInitialPosition()
    {
        InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs] = Instantiate(RowPrefab, InitialPosition, Quaternion.identity);
        InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].name = "" + InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].name +" : "+ numberOfInstantiatedRowPrefabs;
        InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].SetActive(true);

        numberOfInstantiatedRowPrefabs++;

        if (numberOfInstantiatedRowPrefabs == InstantiatedRowPrefabs.Length)
        {
            numberOfInstantiatedRowPrefabs = 0;
        }
    }
    /// <summary>
    /// Starts the delayed check, then clears isMovingDownNow. The coroutine reads the flag 0.5 s
    /// later, after MoveToNextYPosition has had time to set it and clear it again.
    /// </summary>
    public void CheckAndMoveToYPosition(GameObject obj)
    {
        if (obj != null)
        {

            StartCoroutine(CheckAndMoveToNextYPosition(obj));
            obj.GetComponent<Row>().isMovingDownNow = false;
        }
    }
    /// <summary>
    /// After 0.5 s, gives up if the row is flagged as moving. Otherwise it marks the row as moving
    /// and slides it toward yPositions[currentYPositionNumber + 1]. This path does not change
    /// currentYPositionNumber.
    /// </summary>
    IEnumerator CheckAndMoveToNextYPosition(GameObject rowObject)
    {

        yield return new WaitForSeconds(0.5f);
        if (!rowObject.GetComponent<Row>().isMovingDownNow)
        {
            yield return null;
            rowObject.GetComponent<Row>().isMovingDownNow = true;
        }
        else
        {
            yield break;
        }
        if (rowObject != null && rowObject.GetComponent<Row>().isMovingDownNow)
        {
            yield return new WaitForSeconds(0.001f);
            if (rowObject.GetComponent<Row>().currentYPositionNumber + 1 < yPositions.Length)
            {
                float targetYpos = yPositions[rowObject.GetComponent<Row>().currentYPositionNumber + 1];

                // The loop ends because MoveTowards returns the target exactly once it is within
                // one step.
                while (rowObject.transform.position.y != targetYpos)
                {
                    rowObject.GetComponent<Row>().isMovingDownNow = true;
                   

                    rowObject.transform.position = Vector3.MoveTowards(rowObject.transform.position, new Vector3(rowObject.transform.position.x, targetYpos, rowObject.transform.position.z), targetSpeed * Time.deltaTime);
                
                   
                    yield return null;
                }
            }


            yield return null;
        }

    }
    /// <summary>
    /// Starts a one-slot move for every row object in the ring. Rows rebuilt by
    /// InstantiateAccordingly skip the extra delayed check. isrowMoving turns true as soon as any
    /// slot is non-null, and takeScreenshot turns true if an active row is three slots from the
    /// end.
    /// </summary>
    public void LowerAllRowPrefabs()
    {
        takeScreenshot=false;
        isrowMoving = false;
        for (int g = 0; g < InstantiatedRowPrefabs.Length; g++)
        {
            if (InstantiatedRowPrefabs[g] != null)
            {
                if (InstantiatedRowPrefabs[g].activeInHierarchy)
                {
                    if (InstantiatedRowPrefabs[g].GetComponent<Row>().currentYPositionNumber == yPositions.Length - 3)
                    {
                        takeScreenshot=true;
                    }
                }
                isrowMoving = true;
                StartCoroutine(MoveToNextYPosition(InstantiatedRowPrefabs[g]));
                if (!ReloadingSavedRows)
                {
                    CheckAndMoveToYPosition(InstantiatedRowPrefabs[g]);
                }
            }

        }
        // Debounces saving: calls within one second of each other lead to a single
        // SaveStateOfGamePlay one second after the last call.
        CancelInvoke("SaveStateOfGamePlay");
        Invoke("SaveStateOfGamePlay", 1f);
        if (currentScore > highScore)
        {
            highScore = currentScore;
            // Writes the "highScore" key that GameOver submits to the leaderboard. The
            // "savedHighScore" key is written separately by SaveStateOfGamePlay.
            PlayerPrefs.SetInt("highScore", highScore);
            HighScoreText.text = "" + highScore;
            HighScoreTextInGameOver.text = "BEST " + highScore;
        }
        // Cleared after one pass, so only the pass started by InstantiateAccordingly skips
        // CheckAndMoveToYPosition.
        ReloadingSavedRows = false;
    }

    /// <summary>
    /// Moves one row down one slot and then checks it at the bottom. In restore mode there is no
    /// initial wait and speed is 1000. Every coroutine started in the same LowerAllRowPrefabs loop
    /// reads the flag before its first yield, so all of them see restore mode even though each one
    /// clears the flag at its end.
    /// </summary>
    IEnumerator MoveToNextYPosition(GameObject rowObject)
    {
       
        if (ShouldGamePlayBeRestored==1)
        {
            targetSpeed = 1000;
           
        }
        else
        {
            // Normal play waits 0.25 s before rows start to drop.
            yield return new WaitForSeconds(0.25f);
            
        }
        isrowMoving = true;
        if (rowObject != null && isrowMoving)
        {
              rowObject.GetComponent<Row>().isMovingDownNow = true;
              yield return new WaitForSeconds(0.001f);
           
            if (rowObject.GetComponent<Row>().currentYPositionNumber + 1 < yPositions.Length)
            {
              
                float targetYpos = yPositions[rowObject.GetComponent<Row>().currentYPositionNumber + 1];
                if (rowObject != null)
                {
                    while (rowObject.transform.position.y != targetYpos)
                    {
                        rowObject.GetComponent<Row>().isMovingDownNow = true;

                        

                        rowObject.transform.position = Vector3.MoveTowards(rowObject.transform.position, new Vector3(rowObject.transform.position.x, targetYpos, rowObject.transform.position.z), targetSpeed * Time.deltaTime);

                        
                        yield return null;
                    }
              }
            }


            yield return null;
        }
       
            if (rowObject != null)
            {


                // The slot index advances once the move is done. The last index is the bottom,
                // where the loss test runs.
                rowObject.GetComponent<Row>().currentYPositionNumber++;
                if (rowObject.GetComponent<Row>().currentYPositionNumber == yPositions.Length - 1)
                {

                    tempObjectCount = 0;
                    // Counts objects in the row that are untagged and whose Row.SpriteColor object
                    // is active in the hierarchy. Any such object left at the bottom ends the
                    // round.
                    for (int g = 0; g < rowObject.GetComponent<Row>().InstantiatedObjectsInRow.Length; g++)
                    {
                        if (rowObject.GetComponent<Row>().InstantiatedObjectsInRow[g] != null)
                        {
                            if (rowObject.GetComponent<Row>().InstantiatedObjectsInRow[g].tag == "Untagged")
                            {

                                if (rowObject.GetComponent<Row>().InstantiatedObjectsInRow[g].GetComponent<Row>().SpriteColor.gameObject.activeInHierarchy)
                                {

                                    tempObjectCount++;
                                }
                            }
                        }
                    }
                    if (tempObjectCount > 0)
                    {
                        GameOver();

                    }
                    // A row below y = -6 at the bottom slot is destroyed. The ring slot after it
                    // is recorded, wrapping at the end; with a ring of 10, a row in slot 9 records
                    // slot 0.
                    if (rowObject.transform.position.y < -6f)
                    {
                        int slot = 0;
                        for (int a = 0; a < InstantiatedRowPrefabs.Length; a++)
                        {
                            if (rowObject == InstantiatedRowPrefabs[a])
                            {
                                slot = a;
                                break;
                            }
                        }
                        slot++;
                        if (slot > InstantiatedRowPrefabs.Length - 1)
                        {
                            slot = 0;
                        }
                        DisableThisRowAfterRevive = slot;
                        Destroy(rowObject);
                    }
                }

                rowObject.GetComponent<Row>().isMovingDownNow = false;
                // isrowMoving is cleared only when this row sits exactly on its slot's y.
                float tempTargetYpos = yPositions[rowObject.GetComponent<Row>().currentYPositionNumber];
                if (rowObject.transform.position.y == tempTargetYpos)
                {
                    isrowMoving = false;
                }
            
        }

        // Enables a Camera component on this GameObject and drops restore mode once any row has
        // finished its step.
        GetComponent<Camera>().enabled = true;
         ShouldGamePlayBeRestored = 0;
    }
    public void GameOver()
    {
        // Submits the stored "highScore" value, falling back to the in-memory highScore when the
        // key is missing.
        SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(leaderBoardId, PlayerPrefs.GetInt("highScore", highScore));
        alreadyCallbackCalled = false;

        // Clearing this flag makes the next launch start a fresh round instead of restoring a lost
        // board.
        PlayerPrefs.SetInt("ShouldGamePlayBeRestored",0);
        if (PlayerPrefs.GetInt(REMOVEADS) != 1)
        {
            UM_AdManager.ShowInterstitialAd();
        }
        numberOfTimesGamePlayed++;
        NumberOfTimesGamePlayedCountForAD++;
        OneMoreChanceButton.SetActive(false);
        // The revive offer depends on the stored flag. On a first death the flag reads 0 and the
        // button is shown. After a revive it reads 1, so the button stays hidden and the flag is
        // reset to 0 for the next round. In that same round, numberOfTimeVideoAdShown = 1 still
        // hides it.
        if (PlayerPrefs.GetInt("rewardedVideoAdOnlyOnce") == 0)
        {
            rewardedVideoAdOnlyOnce = false;
        }
        else
        {
            rewardedVideoAdOnlyOnce = true;
        }
        if (!rewardedVideoAdOnlyOnce)
        {
            OneMoreChanceButton.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("rewardedVideoAdOnlyOnce",0);
        }
        if(numberOfTimeVideoAdShown==1)
        {
            OneMoreChanceButton.SetActive(false);
        }
        isDead = true;
        AudioEffectSource.PlayOneShot(GameOverSound, 1f);
       
        GameOverScreen.SetActive(true);
        FacebookReviveButton.SetActive(false);
        numberOfCoins = PlayerPrefs.GetInt("savedNumberOfCoins");
        GameOverScreenCoinsText.text = "" + numberOfCoins;
    }

    public void InstantiateAndLowerPrefabs()
    {
        
        // Skipped once the round is over, for example when the delayed first-row Invoke fires
        // after GameOver or while the main menu is shown.
        if (!isDead)
        {
            InstantiateAtInitialPosition();
            LowerAllRowPrefabs();
        }
    }
    public void IncreaseCurrentScore()
    {
        currentScore++;
        currentScoreText.text = "" + currentScore;
        CurrentScoreTextInGameOver.text = "" + currentScore;
    }
    public void IncreaseScore()
    {
     
        lineScore++;
        // Shows an interstitial at lineScore 15, 30, 45 and so on. A fresh round starts at 1, so
        // the 14th call reaches the first multiple.
        if (lineScore > 0 && lineScore % 15 == 0)
        {
            if (PlayerPrefs.GetInt(REMOVEADS) != 1)
            {
                UM_AdManager.ShowInterstitialAd();
                print("showInterstitialAd");
            }
        }
        InstantiateAndLowerPrefabs();
    }
    public void IncreaseBallCount()
    {
        // The new ball joins the next volley, since the volley coroutine reads numberOfBalls only
        // when it starts.
        numberOfBalls++;
        PlayThisAudio(BallPlusSound, NumberOfCoinsBallPlusAudioSource,0.25f);

        collectedNumberOfPickUpBalls++;
    }
    /// <summary>
    /// Lays out the aim dots from a drag amount. The amount is divided by 500 and clamped to [0,
    /// 0.6]. Dot 0 sits at local x = -4 and each next dot is 0.3 + value further left: an input of
    /// 150 gives 0.3, so dots fall at -4, -4.6, -5.2 and so on. Each call sets scale to 0.3 +
    /// oldScale × value, so with a steady value the scale settles at 0.3 / (1 − value).
    /// </summary>
    public void SetPathInArrow(float value)
    {
       
        if (Time.timeScale == 1)
        {
            value /= 500;
            value = Mathf.Clamp(value, 0, 0.6f);

            PathInArrow[0].transform.localPosition = Vector3.left * 4 ;
            for (int k = 1; k < PathInArrow.Length; k++)
            {
                PathInArrow[k].transform.localPosition = new Vector3(PathInArrow[k - 1].transform.localPosition.x - 0.3f - value, PathInArrow[k].transform.localPosition.y, PathInArrow[k].transform.localPosition.z);
            }
            for (int j = 0; j < PathInArrow.Length; j++)
            {
                PathInArrow[j].transform.localScale = Vector3.one * 0.3f + PathInArrow[j].transform.localScale * value;
            }
        }
    }
    void OnApplicationQuit()
    {
        // A live round is saved for resuming; a finished one clears the resume flag.
        if (!isDead)
        {
            SaveStateOfGamePlay();
        }
        else
        {
            ClearSavedGameState();
        }
    }

    void Update()
    {


        if (OnlyNumberOfTextUsed != null)
        {
            // Once the first ball rises above y = -6, the counter text is blanked.
            if (OnlyNumberOfTextUsed.transform.position.y > -6f)
            {

                if (OnlyNumberOfTextUsed.GetComponent<TextMesh>().text != "")
                {
                    OnlyNumberOfTextUsed.GetComponent<TextMesh>().text = "";
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(MainMenu.activeInHierarchy)
            {
                Application.Quit();
            }
            else
            {
                // Escape does nothing during the short restore phase; otherwise it reloads the
                // scene.
                if (ShouldGamePlayBeRestored == 0)
                {
                    ReloadLevel();
                }
            }
        }
        if (Input.GetKey(KeyCode.R))
        {
           // GetKey repeats every frame, so holding R calls ReloadLevel on each frame.
           ReloadLevel();
        }
    }
    public void ReloadGamePlay()
    {
        // The next scene's Start goes straight into a fresh round: the revive flag and the resume
        // flag are both cleared first. Scene 0 is reloaded.
        reloadGame = true;
        PlayerPrefs.SetInt("rewardedVideoAdOnlyOnce", 0);
        rewardedVideoAdOnlyOnce = false;
        ClearSavedGameState();
        Application.LoadLevel(0);
    }
    public void ReloadLevel()
    {
        // Reloads into the main menu. The board is saved only when the round is live and
        // canDragAndRelease is set; otherwise the resume flag is cleared, so the next
        // StartGamePlay begins fresh.
        reloadGame = false;
        if (!isDead)
        {

            if (canDragAndRelease)
            {
           
                SaveStateOfGamePlay();
            }
            else
            {
             
                ClearSavedGameState();
            }

        }
        else
        {
         
            ClearSavedGameState();
        }
        Application.LoadLevel(0);
    }
    public void CloseHelpScreen()
    {
        PlayThisAudio(ButtonClickSound, AudioEffectSource, 0.3f);
        MainMenu.SetActive(true);
        GamePlayScreen.SetActive(false);
    }
    public void ToggleSound()
    {
        PlayThisAudio(ButtonClickSound, AudioEffectSource, 0.3f);
        // Toggles only between volume 0 and 1 and stores the choice under "SoundOff", which Start
        // reads back.
        if (AudioListener.volume == 0)
        {
            AudioListener.volume = 1;
            SoundButton.sprite = SoundOn;
            SoundButton1.sprite = SoundOn;

            SoundButton.color = Color.white;
            SoundButton1.color = Color.white;
            MusicOffLineObj.enabled = false;
            MusicOffLineObj1.enabled = false;

            PlayerPrefs.SetInt("SoundOff", 0);
        }
        else if (AudioListener.volume == 1)
        {
            AudioListener.volume = 0;
            SoundButton.sprite = SoundOff;
            SoundButton1.sprite = SoundOff;

            SoundButton.color = Color.grey;
            SoundButton1.color = Color.grey;
            MusicOffLineObj.enabled = true;
            MusicOffLineObj1.enabled = true;
            PlayerPrefs.SetInt("SoundOff", 1);
        }
    }
    public void TogglePauseAndPlay()
    {
        PlayThisAudio(ButtonClickSound, AudioEffectSource, 0.3f);
        // Pausing sets timeScale to 0, which also stops the aim-dot updates in SetPathInArrow.
        if (Time.timeScale == 1)
        {
            GamePlayScreen.SetActive(false);
            PauseScreen.SetActive(true);
            Time.timeScale = 0;

        }
        else if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            GamePlayScreen.SetActive(true);
            PauseScreen.SetActive(false);
        }
    }
    public void OpenMainMenu()
    {
        numberOfCoins = PlayerPrefs.GetInt("savedNumberOfCoins");
        MainMenuCoinsText.text = "" + numberOfCoins;
        
        BestScoreInMainMenu.text = "BEST SCORE " + PlayerPrefs.GetInt("savedHighScore");
        Time.timeScale = 1;
        GamePlayBG.SetActive(false);
        GamePlayEnvironment.SetActive(false);
        // Marking the state as dead keeps row spawning off and makes OnApplicationQuit clear the
        // resume flag while the menu is shown.
        isDead = true;
        MainMenu.SetActive(true);
    }
    public void ShareToFacebookForRevive()
    {
        Share();
    }
    public void OnShareLinkResult(IShareResult result)
    {
        // Only the first result matters. A result that has no error, is not cancelled and carries
        // no PostId records the share and schedules a revive after 1 s. Results with a PostId are
        // only logged.
        if (!alreadyCallbackCalled)
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("ShareLink Error: " + result.Error);
            }
            else if (!string.IsNullOrEmpty(result.PostId))
            {
                Debug.Log(result.PostId);
            }
            else
            {
                Debug.Log("ShareLink success!");
                PlayerPrefs.SetInt("shareToFacebookOnce", 1);
                Invoke("ContinueGamePlayAfterDeath", 1);
            }
        }
    }

    public void GeneralShareLink()
    {
        // Shares invite text only; the reloaded best score is not part of it.
        highScore = PlayerPrefs.GetInt("savedHighScore");
        string tempLink = "http://games.example/BallShooter";
        string toShareText = "Ball Shooter. Download it here. " + tempLink;
        UM_ShareUtility.ShareMedia(
            "Ball Shooter",
            toShareText
        );
    }
    public void GeneralShareScore()
    {
        // The shared text embeds the persisted best score, not the in-memory current score.
        highScore = PlayerPrefs.GetInt("savedHighScore");
        string tempLink = "http://games.example/BallShooter";
        string toShareText = "I scored " + highScore + " in Ball Shooter. Can You beat my high score? Download it here. " + tempLink;
        UM_ShareUtility.ShareMedia( 
        "Ball Shooter",
        toShareText
    );
    }
    public void shareByBrowser()
    {
        Invoke("ContinueGamePlayAfterDeath", 2f);
        PlayerPrefs.SetInt("shareToFacebookOnce", 1);
    }
    public void Share()
    {
        // Builds the same score text as GeneralShareScore for the Facebook share dialog.
        highScore = PlayerPrefs.GetInt("savedHighScore");
        string tempLink = "http://games.example/BallShooter";
        string toShareText = "I scored " + highScore + " in Ball Shooter. Can You beat my high score? Download it here. " + tempLink ;
        FB.ShareLink(
           new Uri("http://games.example/BallShooter"),
           "Ball Shooter",
           toShareText,
           new Uri("http://i.imgur.com/T3K0Nxn.png"),
           OnShareLinkResult
        );
        // The browser fallback revives after a further 2 s whether or not the share completed.
        // ContinueGamePlayAfterDeath runs once until the next GameOver, so the fallback and the
        // callback do not both revive.
        Invoke("shareByBrowser",1f);
    }
    public void Rate()
    {
            // Opens the app's store listing through a market URI.
            Application.OpenURL("market://details?id=com.example.BubbleShooter");
    }
    void OnEnable()
    {

        // numOfLoads is static, so the service connection and purchase setup run once per process
        // even though the scene reloads. The purchase handler is added on every enable, since
        // OnDisable removes it.
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
        if (numOfLoads < 1)
        {
            SA_Singleton<UM_GameServiceManager>.Instance.Connect();
            SA_Singleton<UM_InAppPurchaseManager>.instance.Init();
          
            numOfLoads++;
            print(numOfLoads);
        }
        // The RemoveAds button is disabled once the purchase flag reads 1.
        if (PlayerPrefs.GetInt(REMOVEADS) == 1)
        {
            RemoveAdsButton.interactable = false;
        }
        else
        {
            RemoveAdsButton.interactable = true;
        }
       

    }

    void OnDisable()
    {
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;
    }
    /// <summary>
    /// Only a successful RemoveAds purchase changes anything: the flag is stored and the banner is
    /// hidden. Failures and other products are ignored.
    /// </summary>
    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        if (result.isSuccess)
        {
            if (result.product.id.Equals(REMOVEADS))
            {
                PlayerPrefs.SetInt(REMOVEADS, 1);
                UM_AdManager.HideBanner(bannerId1);
            }
        }
    }

    public void NoAds()
    {

        // The result arrives later through OnPurchaseFlowFinishedAction.
        SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase(REMOVEADS);
    }
    public void LeaderBoard()
    {
        SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardsUI();

    }
    public void IncreaseCoins(int increaseBynumberOfCoins)
    {
        // Starts from the persisted count, not the field, and then updates all three coin labels.
        // A negative argument lowers the total, with no lower bound.
        numberOfCoins = PlayerPrefs.GetInt("savedNumberOfCoins");
        numberOfCoins += increaseBynumberOfCoins;
        PlayerPrefs.SetInt("savedNumberOfCoins", numberOfCoins);
        MainMenuCoinsText.text = "" + numberOfCoins;
        GamePlayCoinsText.text = "" + numberOfCoins;
        GameOverScreenCoinsText.text = "" + numberOfCoins;
    }
    public void Inapp200()
    {
    }
    public void Inapp500()
    {
    }
    public void Inapp900()
    {
    }
    public void GetCoinsByWatchingAVideo()
    {
    }
    /// <summary>
    /// Revive entry point. Until a share has been recorded, the button is swapped for the share
    /// button. After a share, a ready rewarded video is shown; if none is ready, the player is
    /// revived at once.
    /// </summary>
    public void OneMoreChanceRewardedVideo()
    {
        shareToFacebookOnce = PlayerPrefs.GetInt("shareToFacebookOnce");
        if (shareToFacebookOnce==1)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                numberOfTimeVideoAdShown = 1;
                rewardedVideoAdOnlyOnce = true;
                PlayerPrefs.SetInt("rewardedVideoAdOnlyOnce", 1);
                ContinueGamePlayAfterDeath();
            }
        }
        else
        {
            OneMoreChanceButton.SetActive(false);
            FacebookReviveButton.SetActive(true);
        } 
    }
    /// <summary>
    /// Finished and Failed both revive and mark the revive as used. Skipped only logs, so the
    /// game-over screen stays up.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                numberOfTimeVideoAdShown = 1;
                rewardedVideoAdOnlyOnce = true;
                PlayerPrefs.SetInt("rewardedVideoAdOnlyOnce", 1);
                ContinueGamePlayAfterDeath();

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                rewardedVideoAdOnlyOnce = true;
                PlayerPrefs.SetInt("rewardedVideoAdOnlyOnce", 1);
                numberOfTimeVideoAdShown = 1;
                ContinueGamePlayAfterDeath();
                break;
        }
    }
    /// <summary>
    /// Revives the player once per GameOver. It hides the game-over screen and deactivates the row
    /// recorded in DisableThisRowAfterRevive. It then destroys every volley ball and spawns a new
    /// first ball on the launch line, at the old first ball's x when one exists and at x = 0
    /// otherwise.
    /// </summary>
    public void ContinueGamePlayAfterDeath()
    {
        if (alreadyCallbackCalled)
        {
            return;
        }
        numberOfTimeVideoAdShown = 1;
        rewardedVideoAdOnlyOnce = true;
        PlayerPrefs.SetInt("rewardedVideoAdOnlyOnce", 1);
        alreadyCallbackCalled = true;
        GameOverScreen.SetActive(false);
        isDead = false;
        GameOverScreen.SetActive(false);
        isDead = false;
        var tempXPosition = Vector3.zero;
        // Unity objects test false once destroyed, so a missing first ball leaves the start at the
        // origin before y is set to -7.2.
        if (InstantiatedBallsInDragAndRelease[0])
        {
            tempXPosition = new Vector3(InstantiatedBallsInDragAndRelease[0].transform.position.x, -7.2f, InstantiatedBallsInDragAndRelease[0].transform.position.z);
        }
        canDragAndRelease = true;
        isrowMoving = false;
        if (InstantiatedRowPrefabs[DisableThisRowAfterRevive] != null)
        {
            InstantiatedRowPrefabs[DisableThisRowAfterRevive].SetActive(false);
        }
        for (int t = 0; t < InstantiatedBallsInDragAndRelease.Length; t++)
        {
            if (InstantiatedBallsInDragAndRelease[t] != null)
            {
                Destroy(InstantiatedBallsInDragAndRelease[t]);
            }
        }
        isDead = false;
        canDeletePowerUpsNow = false;
        // Destroy is deferred to the end of the frame, so slot 0 can be reassigned right after the
        // loop above.
        InstantiatedBallsInDragAndRelease[0] = Instantiate(BallPrefab, tempXPosition, Quaternion.identity);
        InstantiatedBallsInDragAndRelease[0].transform.parent = BallsParent.transform;
        FirstBall = InstantiatedBallsInDragAndRelease[0];
        FirstBall.GetComponent<Ball>().isFirstBall = true;
        InstantiatedBallsInDragAndRelease[0] = FirstBall;
        if (OnlyNumberOfTextUsed == null)
        {
            OnlyNumberOfTextUsed = Instantiate(NumberOfTextPrefab, Vector3.zero, Quaternion.identity);
        }
        OnlyNumberOfTextUsed.transform.parent = FirstBall.transform;
        OnlyNumberOfTextUsed.transform.localPosition = new Vector3(-0.3f, 0.9f, 0);
        PlayerPrefs.SetInt("rewardedVideoAdOnlyOnce", 1);
        rewardedVideoAdOnlyOnce = true;
        InstantiatedBallsInDragAndRelease[0].transform.position = new Vector3(InstantiatedBallsInDragAndRelease[0].transform.position.x, -7.2f, InstantiatedBallsInDragAndRelease[0].transform.position.z);
        // The counter shows the full ball count again, since the next volley starts from
        // numberOfBalls.
        tempNumberOfBalls = numberOfBalls;
        OnlyNumberOfTextUsed.GetComponent<TextMesh>().text = "x" + tempNumberOfBalls;
    }


    public void RestorePurchases()
    {

        SA_Singleton<UM_InAppPurchaseManager>.Instance.RestorePurchases();
     

    }
    public void PlayHandAnim()
    {
    }
    public void OnHideUnity()
    {
        Debug.Log("OnHideUnityCalled");

    }

    IEnumerator Takescreenshot()
    {
        // Waits until the frame has finished rendering, so ReadPixels copies a complete image.
        yield return new WaitForEndOfFrame();
        if (!isDead)
        {
            int width = Screen.width;
            int height = Screen.height;
            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            // Captures the whole screen into an RGB24 texture stored in tempTexture, but only
            // while the round is live.
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            tempTexture = tex;
          
        }
    }
    /// <summary>
    /// Loads counters and the resume flag. When resuming with fewer than 8 as the last row index,
    /// it fills RowData[0..SavedNumberOfRows] from keys of the form "RowData{i}{field}{a}", with 7
    /// obstacles per row. The bound is inclusive because the stored value is the last index: three
    /// saved rows give 2, loading i = 0, 1, 2.
    /// </summary>
    public void RetrieveStateOfGamePlay()
    {
        lineScore = PlayerPrefs.GetInt("savedLineScore");
        highScore = PlayerPrefs.GetInt("savedHighScore");
        currentScore = PlayerPrefs.GetInt("savedCurrentScore");
        numberOfCoins = PlayerPrefs.GetInt("savedNumberOfCoins");
        numberOfBalls = PlayerPrefs.GetInt("savedNumberOfBalls");
        ShouldGamePlayBeRestored = PlayerPrefs.GetInt("ShouldGamePlayBeRestored");
        SavedNumberOfRows = PlayerPrefs.GetInt("SavedNumberOfRows");
        print("SavedNumberOfRows" + SavedNumberOfRows);
        if (ShouldGamePlayBeRestored == 1 && SavedNumberOfRows<8)
        {
            
            for (int i = 0; i <= SavedNumberOfRows; i++)
            {
                // Only ring slots with no live row are filled from PlayerPrefs.
                if (InstantiatedRowPrefabs[i] == null)
                {
                    for (int a = 0; a < 7; a++)
                    {
                        RowData[i].ObstaclesObject[a] = PlayerPrefs.GetInt("RowData" + i + "ObstaclesObject" + a);
                        RowData[i].ObstaclesTypeOfObject[a] = PlayerPrefs.GetInt("RowData" + i + "ObstaclesTypeOfObject" + a);

                        RowData[i].IsObstacleActive[a] = PlayerPrefs.GetInt("RowData" + i + "IsObstacleActive" + a);
                        RowData[i].ValueOfObstacle[a] = PlayerPrefs.GetInt("RowData" + i + "ValueOfObstacle" + a);
                    }
                    RowData[i].currentYPositionNumber = PlayerPrefs.GetInt("RowData" + i + "currentYPositionNumber");
                    
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the saved rows in ring order from RowData. Each row is spawned at InitialPosition
    /// and given its 7 obstacle entries. Its slot index is set one below the saved value, because
    /// the LowerAllRowPrefabs call below moves every row down one slot: a saved index of 4 becomes
    /// 3, and the row then snaps to yPositions[4] at restore speed.
    /// </summary>
    public void InstantiateAccordingly()
    {
        for (int i = 0; i <=SavedNumberOfRows ; i++)
        {
            if(!isDead)
            {
                InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs] = Instantiate(RowPrefab, InitialPosition, Quaternion.identity);
                InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].name = "" + InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].name + " : " + numberOfInstantiatedRowPrefabs;

                for (int w = 0; w < 7; w++)
                {

                    // RowData is indexed by the ring slot. StartGamePlay resets the ring index to
                    // 0 before this runs, so the slot matches i unless the ring wraps.
                    InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].GetComponent<Row>().TypeOfObjectInRow[w].Object = RowData[numberOfInstantiatedRowPrefabs].ObstaclesObject[w];
                    InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].GetComponent<Row>().TypeOfObjectInRow[w].TypeOfObject = RowData[numberOfInstantiatedRowPrefabs].ObstaclesTypeOfObject[w];
                    InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].GetComponent<Row>().IsObstacleActive[w] = RowData[numberOfInstantiatedRowPrefabs].IsObstacleActive[w];
                    InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].GetComponent<Row>().ValueOfObstacle[w] = RowData[numberOfInstantiatedRowPrefabs].ValueOfObstacle[w];
                }

                InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].GetComponent<Row>().currentYPositionNumber = RowData[numberOfInstantiatedRowPrefabs].currentYPositionNumber - 1;
                InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].GetComponent<Row>().shouldRestoreData = true;
               
                InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].SetActive(true);
                numberOfInstantiatedRowPrefabs++;
                if (numberOfInstantiatedRowPrefabs == InstantiatedRowPrefabs.Length)
                {
                    numberOfInstantiatedRowPrefabs = 0;
                }

               

            }
        }
        // Marks this lowering pass as a rebuild, so LowerAllRowPrefabs skips the delayed extra
        // move. Speed returns to normal 1 s later.
        ReloadingSavedRows = true;
        LowerAllRowPrefabs();
        Invoke("ResetTargetSpeed",1f);
    }
    public void ResetTargetSpeed()
    {
        ShouldGamePlayBeRestored = 0;
        targetSpeed = 6f;
    }
    /// <summary>
    /// Always stores the counters. The board is stored only when the round is live, dragging is
    /// allowed, no restore is in progress and no row is moving, so every saved row sits on a
    /// settled slot.
    /// </summary>
    public void SaveStateOfGamePlay()
    {
        PlayerPrefs.SetInt("savedLineScore", lineScore);
        PlayerPrefs.SetInt("savedCurrentScore", currentScore);
        PlayerPrefs.SetInt("savedHighScore", highScore);
        PlayerPrefs.SetInt("savedNumberOfCoins", numberOfCoins);
        PlayerPrefs.SetInt("savedNumberOfBalls", numberOfBalls);
        
        if (!isDead && canDragAndRelease && ShouldGamePlayBeRestored == 0 && !isrowMoving)
        {
            PlayerPrefs.SetInt("ShouldGamePlayBeRestored", 1);
            if (InstantiatedBallsInDragAndRelease[0] != null)
            {
                PlayerPrefs.SetFloat("BallPosX",InstantiatedBallsInDragAndRelease[0].transform.position.x);
                PlayerPrefs.SetFloat("BallPosY", InstantiatedBallsInDragAndRelease[0].transform.position.y);
                PlayerPrefs.SetFloat("BallPosZ", InstantiatedBallsInDragAndRelease[0].transform.position.z);
            }
            int tempLocalInstantiated = 0;
            // Active rows are packed into indices 0..n-1 whatever ring slot they occupy. Rows in
            // ring slots 2, 5 and 6 are saved as RowData 0, 1 and 2, with SavedNumberOfRows = 2.
            // RowData in memory is updated alongside PlayerPrefs.
            for (int i = 0; i < InstantiatedRowPrefabs.Length; i++)
            {
                if (InstantiatedRowPrefabs[i] != null)
                {
                    if (InstantiatedRowPrefabs[i].activeInHierarchy)
                    {
                        for (int w = 0; w < 7; w++)
                        {
                            PlayerPrefs.SetInt("RowData" + tempLocalInstantiated + "ObstaclesObject" + w, InstantiatedRowPrefabs[i].GetComponent<Row>().TypeOfObjectInRow[w].Object);
                            PlayerPrefs.SetInt("RowData" + tempLocalInstantiated + "ObstaclesTypeOfObject" + w, InstantiatedRowPrefabs[i].GetComponent<Row>().TypeOfObjectInRow[w].TypeOfObject);

                            RowData[tempLocalInstantiated].ObstaclesObject[w] = InstantiatedRowPrefabs[i].GetComponent<Row>().TypeOfObjectInRow[w].Object;
                            RowData[tempLocalInstantiated].ObstaclesTypeOfObject[w] = InstantiatedRowPrefabs[i].GetComponent<Row>().TypeOfObjectInRow[w].TypeOfObject;

                            PlayerPrefs.SetInt("RowData" + tempLocalInstantiated + "IsObstacleActive" + w, InstantiatedRowPrefabs[i].GetComponent<Row>().IsObstacleActive[w]);
                            PlayerPrefs.SetInt("RowData" + tempLocalInstantiated + "ValueOfObstacle" + w, InstantiatedRowPrefabs[i].GetComponent<Row>().ValueOfObstacle[w]);

                            RowData[tempLocalInstantiated].IsObstacleActive[w] = InstantiatedRowPrefabs[i].GetComponent<Row>().IsObstacleActive[w];
                            RowData[tempLocalInstantiated].ValueOfObstacle[w] = InstantiatedRowPrefabs[i].GetComponent<Row>().ValueOfObstacle[w];
                        }
                        PlayerPrefs.SetInt("RowData" + tempLocalInstantiated + "currentYPositionNumber", InstantiatedRowPrefabs[i].GetComponent<Row>().currentYPositionNumber);
                        RowData[tempLocalInstantiated].currentYPositionNumber = InstantiatedRowPrefabs[i].GetComponent<Row>().currentYPositionNumber;
                        PlayerPrefs.SetInt("SavedNumberOfRows", tempLocalInstantiated);
                        tempLocalInstantiated++;
                    }
                }


            }
            Debug.LogError("Save ho gaya ");
        }
    }
    /// <summary>
    /// Only the resume flag is cleared. Row keys stay in PlayerPrefs but are not read while the
    /// flag is 0.
    /// </summary>
    public void ClearSavedGameState()
    {
     PlayerPrefs.SetInt("ShouldGamePlayBeRestored", 0);
    }
    /// <summary>
    /// 1 while a saved board is being resumed. It is loaded in RetrieveStateOfGamePlay and cleared
    /// when a row finishes its first step or by ResetTargetSpeed.
    /// </summary>
    public int ShouldGamePlayBeRestored = 0;
    /// <summary>
    /// Index of the last saved row, one less than the saved row count.
    /// </summary>
    public int SavedNumberOfRows;
    public bool ReloadingSavedRows;
    public GameObject[] InstantiateSavedRows;
    /// <summary>
    /// In-memory copy of each saved row's 7 obstacle entries and slot index, indexed
    /// 0..SavedNumberOfRows.
    /// </summary>
    public Game.Test[] RowData;
    /// <summary>
    /// Last full-screen capture taken by Takescreenshot.
    /// </summary>
    public Texture2D tempTexture;
    private byte[] screenshot;

}
