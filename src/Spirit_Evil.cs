/*
 * Evil spirits chase a random living human, picked by index from SpiritManager.Human_livingOnes,
 * and may kill them on contact; with nobody alive they just wander like the other spirits.
 */
using UnityEngine;
using System.Collections;

public class Spirit_Evil : Spirit {
	bool follow;

	public override bool DecideTask() {
		if(SpiritManager.current.Human_livingOnes.Count <= 0) return false;
		return true;
	}

	/// <summary>
	/// follow is set before the chase starts; contact clears it, which ends the Move loop and
	/// schedules the next task.
	/// </summary>
	public override void DecideTarget() {
		follow = true;
		int count = SpiritManager.current.Human_livingOnes.Count;
		int pick = Random.Range(0, count);
		int decide = SpiritManager.current.Human_livingOnes[pick];
		StartCoroutine(Move(decide));
	}

	/// <summary>
	/// The victim's position is re-read every frame, so the spirit tracks a moving target; it stops
	/// on contact or when it lands exactly on the victim.
	/// </summary>
	IEnumerator Move(int victim_num) {
		Transform victim_transform = HGManager.current.getHG[victim_num].transform;
		while(follow){
			if(this.transform.position != victim_transform.position){
				speed = SpiritManager.current.Speed;

				Rotate(this.transform.position, victim_transform.position);

				transform.position = Vector3.MoveTowards(transform.position, victim_transform.position, speed * slowRate * Time.deltaTime);
				yield return 0;
			}
			else break;
		}
		Invoke("startMoveAround", SpiritManager.current.WaitingTime);
	}

	/// <summary>
	/// Stopping coroutines and pending Invokes first keeps a pooled spirit from resuming a chase or
	/// wander.
	/// </summary>
	public override void Deactivate() {
		StopAllCoroutines();
		CancelInvoke();

		GameObject effect = EffectManager.current.GetObject(3);
		effect.SetActive(true);
		effect.transform.position = transform.position;
		SoundManager.current.Sound_efx_inGame_play(ReaperManager.current.getReaper.aud, 9);

		SpiritManager.current.Evil_Activated.Remove(this.gameObject);
		ObjectPoolManager.current.PoolObject(this.gameObject);
	}

	/// <summary>
	/// Men, women, couples and the infected end the chase whether or not the kill roll succeeds; a successful
	/// roll plays effect 5 on the victim and calls Die(false).
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.layer == (int)LAYERS.MALE || col.gameObject.layer == (int)LAYERS.FEMALE || col.gameObject.layer == (int)LAYERS.COUPLE || col.gameObject.layer == (int)LAYERS.INFECTED){
			if(SpiritManager.current.Evil_Kill()){
				GameObject effect = EffectManager.current.GetObject(5);
				effect.SetActive(true);
				effect.transform.position = col.transform.position;
				int objectNum = ObjectPoolManager.current.object_nameToInt(col.name);
				HGManager.current.getHG[objectNum].Die(false);
			}
			follow = false;
		}
	}

	void Awake(){
		rend = GetComponent<SpriteRenderer>();
		aud = GetComponent<AudioSource>();
	}
}
