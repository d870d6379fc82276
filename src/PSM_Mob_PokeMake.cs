/*
 * Turns taps on the collider named Pooking into poke toppings. Each one is spawned at the tap
 * point, placed under ToppingParent and grown from zero scale with a random relaxing sound. After
 * the fifth poke, PSM_Mob_PokingManager is told that poking is done.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Timers;

public class PSM_Mob_PokeMake : MonoBehaviour {
    public GameObject poke;
    /// <summary>
    /// Counts pokes, starting from its Inspector value; PookingCompleted is called only when the
    /// count lands exactly on 5.
    /// </summary>
    public int pokeLimit;

    /// <summary>
    /// Cleared on each accepted tap and set again by a 0.25 s timer, so at most one poke is placed
    /// per quarter second.
    /// </summary>
    bool isClickEnable = true;
    void Update ()
    {        
        if (Input.GetMouseButtonUp(0) && isClickEnable)
        {
            RaycastHit2D hitData = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward, 1000f);
            if (hitData.collider && hitData.collider.name == "Pooking")
            {
                isClickEnable = false;
                GameObject topping = Instantiate(poke, hitData.point, Quaternion.identity);
                GameObject.Find("PoopActivityParent").transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.25f, 1, 1);
                TimersManager.SetTimer(this, 0.25f, delegate
                {
                    isClickEnable = true;
                });                
                topping.transform.localScale = new Vector3(0, 0, 0);
                topping.transform.SetParent(GameObject.Find("ToppingParent").transform);
                SoundManager.instance.PlayIndependentSound(SoundManager.instance.relaxing[Random.Range(0, SoundManager.instance.relaxing.Length)]);
                topping.transform.DOScale(new Vector3(1, 1, 1), 0.5f).OnComplete(delegate
                {

                });
                pokeLimit += 1;
                if(pokeLimit == 5)
                {
                    GameObject.Find("PSM_Mob_PokingManager").GetComponent<PSM_Mob_PokingManager>().PookingCompleted();
                }
            }
        }
    }
    public void OnClickLoadScene(GameObject obj)
    {
        obj.GetComponent<BtnInOutManager>().BtnOut();
        SceneManager.LoadScene("PSM_Mob_PoopLayers4");
    }
}
