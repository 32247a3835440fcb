/*
 * Slows regular spirits while they are inside the reaper's slow circle and restores them when they
 * leave, using the same spirit layers and name-to-index lookup as Reaper_Consume.
 */
using UnityEngine;

public class Reaper_Slow : MonoBehaviour {
	/// <summary>
	/// The radius comes from Slow_bounds once at Start; later changes to that value do not resize
	/// the circle.
	/// </summary>
	void Start() {
		CircleCollider2D cc = GetComponent<CircleCollider2D>();
		cc.radius = ReaperManager.current.Slow_bounds;
	}
	void OnTriggerEnter2D (Collider2D col) {
		switch(col.gameObject.layer) {
		case (int)LAYERS.SPIRIT_EVIL:
			int objectNum_evil = ObjectPoolManager.current.object_nameToInt(col.name);
			SpiritManager.current.getSpirit_Evil[objectNum_evil].Speed_slow();
			break;
		case (int)LAYERS.SPIRIT_FIRE:
			int objectNum_fire = ObjectPoolManager.current.object_nameToInt(col.name);
			SpiritManager.current.getSpirit_Fire[objectNum_fire].Speed_slow();
			break;
		case (int)LAYERS.SPIRIT_PLAGUE:
			int objectNum_plague = ObjectPoolManager.current.object_nameToInt(col.name);
			SpiritManager.current.getSpirit_Plague[objectNum_plague].Speed_slow();
			break;
		case (int)LAYERS.SPIRIT_WATER:
			int objectNum_water = ObjectPoolManager.current.object_nameToInt(col.name);
			SpiritManager.current.getSpirit_Water[objectNum_water].Speed_slow();
			break;
		}
	}
	/// <summary>
	/// Exit sets slowRate back to 1 outright, so the spirit moves at the shared SpiritManager speed
	/// again from the next frame.
	/// </summary>
	void OnTriggerExit2D (Collider2D col) {
		switch(col.gameObject.layer) {
		case (int)LAYERS.SPIRIT_EVIL:
			int objectNum_evil = ObjectPoolManager.current.object_nameToInt(col.name);
			SpiritManager.current.getSpirit_Evil[objectNum_evil].Speed_normal();
			break;
		case (int)LAYERS.SPIRIT_FIRE:
			int objectNum_fire = ObjectPoolManager.current.object_nameToInt(col.name);
			SpiritManager.current.getSpirit_Fire[objectNum_fire].Speed_normal();
			break;
		case (int)LAYERS.SPIRIT_PLAGUE:
			int objectNum_plague = ObjectPoolManager.current.object_nameToInt(col.name);
			SpiritManager.current.getSpirit_Plague[objectNum_plague].Speed_normal();
			break;
		case (int)LAYERS.SPIRIT_WATER:
			int objectNum_water = ObjectPoolManager.current.object_nameToInt(col.name);
			SpiritManager.current.getSpirit_Water[objectNum_water].Speed_normal();
			break;
		}
	}

}
