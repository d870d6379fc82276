using UnityEngine;
using DG.Tweening;

/// <summary>
/// Hand that shows the player what to do: a looping tap (scale) or swipe (move) on the hand while
/// the hint is shown. Hiding stops the loop and puts the hand back where it rests.
/// </summary>
public class HandHint : MonoBehaviour
{
    /// <summary>The hand shown and hidden (SetActive); when empty, this object's SpriteRenderer.</summary>
    public GameObject hand;
    public float tapScale = 0.8f;
    public float tapTime = 0.4f;
    public Vector3 swipeOffset = new Vector3(2f, 0f, 0f);
    public float swipeTime = 1f;

    Tween hintTween;
    bool isSwipe;
    Vector3 restScale;
    Vector3 restPosition;

    public void ShowClickHint()
    {
        if (Begin(false))
        {
            hintTween = HandTransform.DOScale(restScale * tapScale, tapTime).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }
    }

    public void HideClickHint()
    {
        End();
    }

    public void ShowSwipeHint()
    {
        if (Begin(true))
        {
            hintTween = HandTransform.DOLocalMove(restPosition + swipeOffset, swipeTime).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }
    }

    public void HideSwipeHint()
    {
        End();
    }

    Transform HandTransform
    {
        get { return hand != null ? hand.transform : transform; }
    }

    /// <summary>
    /// Shows the hand; false when the same kind of hint is already running, so repeated calls do
    /// not stack loops.
    /// </summary>
    bool Begin(bool swipe)
    {
        if (hintTween != null && isSwipe == swipe)
        {
            SetHandShown(true);
            return false;
        }
        End();
        SetHandShown(true);
        isSwipe = swipe;
        restScale = HandTransform.localScale;
        restPosition = HandTransform.localPosition;
        return true;
    }

    void End()
    {
        SetHandShown(false);
        if (hintTween == null)
        {
            return;
        }
        hintTween.Kill();
        hintTween = null;
        HandTransform.localScale = restScale;
        HandTransform.localPosition = restPosition;
    }

    void SetHandShown(bool shown)
    {
        if (hand != null)
        {
            hand.SetActive(shown);
        }
        else if (GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().enabled = shown;
        }
    }
}
