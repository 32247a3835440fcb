/*
 * Controls the player's reaper. Update moves it toward a clicked point in unscaled time while
 * ReaperManager allows movement, and knockback pushes it through its Rigidbody2D and blocks
 * movement for a while. Activate dispatches the one equipped active skill, and each skill ends in
 * setCooldown, whose startCooldown coroutine clears Skill_useAble, counts whole seconds on the UI
 * and calls readySkill to re-enable skills. The field cooldown is shared: Feast uses it as the
 * growing scale, TimePause as remaining seconds and startCooldown as elapsed seconds, so these
 * take turns with it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Reaper : MonoBehaviour {

	/// <summary>
	/// Indexed by skill number for the ready icon and by skill number + 4 for the cooling icon.
	/// </summary>
	public Sprite[] skill_active_icon = new Sprite[8];

	public CircleCollider2D Consume;

	Rigidbody2D body;

	Vector3 whereToGo;

	bool nowMoving;

	bool speedup_executed;

	float cooldown;

	public Animator ui_effect_click_animator;

	public GameObject ui_blinkAbleArea;
	public Image ui_movementPanel;
	public Image ui_feastAbleArea;

	public Image skill_active_image;
	public Text skill_active_coolTome_text;

	Animator anim;

	/// <summary>
	/// Cooldown length in seconds chosen by setCooldown for the running countdown.
	/// </summary>
	float curcooldown;

	public AudioSource aud;

	IEnumerator coroutine_Feast_onProgress;
	IEnumerator coroutine_TimePause_onProgress;

	GameObject eff;

	/// <summary>
	/// True between Feast_begin and Feast_execute; the next Activate then fires the charged feast
	/// instead of starting another.
	/// </summary>
	bool onfeast;

	public Vector3 WhereToGo {
		get { return whereToGo; }
		set { whereToGo = value; }
	}
	public bool NowMoving{
		set{ nowMoving = value; }
	}
	public bool SpeedUp_Executed{
		get{ return speedup_executed;}
	}

	void Awake () {
		body = GetComponent<Rigidbody2D> ();
		anim = GetComponent<Animator> ();

		aud = GetComponent<AudioSource> ();
	}

	void Start () {
		Invoke ("readySkill", 0.1f);
	}

	void Update () {
		if (ReaperManager.current.MoveAble) { 
			if (nowMoving) {
				Move ();
			}
		}
	}

	/// <summary>
	/// Uses unscaled time, so movement does not depend on Time.timeScale, which Activate reads to
	/// tell whether TimePause is on.
	/// </summary>
	void Move () {
		if (this.transform.position != whereToGo) {

			this.transform.position = Vector3.MoveTowards (this.transform.position, whereToGo, ReaperManager.current.Speed * Time.unscaledDeltaTime);
		} else {
			nowMoving = false;
		}
	}

	public void getNextPos () {
		// Clicks are ignored while zoomCheck is above 1. A miss returns Vector3.zero and leaves
		// the target unchanged, so a hit exactly at the origin is treated as a miss too.
		if (CameraManager.current.zoomCheck > 1)
			return;

		Vector3 clickPoint = getClickPoint ();
		if (clickPoint != Vector3.zero) {
			nowMoving = true;
			whereToGo = clickPoint;
			Rotate (this.transform.position, clickPoint);
		}
		
	}

	/// <summary>
	/// CalculateAngle returns 90 to 450, so values past 360 are wrapped once: 400 becomes 40.
	/// </summary>
	public void Rotate (Vector3 fro, Vector3 to) {
		float angle = ReaperManager.current.CalculateAngle (fro, to);
		if (angle > 360) {
			angle -= 360;
		}

		anim.SetFloat ("angle", angle);
	}

	/// <summary>
	/// Casts up to 100 units from the camera through the mouse and flattens the hit to z = 0; it
	/// needs a 3D collider under the cursor.
	/// </summary>
	public Vector3 getClickPoint () {

		CameraManager.current.zoomCheck = 0;

		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;

		if (Physics.Raycast (ray, out hit, 100)) {
			
			Vector3 dir = hit.point;
			dir.z = 0;

			ui_effect_click_animator.transform.position = dir;
			ui_effect_click_animator.SetTrigger ("clicked");

			return dir;

		}
		return Vector3.zero;
	}

	/// <summary>
	/// Ignored while movement is already blocked, so knockbacks do not stack; the push points away
	/// from knockback_from.
	/// </summary>
	public void Reaper_knockBack (Transform knockback_from, int level=1){

		if (!ReaperManager.current.MoveAble)
			return;

		ReaperManager.current.MoveAble = false;
		SoundManager.current.Sound_efx_inGame_play (aud, (int)SoundManager.SoundEFX_inGameList.hit_knockback);
		Vector3 direction = this.transform.position - knockback_from.position;
		direction.Normalize ();

		body.AddForce ((Vector2)direction * Boss_Water_Lanton.KnockBackForce);

		StartCoroutine (KnockBack_onProgress(level));
	}

	/// <summary>
	/// After KnockBackTime seconds of scaled time the velocity is zeroed and movement is allowed
	/// again.
	/// </summary>
	IEnumerator KnockBack_onProgress(int level=1){
		GameObject eff_k = EffectManager.current.GetObject (6);
		eff_k.SetActive (true);
		eff_k.transform.position = this.transform.position + Vector3.up * 0.5f;
		eff_k.transform.parent = this.transform;

		yield return new WaitForSeconds (Boss_Water_Lanton.KnockBackTime);
		body.velocity = Vector2.zero;

		ReaperManager.current.MoveAble = true;
		EffectManager.current.PoolObject (eff_k);
	}

	/// <summary>
	/// Does nothing while the skill is cooling down. Feast and TimePause toggle: a second press
	/// fires the feast early or ends the pause.
	/// </summary>
	public void Activate () {
		if (ReaperManager.current.Skill_useAble) {
			switch (ReaperManager.current.NowAppliedActiveSkill) {
			case (int)PreferenceManager.ActiveSkillType.BLINK:
				Blink_prepare ();
				break;
			case (int)PreferenceManager.ActiveSkillType.SPEEDUP:
				SpeedUp_execute ();
				break;
			case (int)PreferenceManager.ActiveSkillType.FEAST:
				if (!onfeast) {
					Feast_begin ();
				} else {
					Feast_execute ();
				}
				break;
			case (int)PreferenceManager.ActiveSkillType.TIMEPAUSE:
				if (Time.timeScale > 0.5f) {
					TimePause_begin ();
				} else {
					TimePause_end ();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Toggles the blink range display and disables the movement panel while it shows; the jump
	/// itself happens in Blink_execute.
	/// </summary>
	public void Blink_prepare () {
		if (!ui_blinkAbleArea.activeSelf) {
			ui_blinkAbleArea.SetActive (true);
			ui_movementPanel.enabled = false;
		} else {
			ui_blinkAbleArea.SetActive (false);
			ui_movementPanel.enabled = true;
		}
	}

	public void Blink_execute () {

		SoundManager.current.Sound_efx_inGame_play (aud, (int)SoundManager.SoundEFX_inGameList.blink);

		GameObject blinkeffect = EffectManager.current.GetObject (7);
		blinkeffect.SetActive (true);
		blinkeffect.transform.position = this.transform.position;

		// Range grows by 1 per level: level 1 gives 2, level 3 gives 4.
		float blinkDistance = 2f * (0.5f + 0.5f * ReaperManager.current.NowAppliedActiveSkill_level);
		
		Vector3 clickPoint = getClickPoint ();
		// Inside range the reaper lands on the click; outside it moves blinkDistance toward it,
		// with the x part scaled by 1.17.
		if ((this.transform.position - clickPoint).magnitude < blinkDistance) {
			this.transform.position = clickPoint;
		} else {
			this.transform.position += new Vector3 ((clickPoint - this.transform.position).normalized.x * blinkDistance*1.17f, (clickPoint - this.transform.position).normalized.y * blinkDistance);
		}
		// Resets the move target so Update does not walk back toward the old destination.
		whereToGo = this.transform.position;

		ui_blinkAbleArea.SetActive (false);
		ui_movementPanel.enabled = true;

		if (TutorialManager_PlayScene.ifTutorial && TutorialPlot_PlayScene.current.Arrows [10].activeSelf) {
			TutorialPlot_PlayScene.current.Arrows [10].SetActive (false);
		}

		setCooldown ();
	}

	/// <summary>
	/// Raises speed through BuffManager's TempMod for level + 4 seconds (5 s at level 1) until
	/// SpeedUp_back restores it; the cooldown starts at once, not when the boost ends.
	/// </summary>
	public void SpeedUp_execute () {
		speedup_executed = true;

		SoundManager.current.Sound_efx_inGame_play (aud, (int)SoundManager.SoundEFX_inGameList.speedup);

		ReaperManager.current.Speed = BuffManager.current.Reaper_Speed.TempMod (0.3f, 1.2f + ReaperManager.current.NowAppliedActiveSkill_level * 0.1f);

		int speeduptimer = ReaperManager.current.NowAppliedActiveSkill_level + 4;
		Invoke ("SpeedUp_back", speeduptimer);

		StartCoroutine ("SpeedUp_control");

		setCooldown ();
	}

	/// <summary>
	/// Turns the attached effect to the animator's angle every frame; it is started by name so
	/// SpeedUp_back can stop it by name.
	/// </summary>
	IEnumerator SpeedUp_control() {
		eff = EffectManager.current.GetObject (8);
		eff.SetActive (true);
		Transform tran = eff.transform;
		tran.position = this.transform.position;
		tran.parent = this.transform;
		while (true) {
			float angle = anim.GetFloat ("angle");
			Vector3 rot = Vector3.forward * angle;
			tran.rotation = Quaternion.Euler (rot);
			yield return null;
		}
	}

	public void SpeedUp_back () {
		speedup_executed = false;
		StopCoroutine ("SpeedUp_control");
		EffectManager.current.PoolObject (eff);
		ReaperManager.current.Speed = BuffManager.current.Reaper_Speed.ReturnMod ();
	}

	public void Feast_begin () {
		onfeast = true;

		SoundManager.current.Sound_efx_inGame_play (aud, (int)SoundManager.SoundEFX_inGameList.feast_charge);

		coroutine_Feast_onProgress = Feast_onProgress();
		StartCoroutine (coroutine_Feast_onProgress);
	}

	/// <summary>
	/// Grows the feast area from 0 to fullScale in about one second, since each frame adds
	/// deltaTime × fullScale, then waits level + 2 seconds and fires on its own. Level 1 with
	/// Consume_bounds 0.5 gives fullScale = 0.434 × (2 + 0.5 × 1) = 1.085.
	/// </summary>
	IEnumerator Feast_onProgress() {
		cooldown = 0;
		float fullScale = 0.434f * (2f + ReaperManager.current.Consume_bounds * (0.625f + ReaperManager.current.NowAppliedActiveSkill_level * 0.375f));
		ui_feastAbleArea.enabled = true;

		while (ReaperManager.current.Skill_useAble) {
			cooldown += Time.deltaTime * fullScale;
			ui_feastAbleArea.rectTransform.localScale = Vector3.one * cooldown;

			if (cooldown > fullScale) {
				cooldown = fullScale;
				break;
			}

			yield return null;
		}

		yield return new WaitForSeconds (ReaperManager.current.NowAppliedActiveSkill_level + 2);
		Feast_execute ();
	}

	/// <summary>
	/// onfeast is cleared even when nothing fires. Otherwise the consume radius becomes cooldown /
	/// 0.434 (1.085 gives 2.5) for 0.1 s, until Feast_returnToOri restores Consume_bounds.
	/// </summary>
	public void Feast_execute () {
		
		onfeast = false;

		if (ReaperManager.current.Skill_useAble && ReaperManager.current.NowAppliedActiveSkill == (int)PreferenceManager.ActiveSkillType.FEAST) {
			
			StopCoroutine (coroutine_Feast_onProgress);

			ReaperManager.current.Skill_useAble = false;

			Consume.radius = cooldown / 0.434f;
			ui_feastAbleArea.enabled = false;

			Invoke ("Feast_returnToOri", 0.1f);

			aud.Stop ();

			setCooldown ();
		}
	}

	void Feast_returnToOri () {
		Consume.radius = ReaperManager.current.Consume_bounds;
	}

	public void TimePause_begin () {

		CameraManager.current.BecomeGray ();
		SoundManager.current.Sound_efx_inGame_play (aud, (int)SoundManager.SoundEFX_inGameList.timepause);

		coroutine_TimePause_onProgress = TimePause_onProgress ();

		StartCoroutine (coroutine_TimePause_onProgress);
	}

	/// <summary>
	/// Counts down in unscaled time: level 1 gives 1.625 + 0.875 = 2.5 s.
	/// </summary>
	IEnumerator TimePause_onProgress() {
		TimeManager.current.Time_pause ();
		skill_active_coolTome_text.text = string.Empty;

		cooldown = 1.625f + 0.875f * ReaperManager.current.NowAppliedActiveSkill_level;
		while (cooldown > 0) {
			cooldown -= Time.unscaledDeltaTime;
			yield return null;
		}

		TimePause_end ();
	}

	/// <summary>
	/// Reached either when the countdown ends or on a second Activate press; either way it stops
	/// the countdown, unpauses and starts the cooldown.
	/// </summary>
	public void TimePause_end () {

		aud.Stop ();

		StopCoroutine (coroutine_TimePause_onProgress);

		cooldown = 0;

		TimeManager.current.Time_unpause ();
		CameraManager.current.BecomeGray ();

		setCooldown ();
	}

	void setCooldown () {
		
		float cool = ReaperManager.current.CoolDown_ori;

		//If random_cooldown
		if (ReaperManager.current.Random_Cooldown) {
			// The length is drawn from 10% to 150% of CoolDown_ori: 10 s gives 1 to 15 s.
			curcooldown = Random.Range (cool*0.1f, cool*1.5f);
		} else {
			curcooldown = cool;
		}

		StartCoroutine (startCooldown ());
	}

	/// <summary>
	/// Shows the remaining whole seconds once per second; with 9.5 s the display reads 9, 8 and so
	/// on down to 0, and it ends after 9 waits.
	/// </summary>
	IEnumerator startCooldown () {

		ReaperManager.current.Skill_useAble = false;
		cooldown = 0;
		skill_active_image.sprite = skill_active_icon[ReaperManager.current.NowAppliedActiveSkill + 4];
		while (true) {

			int reaper_coolTime_remain = (int)(curcooldown - cooldown);
			skill_active_coolTome_text.text = (reaper_coolTime_remain).ToString ();
			
			if (reaper_coolTime_remain <= 0)
				break;

			cooldown += 1;
			yield return new WaitForSeconds (1);
		}

		cooldown = 0;

		readySkill ();
	}

	/// <summary>
	/// For blink the range display is scaled by 1 + 0.5 × (level − 1), so level 3 gives 2: the same
	/// growth as blinkDistance, which is twice this scale.
	/// </summary>
	void readySkill () {

		skill_active_image.sprite = skill_active_icon [ReaperManager.current.NowAppliedActiveSkill];
		skill_active_coolTome_text.text = string.Empty;

		ReaperManager.current.Skill_useAble = true;
		if (ReaperManager.current.NowAppliedActiveSkill == (int)PreferenceManager.ActiveSkillType.BLINK) {
			int k = ReaperManager.current.NowAppliedActiveSkill_level;
			RectTransform rect = ui_blinkAbleArea.GetComponent<RectTransform> ();
			rect.localScale = Vector3.one * (1.0f + 0.5f*(k-1));
		}
	}
}
