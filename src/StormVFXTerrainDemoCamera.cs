/*
 * Flies the object using the raw Horizontal and Vertical axes along its own right and forward
 * directions. Its velocity eases toward the target at the acceleration rate while there is input
 * and at the deceleration rate without it. A downward raycast sets the target so the object
 * settles at height above the ground.
 */
using UnityEngine;

public class StormVFXTerrainDemoCamera : MonoBehaviour
{
	public float moveSpeed = 5.0f;
	public float height = 2.0f;
	[Space]
	public float acceleration = 10.0f;
	public float deceleration = 5.0f;
	Vector3 velocity = new();

	void Start()
	{

	}

	void Update()
	{
		Vector2 input;
		input.x = Input.GetAxisRaw("Horizontal");
		input.y = Input.GetAxisRaw("Vertical");

		bool hasInput = input != Vector2.zero;

		Vector3 target = Vector3.zero;

		bool gotHit = Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit);

		if (gotHit)
		{
			// When there is input, Normalize folds this offset into the unit direction, which is
			// then scaled by moveSpeed.
			target.y = hit.point.y + height - transform.position.y;
		}

		if (hasInput)
		{
			target += transform.right * input.x;
			target += transform.forward * input.y;
			target.Normalize();
			target *= moveSpeed;

			velocity = Vector3.MoveTowards(velocity, target, Time.deltaTime * acceleration);
		}
		else
		{
			velocity = Vector3.MoveTowards(velocity, target, Time.deltaTime * deceleration);
		}


		Vector3 velocityThisFrame = velocity * Time.deltaTime;

		transform.position += velocityThisFrame;
	}
}
