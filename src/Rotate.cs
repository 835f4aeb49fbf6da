using UnityEngine;

public class Rotate : MonoBehaviour {
	
	/// <summary>
	/// Degrees per second around each axis, applied in local space.
	/// </summary>
	public Vector3 m_RotationSpeed;
	
	// Update is called once per frame
	void Update () {
		this.transform.Rotate(m_RotationSpeed * Time.deltaTime);
	}
}
