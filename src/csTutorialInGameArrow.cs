/*
 * Marks a spot the player must reach in the play tutorial: every frame until triggered it measures
 * the 2D distance from the player's main character, and once it is closer than 0.6 it reports
 * mTutoState to the csTutorialPlayGame on the GameController object and deactivates itself. Init
 * re-arms it.
 */
using UnityEngine;
using UnityEngine.UI;

public class csTutorialInGameArrow : MonoBehaviour
{
	private bool mIsDetected = false; 
	public csTutorialPlayGame.PlayGameTuto mTutoState;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		CheckMainCharinsight(); 
	}
	
	public void Init()
	{
		mIsDetected = false; 
	}
	public void CheckMainCharinsight()
	{
		if(mIsDetected == false)
		{
			GameObject tMainCharacter = csPlayerController.GetInstance().GetMainCharacter(csHPBase.CharacterType.CharacterType_Player);  
			if(tMainCharacter != null)
			{
				float tDistance = Vector2.Distance(tMainCharacter.transform.position, transform.position); 
				
				if(tDistance < 0.6f)
				{
					mIsDetected = true; 

					GameObject tGameController = GameObject.Find("GameController"); 
					csTutorialPlayGame tTutoPlayGame = tGameController.GetComponent<csTutorialPlayGame>(); 
					tTutoPlayGame.TutorialActionDone(mTutoState); 
					
					gameObject.SetActive(false); 
				}
			}
		}
	}
}
