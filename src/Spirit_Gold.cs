/*
 * Drives the single golden spirit, which appears at a random spot near the map, runs from the
 * reaper while detected, and fades out and teleports once it has run too long.
 * Spirit_Gold_Detection sets Detected and calls Move; escape_timer keeps counting across
 * successive escapes and is reset only when Move finds detection lost or after a teleport. Each
 * appearance levels it up, and collecting it pays a larger reward and brings it back after
 * spawnTime seconds.
 */
using UnityEngine;
using System.Collections;

public class Spirit_Gold : MonoBehaviour {
	
	public static Spirit_Gold current;

	float teleport_time = 4.5f;
	float speed = 1.9f;
	
	int level = 0;
	int spawnTime = 60;
	float escape_timer;
	
	bool detected = false;
	Transform reaper_transform;
	Animator anim;
	SpriteRenderer rend;
	CircleCollider2D detection_collider;

	/// <summary>
	/// Hides itself right away and stays hidden until StartGold, which does nothing during the
	/// tutorial.
	/// </summary>
	void Awake () {
		current = this;
		anim = GetComponent<Animator>();
		rend = GetComponent<SpriteRenderer>();
		detection_collider = transform.GetChild(1).GetComponent<CircleCollider2D>();
		gameObject.SetActive(false);
	}
	public bool Detected {
		set { detected = value; }
	}
	public int Level {
		get { return level; }
	}

	public void StartGold(){
		if(!TutorialManager_PlayScene.ifTutorial){
			reaper_transform = ReaperManager.current.getReaper.transform;
			Activate();
		}
	}
	public void Activate () {
		gameObject.SetActive(true);
		DecideWhereToAppear();
		levelup();
		UIManager_PlayScene.current.Print_message(12);
	}
	void DecideWhereToAppear () {
		float x = Random.Range(-10f, 10f);
		float y = Random.Range(-10f, 10f);
		Vector3 pos = GameObject.Find("Map").transform.position + new Vector3(x, y, 0);
		transform.position = pos;
	}
	/// <summary>
	/// Level starts at 0, so the first appearance is level 1: speed 1.9 becomes 1.995,
	/// teleport_time 4.5 becomes 3.6, and both detection sizes grow by 20%.
	/// </summary>
	void levelup () {
		level ++;
		speed *= 1.05f;
		teleport_time *= 0.8f;
		detection_collider.radius *= 1.2f;
		Spirit_Gold_Detection.Range *= 1.2f;
	}

	public void Deactivate () {
		GameObject go = EffectManager.current.GetObject(3);
		go.SetActive(true);
		go.transform.position = this.transform.position;
		go.transform.localScale = Vector3.one * 2;

		SoundManager.current.Sound_efx_inGame_play(ReaperManager.current.getReaper.aud, 8);
		// Reward is 5 + 5 × level: 10 at level 1, 15 at level 2.
		InterfaceManager.current.Add_soulBottle_stack_boss(5 + 5 * level);
		EndingManager.current.Change_gold_catch();
		UIManager_PlayScene.current.Print_message(13);

		Invoke("Activate", spawnTime);
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Stops any running escape or fade before deciding again; while undetected or hidden it only
	/// clears the timer.
	/// </summary>
	public void Move () {
		StopAllCoroutines();
		if(detected && gameObject.activeSelf) {
			StartCoroutine(MoveEscape());
		}
		else
			ResetTimer();
	}
	
	IEnumerator MoveEscape () {
		Vector3 movedestination = getEscapeDestination(reaper_transform.position);
		float ang = ReaperManager.current.CalculateAngle(this.transform.position, movedestination);
		Rotate(ang);
		// Leaves the loop on arrival or when detection is lost and calls Move again, which picks a
		// fresh destination if still detected.
		while(this.transform.position != movedestination && detected) {
			if(escape_timer >= teleport_time) {
				StartCoroutine(Cloak());
				yield break;
			}

			transform.position = Vector3.MoveTowards(this.transform.position, movedestination, speed * Time.deltaTime);
			escape_timer += Time.deltaTime;
			yield return 0;
		}
		Move();
	}
	
	void Rotate (float ang) {
		if(ang > 360) ang -= 360;
		
		anim.SetFloat("angle", ang);
	}
	
	void Teleport () {
		transform.position = AstarManager.current.getRandomNode(true).WorldPosition;
		ResetTimer();
		StartCoroutine(Cloak());
	}
	
	/// <summary>
	/// Tries random directions at the spirit's current distance from the reaper until one lands
	/// farther from the reaper than the spirit is now.
	/// </summary>
	Vector3 getEscapeDestination (Vector3 reaperpos) {
		float dist = Vector3.Distance(reaperpos, this.transform.position);
		while(true) {
			float ang = Random.Range(0f, Mathf.PI * 2);
			Vector3 destination = this.transform.position + new Vector3(Mathf.Cos(ang), Mathf.Sin(ang), 0) * dist;
			if(Vector3.Distance(reaperpos, destination) > dist) {
				return destination;
			}
		}
	}
	
	void ResetTimer () {
		escape_timer = 0;
	}

	/// <summary>
	/// Alpha below 0.5 means hidden: it fades in at 10 per second (about 0.1 s), then resumes Move;
	/// otherwise it fades out and calls Teleport, which restarts Cloak to fade back in.
	/// </summary>
	IEnumerator Cloak () {
		Color col = rend.color;
		float alpha = col.a;
		if(alpha < 0.5f) {
			while(alpha < 1) {
				alpha += Time.deltaTime * 10;
				col.a = alpha;
				rend.color = col;
				yield return 0;
			}
			Move();
		}
		else {
			while(alpha > 0) {
				alpha -= Time.deltaTime * 10;
				col.a = alpha;
				rend.color = col;
				yield return 0;
			}
			Teleport();
		}
	}
}
