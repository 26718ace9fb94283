using UnityEngine;

public class FirstPersonMovement : MonoBehaviour
{
	public float speed = 5;

	new Rigidbody rigidbody;

	void Awake()
	{
		// Get the rigidbody on this.
		rigidbody = GetComponent<Rigidbody>();
	}

	void Update()
	{
		// Move along the character's own right and forward; the vertical velocity stays, so jumping
		// and falling still work.
		Vector2 targetVelocity = new Vector2(Input.GetAxisRaw("Horizontal") * speed, Input.GetAxisRaw("Vertical") * speed);
		rigidbody.velocity = transform.rotation * new Vector3(targetVelocity.x, rigidbody.velocity.y, targetVelocity.y);
	}
}
