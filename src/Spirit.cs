/*
 * Base behaviour for the four regular spirits: each cycle either sends the spirit after a target
 * its subclass chooses or walks it to a random A* node, then waits WaitingTime seconds and starts
 * over. Movement reads the shared speed every frame and multiplies it by slowRate, which the
 * reaper's slow circle switches.
 */
using UnityEngine;
using System.Collections;

public abstract class Spirit : MonoBehaviour {
	public Sprite[] rotates;
	protected float speed = 1;
	protected float slowRate = 1;

	protected SpriteRenderer rend;
	protected AudioSource aud;

	public virtual bool DecideTask() { return false; }
	public void startMoveAround () {
		if(DecideTask()) DecideTarget();
		else {
			Vector3 movedestination = AstarManager.current.getRandomNode().WorldPosition;
			// Coroutines cannot start on an inactive object, so the wander is only started while
			// the spirit is active.
			if(this.gameObject.activeSelf){
				StartCoroutine(moveAround(movedestination));
			}
		}
	}
	protected IEnumerator moveAround(Vector3 movedestination) {
		Rotate(this.transform.position, movedestination);
		while(this.transform.position != movedestination) {
			speed = SpiritManager.current.Speed;
			transform.position = Vector3.MoveTowards(this.transform.position, movedestination, speed * slowRate * Time.deltaTime);
			yield return 0;
		}
		Invoke("startMoveAround", SpiritManager.current.WaitingTime);
	}
	public abstract void DecideTarget();
	public abstract void Deactivate();
	public void Speed_slow() {
		this.slowRate = ReaperManager.current.Slow_rate;
	}
	public void Speed_normal() {
		this.slowRate = 1;
	}
	/// <summary>
	/// Picks one of 16 sprites, one per 22.5 degrees: 100 degrees gives 4.44, rounded to 4; 350
	/// gives 15.56, rounded to 16, which is 360 degrees and so sprite 0.
	/// </summary>
	protected void Rotate(Vector3 fro, Vector3 to) {
		float ang = ReaperManager.current.CalculateAngle(fro, to);
		if(ang > 360)
			ang -= 360;
		ang /= 22.5f;
		ang = Mathf.Round(ang);
		if(ang > 15) ang = 0;
		rend.sprite = rotates[(int)ang];
	}
}
