/*
 * Holds an axis, a center offset and an inside-or-outside bound for colliders; the virtual Collide
 * leaves the particle position unchanged here.
 */
using UnityEngine;

public class DynamicBoneColliderBase : MonoBehaviour
{
	public virtual void Collide(ref Vector3 particlePosition, float particleRadius)
	{
	}

	public DynamicBoneColliderBase.Direction m_Direction = DynamicBoneColliderBase.Direction.Y;

	public Vector3 m_Center = Vector3.zero;

	public DynamicBoneColliderBase.Bound m_Bound = DynamicBoneColliderBase.Bound.Outside;

	public enum Direction
	{
		X,
		Y,
		Z
	}

	public enum Bound
	{
		Outside,
		Inside
	}
}
