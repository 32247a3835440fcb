/*
 * Drives one pooled human on the A* grid. InitHuman snaps it to a node, picks its gender and
 * animator, sets its collision layer and records it as living, then DecideTarget requests a path
 * to a random node. OnPathFound runs the FollowPath coroutine, and its end calls StopMove, which
 * either idles or loops back to DecideTarget when the node is not walkable. The flags ifDeath,
 * ifCouple and ifInfected are shared state that the movement entry points check, so setting any of
 * them stops the wander loop. Males touching females may pair, plague, crying and death branch to
 * their own animation states, and Disappear returns the object to the pool.
 */
using UnityEngine;
using System.Collections;

public class HG : MonoBehaviour {

	AudioSource aud;

	/// <summary>
	/// Shared by every movement method: current and target node, the waypoint list and the index
	/// into it.
	/// </summary>
	AstarMovement astar = new AstarMovement();

	Animator anim;

	/// <summary>
	/// Set once death starts; Die returns at once if it is already set, so the population counters
	/// drop only once per human.
	/// </summary>
	bool ifDeath;

	/// <summary>
	/// true means male: it chooses the animator set, the UI counter and the MALE or FEMALE layer.
	/// </summary>
	bool gender;
	bool ifCouple;
	bool ifInfected;

	/// <summary>
	/// Set by Human_cryAndDie and not cleared in this class; afterwards DecideTarget calls Die
	/// instead of wandering, and StopMove and Plagued skip their usual work.
	/// </summary>
	bool ifcryanddie;

	/// <summary>
	/// Number parsed from this object's name by the pool, used as the key to add and remove this
	/// human in SpiritManager's living list.
	/// </summary>
	int human_hg_num;

	/// <summary>
	/// Handle to the running FollowPath so a new path or StopMove can stop the old walk before it
	/// keeps moving the transform.
	/// </summary>
	IEnumerator coroutine_FollowPath;

	public bool IfCouple{
		get { return ifCouple; }
		set { ifCouple = value; }
	}

	public bool IfInfected{
		get { return ifInfected; }
		set { ifInfected = value; }
	}

	void Awake() {
		aud = GetComponent<AudioSource> ();
		anim = GetComponent<Animator> ();
	}

	/// <summary>
	/// Snaps to the world position of the node under curPos, then runs gender, layer and target
	/// setup in that order; setLayer reads gender, so it must come after setGender.
	/// </summary>
	public void InitHuman (Vector3 curPos) {
		astar.currentNode = AstarManager.current.NodeFromWorldPoint (curPos);
		transform.position = astar.currentNode.WorldPosition;

		setGender ();
		setLayer ();

		DecideTarget ();
	}

	/// <summary>
	/// Same as the other overload, but the caller fixes the gender instead of it being rolled.
	/// </summary>
	public void InitHuman (Vector3 curPos, bool initgender) {
		astar.currentNode = AstarManager.current.NodeFromWorldPoint (curPos);
		transform.position = astar.currentNode.WorldPosition;

		setGender (initgender);
		setLayer ();

		DecideTarget ();
	}

	void setGender () {

		ifDeath = false;

		ifCouple = false;
		ifInfected = false;
		

		// Random.Range(0, 100) returns 0 to 99, so with GenderProb 50 the values 0 to 49 give a
		// male: a 50% chance.
		int ran = Random.Range (0, 100);
		int num = 0;
		if (ran < HGManager.current.GenderProb) {
			gender = true;
			// The integer Random.Range excludes the array length, so num is a valid index whenever
			// the array is not empty.
			num = Random.Range (0, HGManager.current.MaleAnimators.Length);
			anim.runtimeAnimatorController = HGManager.current.MaleAnimators [num];

			InterfaceManager.current.Add_male_num ();
		} else {
			gender = false;
			num = Random.Range (0, HGManager.current.FemaleAnimators.Length);
			anim.runtimeAnimatorController = HGManager.current.FemaleAnimators [num];

			InterfaceManager.current.Add_female_num ();
		}

		if (TutorialManager_PlayScene.ifTutorial) {
			TutorialManager_PlayScene.current.CheckPopulation ();
		}
	}

	/// <summary>
	/// Like setGender() but with the gender given; there is no random roll.
	/// </summary>
	void setGender (bool initgender) {

		ifDeath = false;

		ifCouple = false;
		ifInfected = false;

		int num = 0;
		if (initgender) {
			gender = true;
			num = Random.Range (0, HGManager.current.MaleAnimators.Length);
			anim.runtimeAnimatorController = HGManager.current.MaleAnimators [num];

			InterfaceManager.current.Add_male_num ();
		} else {
			gender = false;
			num = Random.Range (0, HGManager.current.FemaleAnimators.Length);
			anim.runtimeAnimatorController = HGManager.current.FemaleAnimators [num];

			InterfaceManager.current.Add_female_num ();
		}

		if (TutorialManager_PlayScene.ifTutorial) {
			TutorialManager_PlayScene.current.CheckPopulation ();
		}
	}

	void setLayer () {

		if (gender) {
			gameObject.layer = (int)LAYERS.MALE;
		} else {
			gameObject.layer = (int)LAYERS.FEMALE;
		}

		human_hg_num = ObjectPoolManager.current.object_nameToInt (this.name);
		SpiritManager.current.Human_livingOnes.Add (human_hg_num);
	}

	/// <summary>
	/// On a walkable node it asks for a path to another random node, and the answer arrives later
	/// through OnPathFound; on a non-walkable node it walks by EscapeBuilding instead.
	/// </summary>
	void DecideTarget () {

		if (ifcryanddie) {
			Die ();
			return;
		}

		astar.currentNode = AstarManager.current.NodeFromWorldPoint (this.transform.position);
		if (astar.currentNode.walkable) {
			astar.targetNode = getRandomNode ();
			PathRequestManager.RequestPath (astar.currentNode.WorldPosition, astar.targetNode.WorldPosition, OnPathFound);
		} else {
			EscapeBuilding ();
		}
	}

	/// <summary>
	/// Keeps drawing until the node differs from the current one, so the requested path is never to
	/// the node the human already stands on.
	/// </summary>
	Node getRandomNode () {
		Node randomNode;
		do {
			randomNode = AstarManager.current.getRandomNode ();
		} while (randomNode.isEqual (astar.currentNode));
		return randomNode;
	}

	/// <summary>
	/// The request ends at destination itself, while targetNode, which OnPathFound appends as the
	/// last waypoint, is the node under destination.
	/// </summary>
	public void SetTarget (Vector3 destination) {
		astar.currentNode = AstarManager.current.NodeFromWorldPoint (this.transform.position);
		astar.targetNode = AstarManager.current.NodeFromWorldPoint (destination);
		PathRequestManager.RequestPath (astar.currentNode.WorldPosition, destination, OnPathFound);
	}
	
	/// <summary>
	/// Dropped once the human is dead, paired or infected, so a late answer cannot restart
	/// movement. On success the target node's position is appended as the final waypoint; on
	/// failure it picks a new random target, or dies if EndingManager reports the game is no longer
	/// running.
	/// </summary>
	public void OnPathFound(Vector3[] newPath, bool pathSuccessful) {

		if (ifDeath || ifCouple || ifInfected) return;
		// Stops the earlier walk first so it does not keep moving the transform alongside the new
		// one.
		if (coroutine_FollowPath != null) StopCoroutine (coroutine_FollowPath);

		if (pathSuccessful) {
			astar.path = new System.Collections.Generic.List<Vector3> (newPath);
			astar.path.Add (astar.targetNode.WorldPosition);

			coroutine_FollowPath = FollowPath ();
			StartCoroutine (coroutine_FollowPath);
		} else {

			if (!EndingManager.current.notend) { 
				Die ();
				return;
			}

			DecideTarget ();
		}
	}

	/// <summary>
	/// Walks straight to the tile's corner node, the one with the smallest grid indices, without
	/// pathfinding: with gridCount_TileEdge 4 and gridX 10, cornerX = 10 - 10 % 4 = 8.
	/// </summary>
	void EscapeBuilding () {

		if(ifDeath || ifCouple || ifInfected) return;

		int cornerX = (astar.currentNode.gridX - astar.currentNode.gridX % AstarManager.current.gridCount_TileEdge);
		int cornerY = (astar.currentNode.gridY - astar.currentNode.gridY % AstarManager.current.gridCount_TileEdge);

		astar.targetNode = AstarManager.current.Grid [cornerX, cornerY];
		// Replaces the whole path, so FollowPath has exactly one waypoint.
		astar.path.Clear ();
		astar.path.Add (astar.targetNode.worldPosition);

		coroutine_FollowPath = FollowPath ();
		StartCoroutine (coroutine_FollowPath);
	}

	/// <summary>
	/// Moves toward each waypoint at Speed units per second of scaled time; arrival is tested by
	/// exact equality, which MoveTowards reaches because it lands on the target once within one
	/// step. After the last waypoint it calls StopMove, which may choose a new target.
	/// </summary>
	IEnumerator FollowPath() {
		
		setAnimState (0);

		astar.targetIndex = 0;
		Vector3 currentWaypoint = astar.path [0];
		// Faces the first waypoint before moving; later turns are computed between consecutive
		// waypoints.
		float angle = AstarManager.current.getRotateAngle (transform.position, currentWaypoint);
		Rotate (angle);

		while (true) {
			if (transform.position == currentWaypoint) {
				astar.targetIndex++;
				if (astar.targetIndex >= astar.path.Count) {
					StopMove ();
					yield break;
				}

				Vector3 nextWaypoint = astar.path [astar.targetIndex];
				angle = AstarManager.current.getRotateAngle (currentWaypoint, nextWaypoint);
				Rotate (angle);

				currentWaypoint = nextWaypoint;
			}

			transform.position = Vector3.MoveTowards(transform.position, currentWaypoint, HGManager.current.Speed * Time.deltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// Halts the walk and re-reads the node under the human. When halted for an ending or for
	/// crying, or when dead, paired or infected, it does nothing more; otherwise it sets state 1 on
	/// a walkable node or calls DecideTarget.
	/// </summary>
	public void StopMove(bool ending_no8 = false){
		
		if(coroutine_FollowPath != null) StopCoroutine (coroutine_FollowPath);
		astar.targetIndex = 0;
		astar.currentNode = AstarManager.current.NodeFromWorldPoint (this.transform.position);

		if(ending_no8 || ifcryanddie) return;

		if (ifDeath || ifCouple || ifInfected) return;

		if (astar.currentNode.walkable)
			setAnimState (1);
		else
			DecideTarget ();
	}

	public void Rotate (float angle) {
		// Converts radians to degrees for the animator: pi/2 becomes 90.
		anim.SetFloat("angle", angle * 180/Mathf.PI);
	}

	public void setAnimState(int state){
		anim.SetInteger ("state", state);
	}
    	
	/// <summary>
	/// Takes a couple object from the pool and passes it both humans' pool numbers; Stop first
	/// halts this human's coroutines and hides its extra children.
	/// </summary>
	void BecomeCouple (GameObject wife) {

		GameObject go = ObjectPoolManager.current.GetObject ((int)LAYERS.COUPLE);
		go.SetActive (true);

		int Coupleid = ObjectPoolManager.current.object_nameToInt(go.name);
		int manNum = ObjectPoolManager.current.object_nameToInt (this.gameObject.name);
		int womanNum = ObjectPoolManager.current.object_nameToInt (wife.name);
		Stop ();

		HGManager.current.getCouple [Coupleid].Init (manNum, womanNum);
	}

	/// <summary>
	/// Sets state 2, attaches a pooled effect as a child, clears the couple flag and restores the
	/// gender layer; movement is not restarted here.
	/// </summary>
	public void BecomeSolo () {
		
		setAnimState (2);

		GameObject soloEffect = EffectManager.current.GetObject(9);
		soloEffect.SetActive (true);
		soloEffect.transform.position = transform.position + Vector3.up * 0.1f;
		soloEffect.transform.SetParent (this.transform);

		this.ifCouple = false;

		if (gender) {
			this.gameObject.layer = (int)LAYERS.MALE;
		}else{
			this.gameObject.layer = (int)LAYERS.FEMALE;
		}
	}

	/// <summary>
	/// water selects death state 5 instead of 4. StopMove runs while ifDeath is still false, so it
	/// may request a path, but that answer is dropped by OnPathFound once ifDeath is set below.
	/// </summary>
	public void Die(bool water = false) {

		if (ifDeath) return;

		StopMove ();
		ifInfected = false;

		ifDeath = true;
		if (ifCouple) {
			// A paired human finds its couple through its parent's pool number, so it has to be
			// parented to the couple object when this runs.
			int coupleNum = ObjectPoolManager.current.object_nameToInt (transform.parent.name);
			HGManager.current.getCouple [coupleNum].Couple_break (this);
		}

		if (gender) {
			InterfaceManager.current.De_male_num ();
		} else {
			InterfaceManager.current.De_female_num ();
		}

		EndingManager.current.CheckEnding_PeopleDie ();

		gameObject.layer = (int)LAYERS.HUMAN;

		SpiritManager.current.Human_livingOnes.Remove (human_hg_num);

		if (water) {
			setAnimState (5);
		} else {
			setAnimState (4);
		}
	}

	/// <summary>
	/// Any later DecideTarget call then calls Die; StopMove here returns before choosing a target
	/// because ifcryanddie is already set.
	/// </summary>
	public void Human_cryAndDie () {
		if (ifDeath) return;

		ifcryanddie = true;
		StopMove ();
		setAnimState (2);
	}

	/// <summary>
	/// A human still alive is taken off the living list here, since Die has not done it.
	/// CancelInvoke clears a pending Disappear scheduled by StartGhost before the object goes back
	/// to the pool.
	/// </summary>
	public void Disappear () {

		if (!ifDeath) {
			SpiritManager.current.Human_livingOnes.Remove (human_hg_num);
		}

		if (gameObject.layer == (int)LAYERS.SPIRIT_NORMAL) {
			GameObject die_effect = EffectManager.current.GetObject (3);
			die_effect.SetActive (true);
			die_effect.transform.position = this.transform.position;
		}

		gameObject.layer = (int)LAYERS.HUMAN;
		CancelInvoke ();
		ObjectPoolManager.current.PoolObject (this.gameObject);
	}

	/// <summary>
	/// The ifInfected check stops a second Plagued from starting, since Plagued sets the flag at
	/// once.
	/// </summary>
	public void MakePlagued() {

		if (ifInfected) return;

		StartCoroutine (Plagued ());
	}

	/// <summary>
	/// Counts whole seconds while the human stays infected or the game is no longer running: with
	/// Resist_Plague 20 the loop waits 21 times (timer 0 through 20), then the human dies. If
	/// ifInfected is cleared meanwhile, it restores the gender layer, removes the effect and
	/// resumes wandering.
	/// </summary>
	IEnumerator Plagued () {
		
		if (!ifcryanddie) {
			int timer = 0;
			ifInfected = true;
			gameObject.layer = (int)LAYERS.INFECTED;
			StopMove ();
			setAnimState (3);

			GameObject eff = EffectManager.current.GetObject (2);
			eff.SetActive (true);
			eff.transform.position = transform.position + Vector3.up * 0.8f;
			eff.transform.SetParent (this.transform);

			while (timer <= HGManager.current.Resist_Plague) {

				if (ifInfected || !EndingManager.current.notend) {
					timer++;
					yield return new WaitForSeconds (1);
				} else {
					if (gender) {
						gameObject.layer = (int)LAYERS.MALE;
					} else {
						gameObject.layer = (int)LAYERS.FEMALE;
					}

					EffectManager.current.PoolObject (eff);

					DecideTarget ();
					yield break;
				}
			}

			EffectManager.current.PoolObject (eff);
			Die ();
		}
	}

	public void StartGhost_Building () {
		// The ghost of one who died in the house: a pooled HG never placed has no human_hg_num of its
		// own, so it must not take human 0 off the living list when it disappears.
		ifDeath = true;
		anim.SetTrigger ("building");
		StartGhost ();
	}

	void OnTriggerEnter2D (Collider2D col){

		// Only a free, healthy male in a running game reacts, and only to a collider on the FEMALE
		// layer; JudgeCouple then rolls the chance, so a pairing is started only from the male's
		// side.
		if (ifDeath) return;

		if (gender) {
			if (!ifCouple) {
				if (!ifInfected) {
					if (EndingManager.current.notend) {
						if (col.gameObject.layer == (int)LAYERS.FEMALE) {
							if (HGManager.current.JudgeCouple ()) {
								BecomeCouple (col.gameObject);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Deactivates every child from index 1 onward and stops all coroutines, FollowPath and Plagued
	/// included.
	/// </summary>
	public void Stop(){
		if (transform.childCount > 1) {
			for (int i = 1; i < transform.childCount; i++) {
				transform.GetChild (i).gameObject.SetActive (false);
			}
		}
		StopAllCoroutines ();
	}

	/// <summary>
	/// Plays the spirit effect and sound, sets state 6 and the SPIRIT_NORMAL layer, then schedules
	/// Disappear after Spirit_normal_disappearTime seconds.
	/// </summary>
	void StartGhost () {
		
		GameObject sp_effect = EffectManager.current.GetObject(0);
		sp_effect.SetActive (true);
		sp_effect.transform.position = this.transform.position;

		SoundManager.current.Sound_efx_inGame_play (aud, 6);

		this.setAnimState (6);

		gameObject.layer = (int)LAYERS.SPIRIT_NORMAL;
		Invoke ("Disappear", HGManager.current.Spirit_normal_disappearTime);
	}
}
