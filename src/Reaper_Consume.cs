/*
 * Collects whatever enters the reaper's consume circle: the collider's name gives its pool index,
 * and its layer picks which manager owns it, which is then told to deactivate. The four regular
 * spirit layers add a soul bottle plus a refill request, a human's ghost (SPIRIT_NORMAL) adds a
 * bottle only, and bosses and the golden spirit reward the player inside their own Deactivate.
 */
using UnityEngine;

public class Reaper_Consume : MonoBehaviour {
	public static Reaper_Consume current;

	void Awake() {
		Reaper_Consume.current = this;
	}

	/// <summary>
	/// Reads Consume_bounds only when called, so call it again after that value changes.
	/// </summary>
	public void setRadius(){
		CircleCollider2D cc = GetComponent<CircleCollider2D>();
		cc.radius = ReaperManager.current.Consume_bounds;
	}

	void OnTriggerEnter2D (Collider2D col) {
		int objectNum = ObjectPoolManager.current.object_nameToInt(col.name);
		switch(col.gameObject.layer) {
		case (int)LAYERS.SPIRIT_EVIL:
			SpiritManager.current.getSpirit_Evil[objectNum].Deactivate();
			InterfaceManager.current.Add_soulBottle_stack();
			SpiritCount();
			break;
		case (int)LAYERS.SPIRIT_FIRE:
			SpiritManager.current.getSpirit_Fire[objectNum].Deactivate();
			InterfaceManager.current.Add_soulBottle_stack();
			SpiritCount();
			break;
		case (int)LAYERS.SPIRIT_PLAGUE:
			SpiritManager.current.getSpirit_Plague[objectNum].Deactivate();
			InterfaceManager.current.Add_soulBottle_stack();
			SpiritCount();
			break;
		case (int)LAYERS.SPIRIT_WATER:
			SpiritManager.current.getSpirit_Water[objectNum].Deactivate();
			InterfaceManager.current.Add_soulBottle_stack();
			SpiritCount();
			break;
		case (int)LAYERS.SPIRIT_NORMAL:
			HGManager.current.getHG[objectNum].Disappear();
			InterfaceManager.current.Add_soulBottle_stack();
			break;
		
		case (int)LAYERS.BOSS_EVIL: 
			BossManager.current.boss_evil.Deactivate();
			break;
		case (int)LAYERS.BOSS_FIRE:
			BossManager.current.boss_fire.Deactivate();
			break;
		case (int)LAYERS.BOSS_PLAGUE: 
			BossManager.current.boss_plague.Deactivate();
			break;
		case (int)LAYERS.BOSS_WATER:
			BossManager.current.boss_water.Deactivate();
			break;
		
		case (int)LAYERS.SPIRIT_GOLD:
			Spirit_Gold.current.Deactivate();
			break;

		}
	}

	/// <summary>
	/// Refills stop once EndingManager.final is set.
	/// </summary>
	void SpiritCount() {
		if(!EndingManager.current.final) {
			SpiritManager.current.SummonSpiritByCount();
		}
	}
}
