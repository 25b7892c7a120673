using UnityEngine;

/// <summary>
/// On the how-to-play and info pages. A finger that crosses the page sideways by more than
/// mMinSwipePixels before it lets go is a swipe, and the connected script is told which page
/// was swiped.
/// </summary>
public class FingerSwipe : MonoBehaviour {

	private GUISceneScript mGUISceneScript;
	private StartEmptyScript mStartEmptyScript;

	private float mMinSwipePixels = 50.0f;
	private float mStartX;

	public void connectGUISceneScript(GUISceneScript guiSceneScript) {
		mGUISceneScript = guiSceneScript;
	}

	public void connectStartEmptyScript(StartEmptyScript startEmptyScript) {
		mStartEmptyScript = startEmptyScript;
	}

	void OnMouseDown() {
		mStartX = Input.mousePosition.x;
	}

	void OnMouseUp() {
		if (Mathf.Abs(Input.mousePosition.x - mStartX) > mMinSwipePixels) {
			if (mGUISceneScript != null) {
				mGUISceneScript.swipeWithTarget(gameObject.name);
			}
			if (mStartEmptyScript != null) {
				mStartEmptyScript.swipeWithTarget(gameObject.name);
			}
		}
	}
}
