using UnityEngine;

public class MoveItem : MonoBehaviour {
		
	/// <summary>
	/// Units per second on x and y.
	/// </summary>
	public Vector2 m_Speed;
	
	// Update is called once per frame
	void Update () {
	
		// The Vector2 cast drops z, so the object is moved to z = 0.
		this.transform.position = (Vector2)this.transform.position + m_Speed * Time.deltaTime;
				
	}
}
