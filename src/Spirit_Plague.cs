/*
 * Plague spirits never pick a target and only wander; their effect comes from contact, where a
 * roll in SpiritManager.Plague_Infect can plague a human, whose index is remembered so collecting
 * the spirit clears IfInfected on everyone it infected.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spirit_Plague : Spirit {
	/// <summary>
	/// Indices into HGManager.getHG for every human this spirit has infected.
	/// </summary>
	List<int> plague_infestedHuman = new List<int>();

	void Awake() {
		rend = GetComponent<SpriteRenderer>();
		aud = GetComponent<AudioSource>();
	}

	public override bool DecideTask() {
		return false;
	}
	public override void DecideTarget() {

	}

	public override void Deactivate() {
		SoundManager.current.Sound_efx_inGame_play(ReaperManager.current.getReaper.aud, 9);
		for(int i=0; i<plague_infestedHuman.Count; i++)
			HGManager.current.getHG[plague_infestedHuman[i]].IfInfected = false;
		plague_infestedHuman.Clear();

		GameObject effect = EffectManager.current.GetObject(3);
		effect.SetActive(true);
		effect.transform.position = transform.position;
		
		SpiritManager.current.Plague_Activated.Remove(this.gameObject);
		ObjectPoolManager.current.PoolObject(this.gameObject);
	}

	/// <summary>
	/// Men and women are infected directly; in a couple the Couple in the parent is broken first,
	/// and only when the roll succeeds.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.layer == (int)LAYERS.MALE || col.gameObject.layer == (int)LAYERS.FEMALE){
			if(SpiritManager.current.Plague_Infect()) {
				int objectNum = ObjectPoolManager.current.object_nameToInt(col.name);
				HGManager.current.getHG[objectNum].MakePlagued();
				plague_infestedHuman.Add(objectNum);
			}
		}
		else if (col.gameObject.layer == (int)LAYERS.COUPLE && SpiritManager.current.Plague_Infect()) {
			Couple cp = col.GetComponentInParent<Couple>();
			cp.Couple_break();

			int objectNum = ObjectPoolManager.current.object_nameToInt(col.name);
			HGManager.current.getHG[objectNum].MakePlagued();
			plague_infestedHuman.Add(objectNum);
		}
	}
}
