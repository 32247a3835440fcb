/*
 * Owns the regular spirits: it keeps each type's pooled components in index order, tracks which
 * are out on the map, and spawns new ones either on a timer per spawn point or, once the timed
 * phase ends, in bursts at cracks whenever one is collected. It also holds the tuning values
 * spirits read each frame (speed, wait, kill and infect odds, spawn weights) and the target lists
 * they pick from: living humans, building tiles and lakes. Spirits call back into it to decide
 * whether a kill, infection or arson succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpiritManager : MonoBehaviour {

	public static SpiritManager current;

	/// <summary>
	/// Every lookup indexes these lists by the number object_nameToInt gives for an object's name,
	/// so entry i must belong to the pooled object numbered i.
	/// </summary>
	List<Spirit_Evil> list_Spirit_Evil = new List<Spirit_Evil>();
	List<Spirit_Fire> list_Spirit_Fire = new List<Spirit_Fire>();
	List<Spirit_Plague> list_Spirit_Plague = new List<Spirit_Plague>();
	List<Spirit_Water> list_Spirit_Water = new List<Spirit_Water>();
	List<SpiritMapObject> spiritmapobject = new List<SpiritMapObject>();
	
	public Lake[] lakes_lake;
	List<Vector3> CrackOpenedPos;

	/// <summary>
	/// speed is read by every moving spirit each frame; waitingtime is the pause between a spirit's
	/// tasks; the two probabilities are weighed against human resistance in Evil_Kill and
	/// Plague_Infect; spawntime is the seconds between timed spawns.
	/// </summary>
	float speed = 1;
	float waitingtime = 5;
	int evil_killprob = 50;
	int plague_infectprob = 50;
	int spawntime = 15;

	List<Point> tiles_buildingTiles = new List<Point>();
	public List<int> human_livingOnes = new List<int>();
	public List<int> couple_activated = new List<int>();

	/// <summary>
	/// Relative spawn weights, not percentages: decide_whichToSpawn rolls against their sum.
	/// </summary>
	int evil_prob = 25, fire_prob = 25, plague_prob = 25, water_prob = 25;

	/// <summary>
	/// The spirits currently out on the map; each Deactivate removes its own object, and
	/// CountAllSpirits sums the four counts.
	/// </summary>
	public List<GameObject> Evil_Activated = new List<GameObject>();
	public List<GameObject> Fire_Activated = new List<GameObject>();
	public List<GameObject> Plague_Activated = new List<GameObject>();
	public List<GameObject> Water_Activated = new List<GameObject>();

	void Awake () {
		SpiritManager.current = this;
	}

	public List<Spirit_Evil> getSpirit_Evil {
		get { return this.list_Spirit_Evil; }
	}
	
	public List<Spirit_Fire> getSpirit_Fire {
		get { return this.list_Spirit_Fire; }
	}
	
	public List<Spirit_Plague> getSpirit_Plague {
		get { return this.list_Spirit_Plague; }
	}
	
	public List<Spirit_Water> getSpirit_Water {
		get { return this.list_Spirit_Water; }
	}

	public List<SpiritMapObject> Spiritmapobject{
		get{ return this.spiritmapobject;}
	}

	public float Speed {
		get { return this.speed; }
		set { this.speed = value; }
	}
	
	public float WaitingTime {
		get { return this.waitingtime; }
		set { this.waitingtime = value; }
	}
	
	public int Evil_KillProb {
		get { return this.evil_killprob; }
		set { this.evil_killprob = value; }
	}
	
	public int Plague_InfectProb {
		get { return this.plague_infectprob; }
		set { this.plague_infectprob = value; }
	}
	
	public int SpawnTime {
		get { return this.spawntime; }
		set { this.spawntime = value; }
	}

	public List<Point> Tiles_buildingTiles{
		get{ return this.tiles_buildingTiles;}
	}

	public List<int> Human_livingOnes {
		get { return this.human_livingOnes; }
	}

	public List<int> Couple_activated {
		get { return this.couple_activated; }
	}

	public int Evil_Prob {
		get { return this.evil_prob; }
		set { this.evil_prob = value; }
	}

	public int Fire_Prob {
		get { return this.fire_prob; }
		set { this.fire_prob = value; }
	}

	public int Plague_Prob {
		get { return this.plague_prob; }
		set { this.plague_prob = value; }
	}

	public int Water_Prob {
		get { return this.water_prob; }
		set { this.water_prob = value; }
	}

	public void add_Spirit_Fire(Spirit_Fire spiritFire) {
		list_Spirit_Fire.Add(spiritFire);
	}

	public void add_Spirit_Water(Spirit_Water spiritWater) {
		list_Spirit_Water.Add(spiritWater);
	}

	public void add_Spirit_Plague(Spirit_Plague spiritPlague) {
		list_Spirit_Plague.Add(spiritPlague);
	}

	public void add_Spirit_Evil(Spirit_Evil spiritEvil) {
		list_Spirit_Evil.Add(spiritEvil);
	}

	/// <summary>
	/// With all weights at 25 the sum is 100 and r runs 0 to 99, so 0-24 gives fire (0), 25-49
	/// water (1), 50-74 plague (2) and 75-99 evil (3). If every weight is 0, r is 0 and evil is
	/// chosen.
	/// </summary>
	int decide_whichToSpawn() {
		int sum = fire_prob + water_prob + plague_prob + evil_prob;
		int r = Random.Range(0, sum);
		if(r < fire_prob) return 0;
		else if (r < fire_prob + water_prob) return 1;
		else if (r < fire_prob + water_prob + plague_prob) return 2;
		else return 3;
	}

	/// <summary>
	/// One loop per spawn point: it waits spawntime first, then spawns and reports the spawn to the
	/// tutorial every spawntime seconds until EndingManager.notend turns false. Stop ends every
	/// loop at once.
	/// </summary>
	public IEnumerator Spawn(Vector3 spawnPoint) {
		yield return new WaitForSeconds(spawntime);
		while(true){
			if(EndingManager.current.notend){
				SpawnExecute(spawnPoint);
				TutorialManager_PlayScene.current.CheckAction((int)TutorialManager_PlayScene.Action.spawnSpirit);
				yield return new WaitForSeconds(spawntime);
			}
			else break;
		}
	}

	void SpawnExecute(Vector3 spawnPoint) {
		int decideType = decide_whichToSpawn();
		int poolType = 0;
		switch(decideType) {
		case 0:
			poolType = (int)LAYERS.SPIRIT_FIRE;
			break;
		case 1:
			poolType = (int)LAYERS.SPIRIT_WATER;
			break;
		case 2:
			poolType = (int)LAYERS.SPIRIT_PLAGUE;
			break;
		case 3:
			poolType = (int)LAYERS.SPIRIT_EVIL;
			break;
		}
		GameObject go = ObjectPoolManager.current.GetObject(poolType);
		go.transform.position = spawnPoint;
		// Activated before startMoveAround, which only starts a wander coroutine on an active
		// object.
		go.SetActive(true);
		int objectNum = ObjectPoolManager.current.object_nameToInt(go.name);
		switch(decideType) {
		case 0:
			list_Spirit_Fire[objectNum].startMoveAround();
			Fire_Activated.Add(go);
			break;
		case 1:
			list_Spirit_Water[objectNum].startMoveAround();
			Water_Activated.Add(go);
			break;
		case 2:
			list_Spirit_Plague[objectNum].startMoveAround();
			Plague_Activated.Add(go);
			break;
		case 3:
			list_Spirit_Evil[objectNum].startMoveAround();
			Evil_Activated.Add(go);
			break;
		}
	}

	/// <summary>
	/// Chance is killprob / (resistance + killprob): with both at 50, Random.Range(0, 100) is below
	/// 50 half the time; with zero resistance it always kills.
	/// </summary>
	public bool Evil_Kill() {
		if(Random.Range(0, HGManager.current.Resist_Evil + evil_killprob) < evil_killprob) return true;
		else return false;
	}

	/// <summary>
	/// Same rule, with plague_infectprob against HGManager.Resist_Plague.
	/// </summary>
	public bool Plague_Infect() {
		if(Random.Range(0, HGManager.current.Resist_Plague + plague_infectprob) < plague_infectprob) return true;
		else return false;
	}

	/// <summary>
	/// Only building tiles catch fire; a spirit reaching any other tile does nothing.
	/// </summary>
	public void Fire_Arson(Point target_point) {
		if(MapManager.current.getTiles[target_point.X, target_point.Y].Type == (int)TILETYPE.BUILDING) MapManager.current.getTiles[target_point.X, target_point.Y].Fire();
	}

	public void Stop () {
		StopAllCoroutines();
	}

	int CountAllSpirits() {
		return (Fire_Activated.Count + Water_Activated.Count + Plague_Activated.Count + Evil_Activated.Count);
	}

	/// <summary>
	/// Must run before SummonSpiritByCount, since getRandomCrackPos picks from this list; cracks
	/// that are openable or already open both count.
	/// </summary>
	public void getCrackOpenedPos(Crack[] cracks){
		CrackOpenedPos = new List<Vector3>();
		for(int i=0; i<cracks.Length; i++){
			if(cracks[i].OpenAble || cracks[i].Opened)
				CrackOpenedPos.Add(cracks[i].transform.position);
		}
	}

	Vector3 getRandomCrackPos(){
		int pick = Random.Range(0, CrackOpenedPos.Count);
		return CrackOpenedPos[pick];
	}

	/// <summary>
	/// Only acts after EndingManager.notend is false, when the timed Spawn loops have stopped; each
	/// call starts its own refill coroutine.
	/// </summary>
	public void SummonSpiritByCount() {
		if(!EndingManager.current.notend)
			StartCoroutine(SummonSpiritByCount_Coroutine());
	}

	/// <summary>
	/// Spawns at a random crack every half second and stops once 40 or more spirits are out; it
	/// always spawns at least once, so the count can pass 40 when already at or above it.
	/// </summary>
	IEnumerator SummonSpiritByCount_Coroutine() {
		while(true){
			SpawnExecute(getRandomCrackPos());
			if(CountAllSpirits() >= 40) break;
			yield return new WaitForSeconds(0.5f);
		}
	}
}
