using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of 7 slots of bricks and pickups, made from the Objects prefab list. The same class sits
/// on each brick (an "Untagged" item), where a hit lowers the brick's value in its row.
/// </summary>
public class Row : MonoBehaviour
{
    [System.Serializable]
    public struct ObjectInRow
    {
        // 1 when the slot holds an item, 0 when it is empty.
        public int Object;
        // The item's index in Objects.
        public int TypeOfObject;
    }
    public ObjectInRow[] TypeOfObjectInRow = new ObjectInRow[7];
    // 1 for a live item, -1 once it is gone.
    public int[] IsObstacleActive = new int[7];
    public int[] ValueOfObstacle = new int[7];
    public GameObject[] InstantiatedObjectsInRow = new GameObject[7];
    // Item prefabs: 0 brick, then BallPlus, Coin, HorizontalBreak, VerticalBreak, SpreadBall.
    public GameObject[] Objects;
    public SpriteRenderer SpriteColor;
    public int currentYPositionNumber;
    public bool shouldRestoreData;
    public bool isMovingDownNow;

    // Use this for initialization
    void Start()
    {
        if (Objects == null || Objects.Length == 0)
        {
            return;
        }
        // A new row holds one BallPlus, a brick worth lineScore in each other slot with even odds
        // (at least one brick), and at most one more item in a free slot.
        if (!shouldRestoreData)
        {
            int ballPlus = UnityEngine.Random.Range(0, 7);
            PutInSlot(ballPlus, 1);
            int bricks = 0;
            for (int w = 0; w < 7; w++)
            {
                if (w != ballPlus && UnityEngine.Random.Range(0, 2) == 0)
                {
                    PutInSlot(w, 0);
                    bricks++;
                }
            }
            if (bricks == 0)
            {
                PutInSlot((ballPlus + UnityEngine.Random.Range(1, 7)) % 7, 0);
            }
            int extra = UnityEngine.Random.Range(2, Objects.Length + 1);
            int slot = UnityEngine.Random.Range(0, 7);
            if (extra < Objects.Length && TypeOfObjectInRow[slot].Object == 0)
            {
                PutInSlot(slot, extra);
            }
        }
        for (int w = 0; w < 7; w++)
        {
            if (TypeOfObjectInRow[w].Object == 1 && IsObstacleActive[w] != -1)
            {
                CreateItem(w);
            }
        }
    }

    void PutInSlot(int w, int type)
    {
        TypeOfObjectInRow[w].Object = 1;
        TypeOfObjectInRow[w].TypeOfObject = type;
        ValueOfObstacle[w] = GameManager.instance.lineScore;
    }

    void CreateItem(int w)
    {
        var item = Instantiate(Objects[TypeOfObjectInRow[w].TypeOfObject], transform.position + new Vector3(w - 3, 0, 0), Quaternion.identity);
        item.transform.parent = transform;
        InstantiatedObjectsInRow[w] = item;
        IsObstacleActive[w] = 1;
        if (item.GetComponent<Break>() != null)
        {
            item.GetComponent<Break>().Parent = gameObject;
            item.GetComponent<Break>().myIndexInParent = w;
        }
        else
        {
            item.GetComponent<TextMesh>().text = "" + ValueOfObstacle[w];
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        Hit();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        Hit();
    }

    /// <summary>
    /// On a brick: takes one from its value in the row; at 0 the brick breaks and scores.
    /// </summary>
    void Hit()
    {
        Row row = transform.parent.GetComponent<Row>();
        int w = System.Array.IndexOf(row.InstantiatedObjectsInRow, gameObject);
        row.ValueOfObstacle[w]--;
        GetComponent<TextMesh>().text = "" + row.ValueOfObstacle[w];
        if (row.ValueOfObstacle[w] <= 0)
        {
            gameObject.SetActive(false);
            row.IsObstacleActive[w] = -1;
            GameManager.instance.IncreaseCurrentScore();
            GameManager.instance.PlayThisAudio(GameManager.instance.ExplodeSound, GameManager.instance.BallHitAudioEffectSource, 0.3f);
            row.CheckAndDestroy();
        }
    }

    /// <summary>
    /// Destroys the row once none of its slots holds a live item.
    /// </summary>
    public void CheckAndDestroy()
    {
        for (int w = 0; w < 7; w++)
        {
            if (IsObstacleActive[w] == 1)
            {
                return;
            }
        }
        Destroy(gameObject);
    }
}
