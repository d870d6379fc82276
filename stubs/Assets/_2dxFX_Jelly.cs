// Stand-in for the 2DxFX jelly sprite effect: a component that is only switched on and off; nothing is drawn.
using UnityEngine;

public class _2dxFX_Jelly : MonoBehaviour
{
}
