/*
 * Controls one item in a row, a BallPlus, Coin or laser power-up told apart by its tag, whose
 * methods balls call on contact. Lasers flash an ObjectBreak beam across the item's row or column
 * for 0.05 s. A hit power-up pulses in size, then shrinks to 0 once GameManager allows deletion,
 * which clears its slot in the parent Row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Break : MonoBehaviour
{
    public BreakType breaktype;
    float disableTime;
    public GameObject Parent;
    public int disableCount;
    public int targetDisableCount;
    Vector3 startScale;
    public int myIndexInParent;
    public GameObject ObjectBreak;
    float targetScaleValue;
    public enum BreakType
    {
        None,
        Horizontal,
        Vertical
    }
    // Use this for initialization
    void Start()
    {
        disableTime = .05f;
        disableCount = 0;
        if (gameObject.tag == "Coin")
        {
            gameObject.SetActive(false);
        }
        if (gameObject.tag != "BallPlus" && gameObject.tag != "Coin")

            if (UnityEngine.Random.Range(0, 10) >= 6)
            {
                this.gameObject.SetActive(false);
            }
        if (ObjectBreak != null)
        {
            startScale = ObjectBreak.transform.localScale;
        }

        DisableObjectBreak();
        targetDisableCount = GameManager.instance.lineScore;
    }
    public void HorizontalBreak()
    {
        // The beam is placed at x 0 on the item's row and left unparented while shown;
        // DisableObjectBreak parents it back and restores its scale.
        ObjectBreak.transform.parent = null;
        ObjectBreak.transform.position = new Vector3(0, this.gameObject.transform.position.y, 0);
        ObjectBreak.transform.parent = this.gameObject.transform;
        GameManager.instance.PlayThisAudio(GameManager.instance.Laser, GameManager.instance.LaserAudioEffectSource, 0.125f);
        disableCount++;
        ObjectBreak.transform.parent = null;
        CheckForDeleting();
        ObjectBreak.SetActive(true);
        Invoke("DisableObjectBreak", disableTime);
    }

    public void VerticalBreak()
    {
        ObjectBreak.transform.parent = null;
        // The beam sits on the item's column at y 0, then moves up one unit.
        ObjectBreak.transform.position = new Vector3( this.gameObject.transform.position.x,0, 0);
        ObjectBreak.transform.parent = this.gameObject.transform;
        ObjectBreak.transform.position += Vector3.up;
        GameManager.instance.PlayThisAudio(GameManager.instance.Laser, GameManager.instance.LaserAudioEffectSource, 0.125f);
        disableCount++;
        ObjectBreak.transform.parent = null;
        CheckForDeleting();
        ObjectBreak.SetActive(true);
        Invoke("DisableObjectBreak", disableTime);
    }
    public void Scale(float value)
    {
        targetScaleValue = value;
        // Only the newest scale target runs, since earlier scaling coroutines are stopped.
        StopAllCoroutines();
        StartCoroutine(ScaleObject());
    }

    IEnumerator ScaleObject()
    {
        while (transform.localScale.x != targetScaleValue)
        {
            transform.localScale= Vector3.MoveTowards(transform.localScale, Vector3.one *targetScaleValue, 8 * Time.deltaTime);
            yield return null;
        }
        yield return null;
        // Reaching 0 removes the item; any other target hands over to a scale back to 1, so 1.2
        // gives a short pulse of about 0.025 s each way at 8 units per second.
        if(transform.localScale.x ==0)
        {
            DisableThisItem();
        }
        else
        {
            Scale(1);
        }
    }

    public void DisableThisItem()
    {
        // The item's slot in the parent Row is set to -1 before the row runs CheckAndDestroy.
        Parent.GetComponent<Row>().IsObstacleActive[myIndexInParent] = -1;
        Parent.GetComponent<Row>().CheckAndDestroy();
        gameObject.SetActive(false);
    }

    public void CheckForDeleting()
    {
        Scale(1.2f);
        CancelInvoke("Disable");
        // Disable is retried every 0.2 s after a 1 s delay until canDeletePowerUpsNow is true,
        // such as once a volley has fully landed.
        InvokeRepeating("Disable", 1, 0.2f);
    }
    public void Disable()
    {
        if (GameManager.instance.canDeletePowerUpsNow)
        {
            Scale(0);
            CancelInvoke("Disable");
        }
    }

    public void DisableObjectBreak()
    {
        if (ObjectBreak != null)
        {
            ObjectBreak.transform.parent = this.gameObject.transform;
            ObjectBreak.transform.localScale = startScale;
            ObjectBreak.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


}
