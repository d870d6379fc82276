using UnityEngine;
using DG.Tweening;

/// <summary>
/// Slides a button or panel between its shown place (inPosition) and its hidden place
/// (outPosition), both local positions set in the inspector.
/// </summary>
public class BtnInOutManager : MonoBehaviour
{
    public Vector3 inPosition;
    public Vector3 outPosition;
    public float duration = 0.5f;

    public void BtnInn()
    {
        transform.DOLocalMove(inPosition, duration);
    }

    public void BtnOut()
    {
        transform.DOLocalMove(outPosition, duration);
    }
}
