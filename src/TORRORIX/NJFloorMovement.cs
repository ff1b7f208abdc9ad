/*
 * Provides small helpers for 2D physics queries. RayCast stores a ray, a length and a layer mask
 * and casts it on request, and Bounds gives the offsets from a box collider's transform to its
 * four edges.
 */
using System;
using UnityEngine;

namespace TORRORIX
{
	[Serializable]
	public class RayCast
	{
		public RaycastHit2D hit;
		public LayerMask layer;
		[HideInInspector]
		public float distance;
		public Ray ray;

		public RayCast() { }
		/// <summary>
		/// Only stores the ray; call SetRayCastHit afterwards to update hit.
		/// </summary>
		public void SetRay(Vector3 pOrigin, Vector3 pDirection, float pDistance)
		{
			ray.origin = pOrigin;
			ray.direction = pDirection;
			distance = pDistance;
		}
		public void SetRayCastHit()
		{
			// The Vector3 origin and direction are converted to Vector2, dropping z.
			hit = Physics2D.Raycast(ray.origin, ray.direction, distance, layer);
		}

	}

	/// <summary>
	/// Inside TORRORIX this name is used instead of UnityEngine.Bounds.
	/// </summary>
	struct Bounds
	{
		public Vector2 left;
		public Vector2 right;
		public Vector2 up;
		public Vector2 down;

		public Bounds(BoxCollider2D boxCol)
		{
			// Each edge from the position: the scaled offset plus or minus the half-extent;
			// bounds.extents already include the scale.
			left = new Vector2(-(boxCol.bounds.extents.x - boxCol.offset.x * boxCol.transform.localScale.x), 0 );
			// Example: a box 1 wide at scale 2 has extents.x 1. With offset.x 0.25 the scaled
			// offset is 0.5, so left is -0.5 and right is 1.5.
			right = new Vector2(  boxCol.bounds.extents.x + boxCol.offset.x * boxCol.transform.localScale.x, 0 );
			up = new Vector2( 0 , boxCol.bounds.extents.y + boxCol.offset.y * boxCol.transform.localScale.y );
			down = new Vector2( 0, -(boxCol.bounds.extents.y - boxCol.offset.y * boxCol.transform.localScale.y) );
		}
	}
}
