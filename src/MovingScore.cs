using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Floating score text. Once OnDelayMove activates it, it rises, fades its character objects and
/// hands itself back after 1.9 seconds.
/// </summary>
public class MovingScore : MonoBehaviour {

	public List<GameObject> mMovingScoreCharacters;
	private float mRiseSpeed = 0.7f;
	public float mStartWorldY;
	public bool mMoveActivated;

	private float mStartTime;
	private float mPlayForHowLongInSeconds = 1.9f;

	public StartEmptyScript mStartEmptyScript;


	//since the moving goes at a constant speed upwards, split this upwards 
	//movement with side movemens so each independent character gets a smaller side move
	private bool mMovingRight = true;
	private float mSideLimit = 0.03f;
	private float mSidewayWobble = 0.0f;
	private float mSidewayWobbleSpeed = 0.3f;

	// Use this for initialization
	void Start () {

		// The upper bound is inclusive, so the rise speed ends up between 0.7 and 2.5 units per
		// second.
		int randomNbr = getRandomNumber (0, 18);
		float randomChangeFloat = randomNbr / 10.0f;
		mRiseSpeed += randomChangeFloat;

		// The wobble speed ends up between 0.3 and 0.8.
		randomNbr = getRandomNumber (0, 5);
		float randomChangeSpeedFloat = randomNbr / 10.0f;
		mSidewayWobbleSpeed += randomChangeSpeedFloat;

		start = new Color(1,1,1,1);
		end = new Color(1,1,1,0);
		mFadeOut = false;
	}

	// Update is called once per frame
	void Update () {

		// Nothing moves or fades until OnDelayMove has waited and set this flag.
		if (mMoveActivated) {
			//wobble sideways at a constant speed
			if(mMovingRight){
				mSidewayWobble+=mSidewayWobbleSpeed*Time.deltaTime;
				// The direction flips once the wobble passes ±0.03.
				if(mSidewayWobble>mSideLimit){
					mMovingRight=false;
				}
			}
			else{
				mSidewayWobble-=mSidewayWobbleSpeed*Time.deltaTime;
				if(mSidewayWobble<-mSideLimit){
					mMovingRight=true;
				}
			}
			//since this contains all the characters separately on the root, have to change all the characters position
			transform.position = new Vector3 ( transform.localPosition.x, 
			                                  transform.localPosition.y + mRiseSpeed*Time.deltaTime, 
			                                  0);

			transform.position = new Vector3 ( transform.localPosition.x, 
			                                  transform.localPosition.y, 
			                                  0);

			//check if should destory object
			float diffTime = Time.time - mStartTime;
			// Time counts from OnDelayMove, not from Start. After 1.9 s the score is handed back
			// for recycling. Update stops here because mMoveActivated is false.
			if (diffTime > mPlayForHowLongInSeconds) {
				mMoveActivated = false;
				removeMovingScoreFromMemory ();
				//destroy object
			}
			fadeTime += Time.deltaTime;
			//iterate all characters and change their alpha
				for (int i=0; i<mMovingScoreCharacters.Count; i++) {
					GameObject scoreCharacter = mMovingScoreCharacters [i];
					if (scoreCharacter != null) {
						// Alpha fades over 3 seconds of fadeTime, but movement stops near 1.9 s,
						// leaving alpha at about 1 - 1.9/3 ≈ 0.37.
						scoreCharacter.renderer.material.color = Color.Lerp(start, end, fadeTime/3.0f);
						if(scoreCharacter.renderer.material.color.a <= 0.0f){
							mFadeOut=false;
						}
					}
				}
		}
	}

	public void removeMovingScoreFromMemory(){
		mStartEmptyScript.stopMovingScoreAndRecycleMemory (this);
		// The GameObject is destroyed 0.5 s after recycling is requested.
		Destroy (gameObject, 0.5f);
	}

	/// <summary>
	/// Parents each character to this transform so they rise together. Null entries are skipped.
	/// </summary>
	public void connectCharactersToMovingScore(){
		//attach the score to this object
		for (int i=0; i<mMovingScoreCharacters.Count; i++) {
			GameObject movingScoreCharacter = mMovingScoreCharacters [i];
			if(movingScoreCharacter!=null){
				movingScoreCharacter.transform.parent = transform;
			}
		}
	}

	private int getRandomNumber (int minValue, int maxValue)
	{
		// Random.Range with ints excludes the maximum, so the +1 makes maxValue reachable.
		return UnityEngine.Random.Range (minValue, maxValue + 1);
	}

	//defer start until current fade operations and initial audio has completed
	public IEnumerator OnDelayMove() {

		// Waits 0.07 s before the rise starts.
		float delayToMove = 0.07f;
		yield return new WaitForSeconds(delayToMove);

		mStartTime = Time.time;
		mMoveActivated = true;
	}
	private Color start;
	private Color end;
	private SpriteRenderer spriteRenderer;
	private bool mFadeOut;
	private float fadeTime;
}
