using UnityEngine;
using DG.Tweening;

/// <summary>
/// Slides a side bar along X between its shown local x (inX) and its hidden local x (outX).
/// </summary>
public class HorizonBarManager : MonoBehaviour
{
    public float inX;
    public float outX;
    public float duration = 0.5f;

    public void SetInX()
    {
        transform.DOLocalMoveX(inX, duration);
    }

    public void SetOutX()
    {
        transform.DOLocalMoveX(outX, duration);
    }
}
