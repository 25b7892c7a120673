using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RepairMemory : MonoBehaviour {

	// Use this for initialization
	void Start () {

		StartCoroutine(releaseEffectMemory());
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// The object is removed about 3.1 s after Start: a 3 s wait plus a 0.1 s destroy delay.
	/// </summary>
	public IEnumerator releaseEffectMemory() {
		//wait a while before destroying this effect object
		float timeToWait = 3.0f;
		yield return new WaitForSeconds(timeToWait);
		Destroy (gameObject, 0.1f);
	}


}
