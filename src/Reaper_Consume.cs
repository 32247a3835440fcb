/*
 * Collects whatever enters the reaper's consume circle: the collider's name gives its pool index,
 * and its layer picks which manager owns it, which is then told to deactivate. Layers 14 to 17 are
 * the four regular spirit types and add a soul bottle plus a refill request, layer 13 adds a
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
		case 14:
			SpiritManager.current.getSpirit_Evil[objectNum].Deactivate();
			InterfaceManager.current.Add_soulBottle_stack();
			SpiritCount();
			break;
		case 15:
			SpiritManager.current.getSpirit_Fire[objectNum].Deactivate();
			InterfaceManager.current.Add_soulBottle_stack();
			SpiritCount();
			break;
		case 16:
			SpiritManager.current.getSpirit_Plague[objectNum].Deactivate();
			InterfaceManager.current.Add_soulBottle_stack();
			SpiritCount();
			break;
		case 17:
			SpiritManager.current.getSpirit_Water[objectNum].Deactivate();
			InterfaceManager.current.Add_soulBottle_stack();
			SpiritCount();
			break;
		case 13:
			HGManager.current.getHG[objectNum].Disappear();
			InterfaceManager.current.Add_soulBottle_stack();
			break;
		
		case 18: 
			BossManager.current.boss_evil.Deactivate();
			break;
		case 19:
			BossManager.current.boss_fire.Deactivate();
			break;
		case 20: 
			BossManager.current.boss_plague.Deactivate();
			break;
		case 21:
			BossManager.current.boss_water.Deactivate();
			break;
		
		case 26:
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
