/*
 * On the Jump button, pushes the Rigidbody upward and raises Jumped, but only when no GroundCheck
 * is assigned or the GroundCheck reports the transform as grounded.
 */
using System;
using UnityEngine;

public class Jump : MonoBehaviour
{
	public float jumpStrength = 2;

	new Rigidbody rigidbody;

	[SerializeField, Tooltip("Prevents jumping when the transform is in mid-air.")]
	GroundCheck groundCheck;

	public event Action Jumped;

	void Reset ()
	{
		// Get the ground check component, if it exists.
		groundCheck = gameObject.GetComponentInChildren<GroundCheck>();
	}

	void Awake()
	{
		rigidbody = gameObject.GetComponent<Rigidbody>();
	}

	void LateUpdate ()
	{
		if (Input.GetButtonDown("Jump"))
		{
			if (!groundCheck || groundCheck.isGrounded)
			{
				// With the default jumpStrength of 2, the force is 200.
				rigidbody.AddForce(Vector3.up * 100 * jumpStrength);
				Jumped?.Invoke();
			}
		}
	}
}
