/*
 * Casts a short ray down from just above the transform after every frame, in edit mode as well, to
 * keep isGrounded current and to raise Grounded on landing.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class GroundCheck : MonoBehaviour
{

	const float OriginOffset = .001f;

	[Tooltip("Maximum distance from the ground.")]
	public float distanceThreshold = .15f;

	[Tooltip("Whether this transform is grounded now.")]
	public bool isGrounded = true;

	public event Action Grounded;

	Vector3 RaycastOrigin => transform.position + (Vector3.up * OriginOffset);

	float RaycastDistance => distanceThreshold + OriginOffset;

	void LateUpdate ()
	{
		bool grounded = Physics.Raycast(RaycastOrigin, Vector3.down, distanceThreshold * 2);
		// Grounded fires only on the change from airborne to grounded, not on every frame spent on
		// the ground.
		if (grounded && !isGrounded)
		{
			Grounded?.Invoke();
		}

		isGrounded = grounded;
	}

	void OnDrawGizmosSelected ()
	{
		Debug.DrawLine(RaycastOrigin, RaycastOrigin + Vector3.down * RaycastDistance, isGrounded ? Color.white : Color.red);
	}
}
