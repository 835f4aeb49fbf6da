/*
 * Steers a 2D rigidbody with the arrow keys, pushing along each axis with a fixed force, and
 * starts it moving at a velocity of (5,5) on Awake.
 */
using UnityEngine;

public class SimpleCharacterControler2D : MonoBehaviour {
	
	Rigidbody2D m_RigidBody;
	public float m_Force;	
	public float m_MaxVelocityToBoost;
	// Use this for initialization
	void Awake () {
		m_RigidBody = this.GetComponent<Rigidbody2D>();
		m_RigidBody.velocity = new Vector2(5,5);
	}
	
	// Update is called once per frame
	void Update () {
		
		// Each arrow pushes only while velocity toward it is at most m_MaxVelocityToBoost; with a
		// cap of 3 and x velocity 4, right is blocked but left still pushes.
		if (m_RigidBody.velocity.x <= m_MaxVelocityToBoost && Input.GetKey(KeyCode.RightArrow))
			m_RigidBody.AddForce(new Vector2(m_Force,0));
		if (m_RigidBody.velocity.x >= -m_MaxVelocityToBoost && Input.GetKey(KeyCode.LeftArrow))
			m_RigidBody.AddForce(new Vector2(-m_Force,0));
		if (m_RigidBody.velocity.y <= m_MaxVelocityToBoost && Input.GetKey(KeyCode.UpArrow))
			m_RigidBody.AddForce(new Vector2(0,m_Force));
		if (m_RigidBody.velocity.y >= -m_MaxVelocityToBoost && Input.GetKey(KeyCode.DownArrow))
			m_RigidBody.AddForce(new Vector2(0,-m_Force));	
			
	}
}
