using System;
using UnityEngine;

namespace Telbevex.SpriteDeformerTools
{
    /// <summary>
    /// A point of the deformed sprite, in sprite space; edges compare points by reference.
    /// </summary>
    [Serializable]
    public class SpritePoint
    {
        public Vector2 spritePosition;
    }
}
