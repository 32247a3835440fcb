/*
 * Water spirits always head for a random lake from SpiritManager.lakes_lake, settle next to it and
 * call AddSpirit; unlike the other spirits they never schedule another task, so they stay until
 * collected, when RemoveSpirit is called on the same lake if it got there.
 */
using UnityEngine;
using System.Collections;

public class Spirit_Water : Spirit {
	/// <summary>
	/// Index of the chosen lake, kept so Deactivate can find it again.
	/// </summary>
	int water_lakeNum;
	/// <summary>
	/// Whether it has reached that lake and called AddSpirit there.
	/// </summary>
	bool water_arrived;
	void Awake() {
		rend = GetComponent<SpriteRenderer>();
		aud = GetComponent<AudioSource>();
	}

	public override bool DecideTask() {
		return true;
	}
	public override void DecideTarget() {
		water_arrived = false;
		water_lakeNum = Random.Range(0, SpiritManager.current.lakes_lake.Length);
		Lake decide = SpiritManager.current.lakes_lake[water_lakeNum];
		StartCoroutine(Move(decide));
	}

	IEnumerator Move(Lake lake_target) {
		// The integer Random.Range excludes its upper bound, so each component is -1 or 0; the
		// offset is (0,0), (-0.5,0), (0,-0.5) or about (-0.35,-0.35).
		Vector3 targetpos = lake_target.transform.position + new Vector3(Random.Range(-1, 1), Random.Range(-1, 1), 0).normalized * 0.5f;
		Rotate(this.transform.position, targetpos);
		while(true){
			if(this.transform.position != targetpos){
				speed = SpiritManager.current.Speed;
				transform.position = Vector3.MoveTowards(transform.position, targetpos, speed * slowRate * Time.deltaTime);
				yield return 0;
			}
			else break;
		}
		lake_target.AddSpirit();
		water_arrived = true;
	}

	public override void Deactivate() {
		SoundManager.current.Sound_efx_inGame_play(ReaperManager.current.getReaper.aud, 9);
		if(water_arrived) SpiritManager.current.lakes_lake[water_lakeNum].RemoveSpirit();

		GameObject effect = EffectManager.current.GetObject(3);
		effect.SetActive(true);
		effect.transform.position = transform.position;
		
		SpiritManager.current.Water_Activated.Remove(this.gameObject);
		ObjectPoolManager.current.PoolObject(this.gameObject);
	}
}
