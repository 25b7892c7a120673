using UnityEngine;
using System.Collections;

/// <summary>
/// On the levelBonus and LevelUp images. Once OnDelayFade has waited waitForHowManySeconds, the
/// image fades out over mFadeSeconds and is destroyed; the level bonus image then lets the round
/// go on to its game-over screen.
/// </summary>
public class FadingImage : MonoBehaviour {

	public StartEmptyScript mStartEmptyScript;
	public bool endBonus;
	public float waitForHowManySeconds;

	private float mFadeSeconds = 1.0f;

	public IEnumerator OnDelayFade() {
		yield return new WaitForSeconds(waitForHowManySeconds);

		Color start = new Color(1,1,1,1);
		Color end = new Color(1,1,1,0);
		float fadeTime = 0.0f;
		while (fadeTime < mFadeSeconds) {
			fadeTime += Time.deltaTime;
			renderer.material.color = Color.Lerp(start, end, fadeTime / mFadeSeconds);
			yield return null;
		}
		Destroy(gameObject);

		if (endBonus) {
			mStartEmptyScript.runAfterLevelBonus();
		}
	}
}
