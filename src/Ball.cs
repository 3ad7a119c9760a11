/*
 * Drives one ball of a drag-and-shoot volley. The ball marked first reads a downward mouse drag
 * and aims an arrow. On release it destroys leftover balls, pushes itself opposite the drag and
 * starts GameManager's spawner coroutine for the rest. Every ball calls Break on pickups and
 * lasers it touches, and on hitting the Down floor runs MoveTowardsNewXPostion, which gathers the
 * balls at one x and promotes one of them to the next first ball. The counters, flags and the
 * InstantiatedBallsInDragAndRelease array live on GameManager.instance, so the order in which
 * landing coroutines read them decides which ball leads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Ball : MonoBehaviour
{
    public Rigidbody2D rigid;
    /// <summary>
    /// Only a ball with this set reads input in Update and may start the spawner; the landing
    /// coroutine sets it on the promoted ball.
    /// </summary>
    public bool isFirstBall;
    int numberOfBalls;
    int collectedNumberOfPickUpBalls;
    public GameObject NumberOfNewBallsText;
    /// <summary>
    /// Mouse positions are in screen pixels and diff is the drag vector, which
    /// RandomizeDirectionSpeed also overwrites; rotation only ever has its z set, for the arrow.
    /// </summary>
    Vector3 beginPos, currentPos , diff ,rotation;
    private int tempCount;
    /// <summary>
    /// Ball total captured at release; this is a separate field from GameManager.tempNumberOfBalls,
    /// which the landing code reads.
    /// </summary>
    private int tempNumberOfBalls;
    private Vector3 startPositionForBallPrefab;
    public float waitTime;
    private int lastCountOfnumberOfBalls;
    private float maxValue=-2;
    /// <summary>
    /// Size of the force given at launch and on a spread hit; the direction is normalized first, so
    /// each push has the same strength.
    /// </summary>
    public float maxSpeed = 0.09f;
    public int PositionInArray;

    // Use this for initialization
    void Start()
    {
        // The color comes from the palette index selected in GameManager, so every spawned ball
        // takes the current choice.
        gameObject.GetComponent<SpriteRenderer>().color = GameManager.instance.BallColors[GameManager.instance.selectedColor];
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        // Only the ball registered as FirstBall turns input back on and shows the shared count
        // text.
        if (GameManager.instance.FirstBall == gameObject)
        {
            GameManager.instance.canDragAndRelease = true;
            GameManager.instance.OnlyNumberOfTextUsed.SetActive(true);
        }
    }


    public void SetTextAsCollectedPickUpBalls()
    {
    }

    /// <summary>
    /// Reads the total from GameManager and writes it, for example "x12", into the shared TextMesh;
    /// nothing is written if that text object is null.
    /// </summary>
    public void SetText()
    {
        numberOfBalls = GameManager.instance.numberOfBalls;
        if (GameManager.instance.OnlyNumberOfTextUsed != null)
        {
            GameManager.instance.OnlyNumberOfTextUsed.GetComponent<TextMesh>().color=Color.white;
            GameManager.instance.OnlyNumberOfTextUsed.GetComponent<TextMesh>().text = "x" + numberOfBalls;
            SetTextAsCollectedPickUpBalls();
        }
    }
    // Update is called once per frame
    void Update()
    {
        // When the game is lost every ball deactivates itself, which also stops its coroutines.
        if(GameManager.instance.isDead)
        {
            gameObject.SetActive(false);
        }
        // Input is handled only by the first ball, and only while time runs at normal speed and
        // the game over screen is hidden.
        if (isFirstBall && Time.timeScale == 1 && GameManager.instance.GameOverScreen.activeInHierarchy == false)
        {
            if (Input.GetMouseButtonDown(0) && GameManager.instance.canDragAndRelease)
            {
                beginPos = Input.mousePosition;
                // Hit power-ups must not be removed while aiming; Ball sets this back to true once
                // a volley has fully landed.
                GameManager.instance.canDeletePowerUpsNow = false;
                GameManager.instance.Arrow.transform.position = GameManager.instance.FirstBall.transform.position;
            }
            if(Input.GetMouseButton(0))
            {
                // If slot 1 holds the same object as slot 0 it is emptied, because the release
                // check below needs slot 1 to be null.
                if(GameManager.instance.InstantiatedBallsInDragAndRelease[1]==GameManager.instance.InstantiatedBallsInDragAndRelease[0])
                {
                    GameManager.instance.InstantiatedBallsInDragAndRelease[1] = null;
                }
            }
            if (Input.GetMouseButton(0) && GameManager.instance.canDragAndRelease)
            {
                currentPos = Input.mousePosition;
                diff = currentPos - beginPos;
                GameManager.instance.Arrow.transform.position = GameManager.instance.FirstBall.transform.position;
                GameManager.instance.SetPathInArrow(diff.magnitude);
                // Only a drag of more than 20 pixels downward counts as aiming; shorter or upward
                // drags hide the arrow and are ignored on release. The arrow's z angle is the drag
                // direction from atan2 in degrees, so a straight-down drag gives -90.
                if (diff.y < -20)
                {
                    GameManager.instance.Arrow.SetActive(true);
                    var angle = Mathf.Atan2(currentPos.y - beginPos.y, currentPos.x - beginPos.x) * Mathf.Rad2Deg;
                    rotation.z = angle;
                    GameManager.instance.Arrow.transform.eulerAngles = rotation;
                }
                else
                {
                    GameManager.instance.Arrow.SetActive(false);
                }
            }
            if(Input.GetMouseButtonUp(0))
            {
                GameManager.instance.Arrow.SetActive(false);
            }
            // A shot needs input enabled, slot 1 empty, rows not moving and the player alive; diff
            // is the last value computed while the button was held.
            if (Input.GetMouseButtonUp(0) && GameManager.instance.canDragAndRelease && GameManager.instance.InstantiatedBallsInDragAndRelease[1] == null && GameManager.instance.isrowMoving==false && GameManager.instance.isDead==false)
            {
                if (diff.y < -20)
                {
                    // Balls left in slots 1 and up are destroyed, except the current first ball;
                    // if one of them carries the count text, the text is unparented first so it is
                    // not destroyed with it.
                    for (int count = 1; count < GameManager.instance.InstantiatedBallsInDragAndRelease.Length; count++)
                    {
                        if (GameManager.instance.InstantiatedBallsInDragAndRelease[count] != null)
                        {
                            if (GameManager.instance.InstantiatedBallsInDragAndRelease[count] != GameManager.instance.FirstBall)
                            {
                                if (GameManager.instance.OnlyNumberOfTextUsed.transform.parent != GameManager.instance.InstantiatedBallsInDragAndRelease[count].transform)
                                {
                                    Destroy(GameManager.instance.InstantiatedBallsInDragAndRelease[count]);
                                }
                                else
                                {
                                    GameManager.instance.OnlyNumberOfTextUsed.transform.parent = null;
                                    Destroy(GameManager.instance.InstantiatedBallsInDragAndRelease[count]);
                                }
                            }
                        }
                    }
                    tempNumberOfBalls = GameManager.instance.numberOfBalls;
                    GameManager.instance.canDragAndRelease = false;
                    GameManager.instance.canDeletePowerUpsNow = false;
                    // Landing coroutines compare their landed count with this value to know when
                    // the whole volley is down.
                    GameManager.instance.tempLastReleasedNumberOfBalls = tempNumberOfBalls;
                    GameManager.instance.collectedNumberOfPickUpBalls = collectedNumberOfPickUpBalls = 0;
                    // The shot goes opposite the drag: a drag of (0, -100) pixels normalizes to
                    // (0, -1) and gives a force of (0, 0.09), straight up.
                    Vector2 dir = -diff.normalized * maxSpeed;
                    ApplyForce(dir);
                    // With the landed counter back at 0, the first ball to land claims the next
                    // launch position.
                    GameManager.instance.ReachedBackToDownAfterRelease = 0;
                    if (isFirstBall)
                        DetachNumberText();
                    // Spawned balls start where this ball was at the moment of release.
                    startPositionForBallPrefab = transform.position;
                    StartInstantiating(dir);
                }
            }
        }
    }

    #region Tap and shoot balls
    /// <summary>
    /// The spawner runs as a coroutine on this ball, so it only keeps running while this ball stays
    /// active; only the first ball, with slot 1 empty, starts it.
    /// </summary>
    public void StartInstantiating(Vector2 dir)
    {
        if (isFirstBall && GameManager.instance.InstantiatedBallsInDragAndRelease[1] == null)
        {
            GameManager.instance.nowPickUpBallMovesToMainBall = false;
            System.GC.Collect();
            GameManager.instance.canDragAndRelease = false;
            StopCoroutine(GameManager.instance.InstantiateAndGiveforceInDirection(dir, waitTime, startPositionForBallPrefab));
            StartCoroutine(GameManager.instance.InstantiateAndGiveforceInDirection(dir, waitTime, startPositionForBallPrefab));
        }
    }

    public void DetachNumberText()
    {

        GameManager.instance.OnlyNumberOfTextUsed.transform.parent = null;
    }
    /// <summary>
    /// Landing switches the collider off, so it is turned back on before the push.
    /// </summary>
    public void ApplyForce(Vector2 dir)
    {
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
        rigid.AddForce(dir);
    }
    /// <summary>
    /// Slides a landed ball to the shared launch x on the floor at y -7.2 and waits for the whole
    /// volley. The first ball to land, when the counter is 0, sets that x and becomes
    /// NextFirstBall; once every ball has launched, the count text moves to it.
    /// </summary>
    IEnumerator MoveTowardsNewXPostion(GameObject obj)
    {
        // The collider goes off and velocity is zeroed so physics neither bounces the ball again
        // nor fights the scripted slide.
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        rigid.velocity = Vector2.zero;
        if (GameManager.instance.ReachedBackToDownAfterRelease == 0)
        {
            GameManager.instance.NextFirstBall = obj;
            GameManager.instance.CurrentXPositionForMonster = obj.transform.position.x;
            // The count text is attached to the leading ball here only when
            // GameManager.tempNumberOfBalls is 0, since the counter is 0 inside this branch.
            if(GameManager.instance.tempNumberOfBalls==GameManager.instance.ReachedBackToDownAfterRelease)
            {
                GameManager.instance.OnlyNumberOfTextUsed.transform.parent = GameManager.instance.NextFirstBall.transform;
                GameManager.instance.OnlyNumberOfTextUsed.transform.localPosition= new Vector3(-0.3f, 0.9f, 0); 
            }
        }
        // Vector3.MoveTowards stops exactly on its target, so the exact float tests end the loop;
        // the step is 25 units per second.
        while (obj.transform.position.x != GameManager.instance.CurrentXPositionForMonster || obj.transform.position.y != -7.2f)
        {
            obj.transform.position = Vector3.MoveTowards(obj.transform.position, new Vector3(GameManager.instance.CurrentXPositionForMonster, -7.2f, obj.transform.position.z), 5 * 5 * Time.deltaTime);
            yield return null;
        }
        // Landed balls are recounted from BallsParent's children instead of incremented, so the
        // count always matches how many are down; -7.198 leaves a little slack above the floor
        // height of -7.2.
        if (GameManager.instance.tempLastReleasedNumberOfBalls != GameManager.instance.ReachedBackToDownAfterRelease)
        {
            int landedBalls=0;
            for(int count=0;count< GameManager.instance.BallsParent.transform.childCount;count++)
            {
                if(GameManager.instance.BallsParent.transform.GetChild(count).transform.position.y<-7.198f)
                {
                    landedBalls++;
                }

            }
            GameManager.instance.ReachedBackToDownAfterRelease = landedBalls;
        }
        // Only the leading ball stays visible; the others are hidden until they are destroyed
        // below.
        if (GameManager.instance.NextFirstBall != obj)
        {
            obj.GetComponent<SpriteRenderer>().enabled = false;
        }
        // Waits until every launched ball has landed, or until another coroutine has already
        // turned input back on.
        while (GameManager.instance.ReachedBackToDownAfterRelease != GameManager.instance.tempLastReleasedNumberOfBalls && GameManager.instance.canDragAndRelease==false)
        {
            yield return null;
        }
        yield return null;
        // Only the coroutine that sees the full count promotes NextFirstBall to slot 0 and
        // re-enables input. The extra frame above lets the other landing coroutines reach this
        // point too. A ball that ends its slide after input is back on counts again, but does not
        // promote a second time.
        if (GameManager.instance.tempLastReleasedNumberOfBalls == GameManager.instance.ReachedBackToDownAfterRelease && GameManager.instance.canDragAndRelease == false)
        {
            GameManager.instance.FirstBall = GameManager.instance.NextFirstBall;
            GameManager.instance.FirstBall.GetComponent<Ball>().PositionInArray = 0;
            GameManager.instance.InstantiatedBallsInDragAndRelease[0] = GameManager.instance.FirstBall;
            GameManager.instance.FirstBall.GetComponent<Ball>().isFirstBall = true;
            GameManager.instance.canDeletePowerUpsNow = true;
            GameManager.instance.ReachedBackToDownAfterRelease = 0;
            GameManager.instance.IncreaseScore();
            GameManager.instance.OnlyNumberOfTextUsed.SetActive(true);
            GameManager.instance.canShowPickUpBallTextValue = true;
            GameManager.instance.nowPickUpBallMovesToMainBall = true;
            GameManager.instance.canDragAndRelease = true;
        }
        // Every coroutine refreshes the count text through the current first ball, whichever ball
        // that now is.
        GameManager.instance.FirstBall.GetComponent<Ball>().SetText();
        // Each ball that is not the leader is destroyed; the shared count text is unparented first
        // if it sits on that ball.
        if (obj != GameManager.instance.NextFirstBall)
        {
            if (GameManager.instance.OnlyNumberOfTextUsed.transform.parent != obj.transform)
            {
                Destroy(obj);
            }
            else
            {
                GameManager.instance.OnlyNumberOfTextUsed.transform.parent = null;
                Destroy(obj);
            }
        }

        // Any other ball still in slots 1 and up is destroyed; Unity's overloaded equality then
        // reads those slots as null, which the release check in Update needs for slot 1.
        for (int count = 1; count < GameManager.instance.InstantiatedBallsInDragAndRelease.Length; count++)
        {
            if (GameManager.instance.InstantiatedBallsInDragAndRelease[count] != null)
            {
                if (GameManager.instance.InstantiatedBallsInDragAndRelease[count] != GameManager.instance.InstantiatedBallsInDragAndRelease[0])
                {
                    Destroy(GameManager.instance.InstantiatedBallsInDragAndRelease[count]);
                }
            }
        }
    }
    #endregion
    private void OnTriggerEnter2D(Collider2D col)
    {
        // The tag decides the effect: BallPlus adds a ball, the break tags fire a laser through
        // Break, Coin adds a coin, and SpreadBall starts the item's delete cycle and sends this
        // ball off in a random upward direction.
        if (col.gameObject.tag == "BallPlus")
        {
            col.gameObject.GetComponent<Break>().DisableThisItem();
            GameManager.instance.IncreaseBallCount();
        }
        else if (col.gameObject.tag == "VerticalBreak")
        {
            col.gameObject.GetComponent<Break>().VerticalBreak();
        }
        else if (col.gameObject.tag == "HorizontalBreak")
        {
            col.gameObject.GetComponent<Break>().HorizontalBreak();
        }
        else if (col.gameObject.tag == "Coin")
        {
            col.gameObject.GetComponent<Break>().DisableThisItem();
            GameManager.instance.IncreaseNumberOfCoins();
        }
        else if (col.gameObject.tag == "SpreadBall")
        {
            col.gameObject.GetComponent<Break>().CheckForDeleting();
            RandomizeDirectionSpeed();
            GameManager.instance.PlayThisAudio(GameManager.instance.SpreadBallHitSound, GameManager.instance.SpreadBallAudioEffectSource, 0.285f);
        }
    }

    public void RandomizeDirectionSpeed()
    {
        // Velocity is cleared so the new push alone sets the direction.
        rigid.velocity = Vector2.zero;
        // x is random in -2.5 to 2.5 and y is fixed at 1, so the ball always heads upward; x = 2.5
        // normalizes to about (0.93, 0.37) before scaling by maxSpeed, and x = 0 goes straight up.
        diff = new Vector3(UnityEngine.Random.Range(-2.5f,2.5f), 1, 0);
        Vector2 dir = diff.normalized * maxSpeed;
        rigid.AddForce(dir);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // Touching the floor starts this ball's landing coroutine; Boundary hits are silent and
        // any other collision plays the hit sound.
        if (col.gameObject.tag == "Down")
        {

            // When GameManager.tempNumberOfBalls is 0, the count text's offset is reset to the
            // same spot above the ball used during landing.
            if (GameManager.instance.tempNumberOfBalls == 0)
            {
                GameManager.instance.OnlyNumberOfTextUsed.transform.localPosition = new Vector3(-0.3f, 0.9f, 0);
            }    
            StartCoroutine(MoveTowardsNewXPostion(gameObject));
        }
        else if(col.gameObject.tag!="Boundary")
        {
            GameManager.instance.PlayThisAudio(GameManager.instance.BallObjectHitSound, GameManager.instance.AudioEffectSource, 0.45f);

        }
    }


}
