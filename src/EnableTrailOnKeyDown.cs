/*
 * Turns the assigned sprite trail on or off in the frame its enable or disable key goes down.
 */
using UnityEngine;
using CymeDor;


public class EnableTrailOnKeyDown : MonoBehaviour {
	
	public SpriteTrail m_Trail;
	public KeyCode m_EnableKey = KeyCode.Space;
	public KeyCode m_DisableKey = KeyCode.Escape;
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetKeyDown(m_EnableKey))
			m_Trail.EnableTrail();
		// Both keys are checked separately, so if both go down in one frame DisableTrail runs
		// last.
		if (Input.GetKeyDown(m_DisableKey))
			m_Trail.DisableTrail();		
	}
}
