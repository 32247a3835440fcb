/*
 * Fire spirits fly to a random building tile from SpiritManager.Tiles_buildingTiles and ask
 * SpiritManager to set it alight, then rest WaitingTime seconds and choose again; with no building
 * tiles they wander.
 */
using UnityEngine;
using System.Collections;

public class Spirit_Fire : Spirit {

	void Awake() {
		rend = GetComponent<SpriteRenderer>();
		aud = GetComponent<AudioSource>();
	}

	public override bool DecideTask() {
		if(SpiritManager.current.Tiles_buildingTiles.Count <= 0) return false;
		return true;
	}

	public override void DecideTarget() {
		int count = SpiritManager.current.Tiles_buildingTiles.Count;
		int pick = Random.Range(0, count);
		Point decide = SpiritManager.current.Tiles_buildingTiles[pick];
		StartCoroutine(Move(decide));
	}

	/// <summary>
	/// The target position is read once and the sprite turned once, at the start of the trip.
	/// </summary>
	IEnumerator Move(Point fire_target) {
		Vector3 targetpos = MapManager.current.getTiles[fire_target.X, fire_target.Y].transform.position;
		Rotate(this.transform.position, targetpos);
		while(true){
			if(this.transform.position != targetpos){
				speed = SpiritManager.current.Speed;
				transform.position = Vector3.MoveTowards(transform.position, targetpos, speed * slowRate * Time.deltaTime);
				yield return 0;
			}
			else break;
		}
		// Arrival does not guarantee a fire: Fire_Arson only ignites building tiles.
		SpiritManager.current.Fire_Arson(fire_target);
		Invoke("startMoveAround", SpiritManager.current.WaitingTime);
	}

	/// <summary>
	/// Pending coroutines and Invokes are cancelled so a pooled spirit does not keep flying or
	/// restart.
	/// </summary>
	public override void Deactivate() {
		SoundManager.current.Sound_efx_inGame_play(ReaperManager.current.getReaper.aud, 9);

		StopAllCoroutines();
		CancelInvoke();

		GameObject effect = EffectManager.current.GetObject(3);
		effect.SetActive(true);
		effect.transform.position = transform.position;

		SpiritManager.current.Fire_Activated.Remove(this.gameObject);
		ObjectPoolManager.current.PoolObject(this.gameObject);
	}
}
