using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
	public float speed = 6f;            // The speed that the player will move at.
	
	Vector3 movement;                   // The vector to store the direction of the player's movement.
	Animator anim;                      // Reference to the animator component.
	Rigidbody playerRigidBody;          // Reference to the player's rigidbody.
	int floorMask;                      // A layer mask so that a ray can be cast just at gameobjects on the floor layer.
	float camRayLength = 100f;          // The length of the ray from the camera into the scene.
	
	
	void Awake ()
	{
		floorMask = LayerMask.GetMask ("Floor");
		anim = GetComponent <Animator> ();
		playerRigidBody = GetComponent <Rigidbody> ();
	}
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so movement does not depend
	/// on frame rate.
	/// </summary>
	void FixedUpdate ()
	{
		float h = Input.GetAxisRaw ("Horizontal");
		float v = Input.GetAxisRaw ("Vertical");
		Move (h, v);
		Turning ();
		Animating (h, v);
	}
	void Move (float h, float v)
	{
		movement.Set(h, 0f, v);
		
		// Normalising keeps diagonal input as fast as straight input. At speed 6 and a 0.02 s
		// step, that is 0.12 units per step.
		movement = movement.normalized * speed * Time.deltaTime;
		
		playerRigidBody.MovePosition (transform.position + movement);
	}
	void Turning ()
	{
		Ray camRay = Camera.main.ScreenPointToRay (Input.mousePosition);
		
		RaycastHit floorHit;
		
		// Only Floor colliders within 100 units count. If the ray misses, the previous facing is
		// kept.
		if(Physics.Raycast (camRay, out floorHit, camRayLength, floorMask))
		{
			Vector3 playerToMouse = floorHit.point - transform.position;
			
			// Flattening the offset limits the player to turning about the vertical axis.
			playerToMouse.y = 0f;
			
			Quaternion newRotation = Quaternion.LookRotation (playerToMouse);
			
			playerRigidBody.MoveRotation (newRotation);
		}
	}
	void Animating (float h, float v)
	{
		bool walking = h != 0f || v != 0f;
		
		anim.SetBool ("IsWalking", walking);
	}
}
