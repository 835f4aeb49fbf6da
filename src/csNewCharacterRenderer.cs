/*
 * Animates a character by swapping sprites, fetched by name from csSpriteRESManager, on a
 * SpriteRenderer. InitCharData reads the walk and attack name patterns and frame counts from the
 * character's row in the Anim_RenderInfo table, then restarts a looping walk coroutine. AnimAttack
 * starts a one-shot attack coroutine. That coroutine plays either the table-driven frames or, for
 * three specific keys, one randomly picked hardcoded sequence. While an attack plays, the shared
 * mIsCoroutineAttacking flag stops the walk loop from changing frames. At the end of an attack,
 * state returns to idle and the listener receives the sequence's total time in seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csNewCharacterRenderer : MonoBehaviour
{
	public enum AnimState 
	{ 
		AnimState_Idle, 
		AnimState_Att
	}



	void Start ()
	{

	}

	void Update ()
	{

	}

	/// <summary>
	/// The table lookups throw KeyNotFoundException if the key or a column is missing, and
	/// int.Parse throws FormatException on a non-numeric count.
	/// </summary>
	public void InitCharData(string _charKey)
	{
		mCharKey = _charKey;

		csSpriteRESManager.GetInstance().InitLoadCharSprite(_charKey);

		// InitCustomHeroInfo only appends, so without this clear a second init for Hero_56 would
		// leave six sequences to pick from instead of three.
		mCustomHeroInfoContainer.Clear();

		if ( mCharKey == "Hero_56" || mCharKey == "Hero_59" || mCharKey == "Hero_61" ) 
		{
			InitCustomHeroInfo(mCharKey);
		}

		Dictionary<string, Dictionary<string, string> > tCharResInfoDic = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Anim_RenderInfo );

		Dictionary<string, string> tUnitInfo = tCharResInfoDic[ mCharKey ];

		mWalkTag = tUnitInfo[ "walk_sprite_tag" ];
		mAttackTag = tUnitInfo[ "att_sprite_tag" ];

		mAttSpriteCount = int.Parse( tUnitInfo[ "att_sprite_cnt" ] );
		mWalkSpriteCount = int.Parse( tUnitInfo[ "walk_sprite_cnt" ] );

		// Each tag holds a "[VALUE]" placeholder that is replaced with a two-digit frame number;
		// frame "01" serves as the resting pose.
		string lStringValue = mWalkTag.Replace("[VALUE]", "01");

		mCharRenderer.sprite = csSpriteRESManager.GetInstance().GetSprite(lStringValue);

		// This stops both a running walk loop and an interrupted attack. An interrupted attack
		// never resets its flags and never calls its listener, so the flags are reset by hand
		// here.
		StopAllCoroutines();

		mIsCoroutineAttacking = false;
		mCurrentAnimState = AnimState.AnimState_Idle;

		StartCoroutine(CoAnimWalk());
	}

	public void AnimWalk()
	{

	}

	/// <summary>
	/// Returns early before any character key is set and while an attack is still playing, so at
	/// most one attack sequence runs at a time.
	/// </summary>
	public void AnimAttack( AttackDoneListener _listener )
	{
		if ( mCharKey == string.Empty ) return;

		if ( mCurrentAnimState == AnimState.AnimState_Att ) return;

		mCurrentAnimState = AnimState.AnimState_Att;

		mWalkCoroutine = null;

		if ( mCharKey == "Hero_56" || mCharKey == "Hero_59" || mCharKey == "Hero_61" )
		{
			StartCoroutine(CoAnimAttack_CustomMain( _listener ));
		}
		else 
		{
			StartCoroutine(CoAnimAttack( _listener ));
		}
	}

	/// <summary>
	/// The per-frame delay is 0.5 s divided by the walk frame count, so one full walk cycle always
	/// lasts 0.5 s; for example, 8 frames gives 0.0625 s per frame. A walk count of zero would make
	/// the modulo below throw.
	/// </summary>
	IEnumerator CoAnimWalk()
	{
		float lSpeed = 0.5f;
		int lMaxSpriteCount = mWalkSpriteCount;

		float lDevideTime = (float)lSpeed / lMaxSpriteCount;

		int lIndex = 0;

		while (true)
		{
			// While an attack plays, the loop keeps ticking without touching the sprite, so attack
			// frames are not overwritten, and lIndex is kept so walking resumes mid-cycle.
			if ( mIsCoroutineAttacking == false )
			{
				// Frames advance if the AI move type is not its default or the joystick is not
				// idle; otherwise the resting frame is shown.
				if ( mCharMove.mCurrentMoveType != default(csPlayerMove.AIMoveType) )
				{
					// With 4 frames, lIndex 0 through 5 gives frames 1, 2, 3, 4, 1, 2, padded to
					// "01", "02" and so on.
					int lSpriteNumber = (lIndex % lMaxSpriteCount) + 1;
					lIndex++;

					string lStringValue = mWalkTag.Replace("[VALUE]", lSpriteNumber.ToString().PadLeft(2, '0'));

					mCharRenderer.sprite = csSpriteRESManager.GetInstance().GetSprite(lStringValue);
				}
				else if ( mCharMove.mCurrentType != csUIJoystickController.TryMoveState.TryMoveState_Idle )
				{
					int lSpriteNumber = (lIndex % lMaxSpriteCount) + 1;
					lIndex++;

					string lStringValue = mWalkTag.Replace("[VALUE]", lSpriteNumber.ToString().PadLeft(2, '0'));

					mCharRenderer.sprite = csSpriteRESManager.GetInstance().GetSprite(lStringValue);
				}
				else 
				{
					string lStringValue = mWalkTag.Replace("[VALUE]", "01");

					mCharRenderer.sprite = csSpriteRESManager.GetInstance().GetSprite(lStringValue);
				}
			}

			yield return new WaitForSeconds(lDevideTime);
		}
	}

	/// <summary>
	/// Reads mAttackSpeed once, so a change during an attack takes effect only on the next one.
	/// With 10 frames at 0.03 s, the listener receives 0.3. With a count of 0, no frame is shown
	/// and the listener gets 0 without any wait.
	/// </summary>
	IEnumerator CoAnimAttack( AttackDoneListener _listener )
	{
		mIsCoroutineAttacking = true;

		float lSpeed = mAttackSpeed;

		int lMaxSpriteCount = mAttSpriteCount;

		int lIndex = 0;

		while ( lIndex < lMaxSpriteCount )
		{
			// The increment comes before building the name so that frames are numbered from 01 up
			// to the count.
			lIndex++;

			string lFileNameString = mAttackTag.Replace("[VALUE]", lIndex.ToString().PadLeft(2, '0'));

			mCharRenderer.sprite = csSpriteRESManager.GetInstance().GetSprite(lFileNameString);

			yield return new WaitForSeconds( lSpeed );
		}

		mIsCoroutineAttacking = false;

		mCurrentAnimState = AnimState.AnimState_Idle;

		_listener( lSpeed * lMaxSpriteCount );
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so each stored sequence is equally
	/// likely. Frame timing is fixed at 0.03 s and ignores mAttackSpeed, so a 10-frame sequence
	/// reports 0.3 s.
	/// </summary>
	private IEnumerator CoAnimAttack_CustomMain( AttackDoneListener _listener )
	{
		mIsCoroutineAttacking = true;

		float lSpeed = 0.03f;

		int lRandomIndex = Random.Range(0, mCustomHeroInfoContainer.Count);

		List<string> lFileContainer = mCustomHeroInfoContainer[lRandomIndex];

		int lMaxSpriteCount = lFileContainer.Count;

		int lIndex = 0;

		while ( lIndex < lMaxSpriteCount )
		{
			string lFileNameString = lFileContainer[lIndex];

			mCharRenderer.sprite = csSpriteRESManager.GetInstance().GetSprite(lFileNameString);
			lIndex++;

			yield return new WaitForSeconds( lSpeed );
		}

		mIsCoroutineAttacking = false;

		mCurrentAnimState = AnimState.AnimState_Idle;

		_listener( lSpeed * lMaxSpriteCount );
	}

	/// <summary>
	/// Branches on mCharKey rather than on _heroKey, so mCharKey must already be set, as
	/// InitCharData does. Any other key adds nothing.
	/// </summary>
	public void InitCustomHeroInfo( string _heroKey )
	{
		if ( mCharKey == "Hero_56" )
		{
			List<string> lFileContainer_01 = new List<string>();

			lFileContainer_01.Add("chara_ss_attack_02_1_01");
			lFileContainer_01.Add("chara_ss_attack_02_1_02");
			lFileContainer_01.Add("chara_ss_attack_02_1_03");
			lFileContainer_01.Add("chara_ss_attack_02_1_04");
			lFileContainer_01.Add("chara_ss_attack_02_1_05");
			lFileContainer_01.Add("chara_ss_attack_02_1_06");
			lFileContainer_01.Add("chara_ss_attack_02_1_07");

			List<string> lFileContainer_02 = new List<string>();

			lFileContainer_02.Add("chara_ss_attack_02_2_01");
			lFileContainer_02.Add("chara_ss_attack_02_2_02");
			lFileContainer_02.Add("chara_ss_attack_02_2_03");
			lFileContainer_02.Add("chara_ss_attack_02_2_04");
			lFileContainer_02.Add("chara_ss_attack_02_2_05");
			lFileContainer_02.Add("chara_ss_attack_02_2_06");
			lFileContainer_02.Add("chara_ss_attack_02_2_07");

			List<string> lFileContainer_03 = new List<string>();

			lFileContainer_03.Add("chara_ss_attack_02_3_01");
			lFileContainer_03.Add("chara_ss_attack_02_3_02");
			lFileContainer_03.Add("chara_ss_attack_02_3_03");
			lFileContainer_03.Add("chara_ss_attack_02_3_04");
			lFileContainer_03.Add("chara_ss_attack_02_3_05");
			lFileContainer_03.Add("chara_ss_attack_02_3_06");
			lFileContainer_03.Add("chara_ss_attack_02_3_07");

			mCustomHeroInfoContainer.Add(lFileContainer_01);
			mCustomHeroInfoContainer.Add(lFileContainer_02);
			mCustomHeroInfoContainer.Add(lFileContainer_03);
		}
		else if ( mCharKey == "Hero_59" )
		{
			List<string> lFileContainer_01 = new List<string>();

			lFileContainer_01.Add("chara_ss_attack_09_01");
			lFileContainer_01.Add("chara_ss_attack_09_02");
			lFileContainer_01.Add("chara_ss_attack_09_03");
			lFileContainer_01.Add("chara_ss_attack_09_04");
			lFileContainer_01.Add("chara_ss_attack_09_05");
			lFileContainer_01.Add("chara_ss_attack_09_06");
			lFileContainer_01.Add("chara_ss_attack_09_07");
			lFileContainer_01.Add("chara_ss_attack_09_08");
			lFileContainer_01.Add("chara_ss_attack_09_09");
			lFileContainer_01.Add("chara_ss_attack_09_10");

			List<string> lFileContainer_02 = new List<string>();

			lFileContainer_02.Add("chara_ss_attack_09_2_01");
			lFileContainer_02.Add("chara_ss_attack_09_2_02");
			lFileContainer_02.Add("chara_ss_attack_09_2_03");
			lFileContainer_02.Add("chara_ss_attack_09_2_04");
			lFileContainer_02.Add("chara_ss_attack_09_2_05");
			lFileContainer_02.Add("chara_ss_attack_09_2_06");
			lFileContainer_02.Add("chara_ss_attack_09_2_07");

			List<string> lFileContainer_03 = new List<string>();

			lFileContainer_03.Add("chara_ss_attack_09_3_01");
			lFileContainer_03.Add("chara_ss_attack_09_3_02");
			lFileContainer_03.Add("chara_ss_attack_09_3_03");
			lFileContainer_03.Add("chara_ss_attack_09_3_04");
			lFileContainer_03.Add("chara_ss_attack_09_3_05");
			lFileContainer_03.Add("chara_ss_attack_09_3_06");
			lFileContainer_03.Add("chara_ss_attack_09_3_07");

			mCustomHeroInfoContainer.Add(lFileContainer_01);
			mCustomHeroInfoContainer.Add(lFileContainer_02);
			mCustomHeroInfoContainer.Add(lFileContainer_03);
		}
		else if ( mCharKey == "Hero_61" )
		{
			List<string> lFileContainer_01 = new List<string>();

			lFileContainer_01.Add("chara_ss_attack_14_01");
			lFileContainer_01.Add("chara_ss_attack_14_02");
			lFileContainer_01.Add("chara_ss_attack_14_03");
			lFileContainer_01.Add("chara_ss_attack_14_04");
			lFileContainer_01.Add("chara_ss_attack_14_05");
			lFileContainer_01.Add("chara_ss_attack_14_06");
			lFileContainer_01.Add("chara_ss_attack_14_07");
			lFileContainer_01.Add("chara_ss_attack_14_08");
			lFileContainer_01.Add("chara_ss_attack_14_09");
			lFileContainer_01.Add("chara_ss_attack_14_10");

			List<string> lFileContainer_02 = new List<string>();

			lFileContainer_02.Add("chara_ss_attack_14_2_01");
			lFileContainer_02.Add("chara_ss_attack_14_2_02");
			lFileContainer_02.Add("chara_ss_attack_14_2_03");
			lFileContainer_02.Add("chara_ss_attack_14_2_04");
			lFileContainer_02.Add("chara_ss_attack_14_2_05");
			lFileContainer_02.Add("chara_ss_attack_14_2_06");
			lFileContainer_02.Add("chara_ss_attack_14_2_07");

			List<string> lFileContainer_03 = new List<string>();

			lFileContainer_03.Add("chara_ss_attack_14_3_01");
			lFileContainer_03.Add("chara_ss_attack_14_3_02");
			lFileContainer_03.Add("chara_ss_attack_14_3_03");
			lFileContainer_03.Add("chara_ss_attack_14_3_04");
			lFileContainer_03.Add("chara_ss_attack_14_3_05");
			lFileContainer_03.Add("chara_ss_attack_14_3_06");
			lFileContainer_03.Add("chara_ss_attack_14_3_07");

			mCustomHeroInfoContainer.Add(lFileContainer_01);
			mCustomHeroInfoContainer.Add(lFileContainer_02);
			mCustomHeroInfoContainer.Add(lFileContainer_03);
		}
	}

	public AnimState GetAnimState()
	{
		return mCurrentAnimState;
	}

	public delegate void MovingListener();
	/// <summary>
	/// _seqTime is the seconds per frame multiplied by the number of frames played.
	/// </summary>
	public delegate void AttackDoneListener(float _seqTime);
	public delegate void WalkDoneListener(float _seqTime);

	public csPlayerMove mCharMove;
	public csNewCharacterController mCharController;
	public SpriteRenderer mCharRenderer;

	public string mCharKey;

	/// <summary>
	/// Set only for the duration of an attack coroutine; the walk coroutine reads it to pause its
	/// frame changes.
	/// </summary>
	public bool mIsCoroutineAttacking;
	private int mWalkSpriteCount;
	private int mAttSpriteCount;

	private string mWalkTag = string.Empty;
	private string mAttackTag = string.Empty;

	/// <summary>
	/// Switched to Att by AnimAttack and back to Idle by the attack coroutines; AnimAttack uses it
	/// to reject overlapping attacks.
	/// </summary>
	public AnimState mCurrentAnimState;

	private Coroutine mWalkCoroutine;

	/// <summary>
	/// Seconds each frame is shown in table-driven attacks.
	/// </summary>
	public float mAttackSpeed = 0.03f;
	/// <summary>
	/// Alternative attack sequences for the three custom keys; each inner list holds sprite names
	/// in play order.
	/// </summary>
	private List<List<string>> mCustomHeroInfoContainer = new List<List<string>>();
}
