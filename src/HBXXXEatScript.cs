/*
 * Handles taps on this collider: a tap inside the square of ±4 world units, when the gates allow
 * it, spawns a topping sprite chosen by GameManager.Instance.poopIndex under ToppingParent, tweens
 * the Hand object to it and starts its animation. The gates top1, toppingStart and isTapDownWork
 * stay closed after an accepted tap until StopAnim is called, and they reopen after its one-second
 * timer. After the fifth accepted tap, the poking manager is told the task is complete. Every tap
 * that passes isTapDownWork raises ActionDownEvent, even when it falls outside the square.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Timers;

[RequireComponent(typeof(BoxCollider))]
public class HBXXXEatScript : MonoBehaviour
{
    public event Action ActionDownEvent;
    public event Action ActionMoveEvent;
    public event Action ActionUpEvent;
    Vector3 screenPoint;
    Vector3 tapPoint;
    bool top1 = true;
    bool isTapDownWork = true;
    public Sprite[] sprite1;
    public GameObject topping1;
    public GameObject Hand;
    public GameObject[] topping2;
    bool toppingStart;
    int topint;
    int count;

    void Start()
    {
        toppingStart = true;
        count = 0;
        DOTween.Init();

    }

    public void ToppinSelect()
    {

    }

    void punchobj()
    {
    }
    void punchobjFinish()
    {
    }
    void completeToppping()
    {
        toppingStart = true;

    }
    private void OnMouseDown()
    {
        if (isTapDownWork)
        {
            Debug.Log("OnMouseDown");
            // screenPoint is never assigned and keeps its default, so the depth passed here is 0.
            tapPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
            screenPoint.z));
            if (tapPoint.x < 4 && tapPoint.x > -4 && tapPoint.y < 4 && tapPoint.y > -4)
            {
                Debug.Log("Started Eating");
                Debug.Log("top1" + top1 + "     toppingStart" + toppingStart);
                if (top1 && toppingStart)
                {
                    // Cleared only when a tap is taken; input stays blocked until StopAnim's timer sets
                    // it back.
                    isTapDownWork = false;
                    // The hand takes 0.8 s to reach the tap, which is also the delay before the
                    // topping scales in.
                    Hand.transform.DOMove(new Vector3(tapPoint.x, tapPoint.y, 0), 0.8f);
                    GameObject top = Instantiate(topping1, new Vector3(tapPoint.x, tapPoint.y, 0), Quaternion.identity);
                    top.GetComponent<SpriteRenderer>().sprite = sprite1[GameManager.Instance.poopIndex];
                    top.transform.parent = GameObject.Find("ToppingParent").transform;

                    Debug.Log("Started Toppings");
                    if (GameObject.Find("Click2"))
                    {
                        GameObject.Find("Click2").GetComponent<AudioSource>().Play();
                    }

                    top.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetDelay(0.8f);

                    Animator anim = GameObject.Find("Hand").GetComponent<Animator>();
                    anim.SetBool("HandAnim", true);
                    // The hand dips to local y 1.7 from 0.5 s to 1.5 s and then rises to 2.4 from
                    // 1.5 s to 2.5 s; only their delays put these two tweens in order.
                    GameObject.Find("Hand").transform.DOLocalMoveY(1.7f, 1f).SetDelay(0.5f).OnStart(punchobj);

                    GameObject.Find("Hand").transform.DOLocalMoveY(2.4f, 1f).SetDelay(1.5f).OnStart(punchobjFinish);

                    Destroy(top.transform.GetChild(0).gameObject, 3f);
                    top.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                    top1 = false;
                    count++;
                    // Because this tests for equality, the completion call fires once, on the
                    // fifth accepted tap; later taps push count past 5 and never call it again.
                    if (count == 5)
                    {

                        GameObject.Find("PSM_Mob_PokingManager").GetComponent<PSM_Mob_PokingManager>().PookingCompleted();

                    }
                    toppingStart = false;
                }
            }
            if (ActionDownEvent != null)
            {
                ActionDownEvent();
            }
        }
    }
    void Splat()
    {

    }
    void Next()
    {
    }
    public void StopAnim()
    {
        TimersManager.SetTimer(this, 1, delegate ()
        {

            top1 = true;
            completeToppping();
            Debug.Log("Set True");
            isTapDownWork = true;
            return;
        });

    }
}
