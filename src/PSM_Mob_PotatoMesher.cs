/*
 * Sets up and ends a smashing activity using the shape and face chosen earlier. Start reads
 * poopIndex and faceIndex from GameManager and applies them to the shape, its face and the five
 * hole sprites. It then enables input on the PotatoMesherManager and shows the hint.
 * MesherCompleted swaps in the table sprite, blocks further input, shows the ending panel and lets
 * the hole pieces drop under 2D physics.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PSM_Mob_PotatoMesher : MonoBehaviour
{
    public Sprite[] spritePoops;
    public Sprite[] spritePoopFace;
    public Sprite[] spriteRightSmash;
    public Sprite[] spriteStraithSmash;
    public Sprite[] spritesTable;
    public GameObject smasherActivityParent;
    public GameObject rays;

    /// <summary>
    /// A single poopIndex selects entries from spritePoops, spriteRightSmash, spriteStraithSmash
    /// and spritesTable, so those arrays must line up index by index.
    /// </summary>
    void Start()
    {
        SoundManager.instance.PlayBackgroundMusic(SoundManager.instance.scenePotatoMesher);
        GameManager.Instance.SetGameManager();
        Debug.Log(GameManager.Instance.faceIndex);
        smasherActivityParent.transform.Find("PoopParent").GetComponent<SpriteRenderer>().sprite = spritePoops[GameManager.Instance.poopIndex];
        smasherActivityParent.transform.Find("PoopParent/Face").GetComponent<SpriteRenderer>().sprite = spritePoopFace[GameManager.Instance.faceIndex];

        // Holes 1 to 4 share the spriteRightSmash entry, and hole 5 takes the spriteStraithSmash
        // entry.
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (1)").GetComponent<SpriteRenderer>().sprite = spriteRightSmash[GameManager.Instance.poopIndex];
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (2)").GetComponent<SpriteRenderer>().sprite = spriteRightSmash[GameManager.Instance.poopIndex];
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (3)").GetComponent<SpriteRenderer>().sprite = spriteRightSmash[GameManager.Instance.poopIndex];
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (4)").GetComponent<SpriteRenderer>().sprite = spriteRightSmash[GameManager.Instance.poopIndex];
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (5)").GetComponent<SpriteRenderer>().sprite = spriteStraithSmash[GameManager.Instance.poopIndex];

        // The animator starts at Idle, and setting isBeginProcess lets PotatoMesherManager's
        // Update react to presses.
        smasherActivityParent.GetComponent<Animator>().Play("Idle");
        smasherActivityParent.GetComponent<PotatoMesherManager>().isBeginProcess = true;
        GameObject.Find("HintSmasher").GetComponent<HandHint>().ShowClickHint();
        

    }
    /// <summary>
    /// Stops the sound and plays the cheering and effects. The shape is replaced by its table
    /// sprite, dropped to local y -1.76 and shown without its face.
    /// </summary>
    public void MesherCompleted()
    {
        SoundManager.instance.StopPlaySingle();
        SoundManager.instance.PlayCheeringSound();
        rays.SetActive(true);
        GameObject.Find("ParStar (1)").GetComponent<ParticleSystem>().Play();
        smasherActivityParent.transform.Find("PoopParent").GetComponent<SpriteRenderer>().sprite = spritesTable[GameManager.Instance.poopIndex];
        smasherActivityParent.transform.Find("PoopParent").transform.DOLocalMoveY(-1.76f, 0.1f);
        smasherActivityParent.transform.Find("PoopParent/Face").GetComponent<SpriteRenderer>().enabled = false;

        // Disabling the 3D collider stops PotatoMesherManager's raycast from hitting, and clearing
        // isBeginProcess stops its Update from checking input at all.
        smasherActivityParent.GetComponent<BoxCollider>().enabled = false;
		smasherActivityParent.GetComponent<PotatoMesherManager>().isBeginProcess = false;

		GameObject.Find("EndingPanel").GetComponent<BtnInOutManager>().BtnInn();
        GameObject.Find("HintSmasher").GetComponent<HandHint>().HideClickHint();
        

        // Turning on the ground collider, the hole colliders and rigidbody simulation lets the
        // five hole pieces fall and land under 2D physics.
        smasherActivityParent.transform.Find("SmasherParent/GroundCollider").GetComponent<BoxCollider2D>().enabled = true;
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (1)").GetComponent<PolygonCollider2D>().enabled = true;
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (2)").GetComponent<PolygonCollider2D>().enabled = true;
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (3)").GetComponent<PolygonCollider2D>().enabled = true;
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (4)").GetComponent<PolygonCollider2D>().enabled = true;
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (5)").GetComponent<PolygonCollider2D>().enabled = true;

        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (1)").GetComponent<Rigidbody2D>().simulated = true;
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (2)").GetComponent<Rigidbody2D>().simulated = true;
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (3)").GetComponent<Rigidbody2D>().simulated = true;
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (4)").GetComponent<Rigidbody2D>().simulated = true;
        smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (5)").GetComponent<Rigidbody2D>().simulated = true;

        // Removes the jelly effect and the hole SpriteMask components, so the masks no longer
        // shape how the falling pieces are drawn.
        Destroy(smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (1)").GetComponent<_2dxFX_Jelly>());
        Destroy(smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (2)").GetComponent<_2dxFX_Jelly>());
        Destroy(smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (3)").GetComponent<_2dxFX_Jelly>());
        Destroy(smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (4)").GetComponent<_2dxFX_Jelly>());
        Destroy(smasherActivityParent.transform.Find("SmasherParent/Holes/Hole (5)").GetComponent<_2dxFX_Jelly>());

        Destroy(smasherActivityParent.transform.Find("SmasherParent/Holes/HoleMask (1)").GetComponent<SpriteMask>());
        Destroy(smasherActivityParent.transform.Find("SmasherParent/Holes/HoleMask (2)").GetComponent<SpriteMask>());
        Destroy(smasherActivityParent.transform.Find("SmasherParent/Holes/HoleMask (3)").GetComponent<SpriteMask>());
        Destroy(smasherActivityParent.transform.Find("SmasherParent/Holes/HoleMask (4)").GetComponent<SpriteMask>());
        Destroy(smasherActivityParent.transform.Find("SmasherParent/Holes/HoleMask (5)").GetComponent<SpriteMask>());
    }
	/// <summary>
	/// Removes the jelly effect from the given object only.
	/// </summary>
	void FallingDown(GameObject obj)
    {
		Destroy(obj.GetComponent<_2dxFX_Jelly>());
	}
	#region CLICKEVNET
	/// <summary>
	/// Plays the click and animates the button out before the load.
	/// </summary>
	public void OnClickLoadScene(GameObject obj)
    {
		SoundManager.instance.PlaySingle(SoundManager.instance.click);
		obj.GetComponent<BtnInOutManager>().BtnOut();
		SceneManager.LoadScene(string.Empty);
    }
	#endregion
}
