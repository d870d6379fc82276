/*
 * Pairs a 2D position with an Edge; the parameterless constructor leaves edge null and position
 * zero.
 */
using UnityEngine;
namespace Telbevex.SpriteDeformerTools
{
	public class EdgeDivider
{
    public Edge edge;
    public Vector2 position;

    public EdgeDivider()
        {
		}

        public EdgeDivider(Vector2 position, Edge edge)
        {
            this.position = position;
            this.edge = edge;
        }
    }
}
