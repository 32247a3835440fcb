/*
 * Plays a random Animator state on click, ignoring clicks until Change clears the "anim" flag.
 * StartAnimation fires "fly" and chains turn, which spins to 180 degrees, into go, which shrinks
 * the object toward the world origin and then switches the menu to play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Reaper_3d : MonoBehaviour {
	Animator anim;
	void Awake() {
		anim = GetComponent<Animator>();
	}

	void OnMouseDown() {
		bool check = anim.GetBool("anim");
		if (!check) {
			anim.SetBool("anim", true);
			// The integer overload excludes the maximum, so state is 1 to 7.
			int state = Random.Range(1, 8);
			anim.SetInteger("state", state);
		}
	}
	public void Change() {
		anim.SetBool("anim", false);
	}

	public void StartAnimation() {
		anim.SetTrigger("fly");
		StartCoroutine("turn");
	}

	IEnumerator turn()
    {
		Vector3 newRot = transform.rotation.eulerAngles;
		float f = 0;
        while (f<180)
        {
			f += Time.deltaTime*60;
			newRot = new Vector3(0, f, 0);
			transform.rotation = Quaternion.Euler(newRot);
			yield return null;
		}

		// At 60 degrees per second the half turn takes about three seconds, and this snap removes
		// the last frame's overshoot.
		f = 180;
		newRot = new Vector3(0, f, 0);
		transform.rotation = Quaternion.Euler(newRot);

		StartCoroutine("go");
	}

	IEnumerator go()
    {
		yield return new WaitForSeconds(0.5f);
		Vector3 tar = transform.localScale;
		Vector3 pos = transform.position;

		// Each frame closes only a deltaTime fraction of the gap, so the scale never reaches zero,
		// and the 0.1 threshold on x is what ends the loop.
		while (tar.x > 0.1f)
        {
			tar = Vector3.Lerp(tar, Vector3.zero, Time.deltaTime);
			pos = Vector3.Lerp(pos, Vector3.zero, Time.deltaTime);
			transform.localScale = tar;
			transform.position = pos;
			yield return null;
		}
		UIManager_MainScene.current.Go_toPlay();
	}
}
