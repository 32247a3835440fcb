/*
 * Minimap icon for a spirit: picks a random sprite for the spirit type, registers itself in
 * UIManager_PlayScene's used list, and returns to the pool when told.
 */
using UnityEngine;

public class SpiritMapObject : MonoBehaviour {
	public Sprite[] spiritImages_evil;
	public Sprite[] spiritImages_fire;
	public Sprite[] spiritImages_water;
	public Sprite[] spiritImages_plague;
	
	UnityEngine.UI.Image rend;

	void Awake () {
		rend = GetComponent<UnityEngine.UI.Image>();
	}
	
	public void DecideSpiritImage (int spiritNum) {
		int index = 0;
		// Type numbers follow decide_whichToSpawn: 0 fire, 1 water, 2 plague, 3 evil; any other
		// number keeps the current sprite but still registers.
		switch(spiritNum) {
		case 0:
			index = Random.Range(0, spiritImages_fire.Length);
			rend.sprite = spiritImages_fire[index];
			break;
		case 1:
			index = Random.Range(0, spiritImages_water.Length);
			rend.sprite = spiritImages_water[index];
			break;
		case 2:
			index = Random.Range(0, spiritImages_plague.Length);
			rend.sprite = spiritImages_plague[index];
			break;
		case 3:
			index = Random.Range(0, spiritImages_evil.Length);
			rend.sprite = spiritImages_evil[index];
			break;
		}
		UIManager_PlayScene.current.spiritmapobject_used.Add(this);
	}

	public void PoolObject() {
		ObjectPoolManager.current.PoolObject(this.gameObject);
	}
}
