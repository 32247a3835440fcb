/*
 * Keeps the reaper's parameters in a scene singleton assigned in Awake. Init_skill stores the
 * skill levels and then runs Init_basic before Init_activeSkill, because the active cooldown is
 * multiplied by cooldown_decrease, which Init_basic sets. Reaper reads Speed, MoveAble,
 * Skill_useAble and the cooldown values during play, and ApplyItem adjusts some of them afterward.
 */
using UnityEngine;

public class ReaperManager : MonoBehaviour {
	
	public static ReaperManager current;

	Reaper getreaper;

	public Reaper getReaper {
		get { return getreaper;}
	}

	int skin;

	/// <summary>
	/// Indexed by PassiveSkillType; levels 1 to 5 are handled, and any other value leaves that
	/// parameter as it was.
	/// </summary>
	int[] passive_skills_level;

	float speed = 2.0f;
	int resistance;
	float slow_bounds = 3;
	float slow_rate = 0.6f;
	float consume_bounds = 0.5f;
	bool random_cooldown;
	bool speedupitem;

	int nowAppliedActiveSkill;
	int nowAppliedActiveSkill_level = 1;
	float cooldown_decrease = 1; // 0.6 ~ 1

	bool moveAble = true;

	float cooldown_ori = 10f;

	bool skill_useAble = true;

	void Awake () {
		current = this;

		getreaper = GetComponent<Reaper> ();
	}

	public int Resistance{
		get{ return resistance; }
	}

	public float Speed{
		get{ return speed; }
		set{ speed = value; }
	}

	public float Slow_bounds{
		get{ return slow_bounds; }
	}

	public float Slow_rate{
		get{ return slow_rate; }
	}

	public float Consume_bounds{
		get{ return consume_bounds; }
	}

	public bool Random_Cooldown {
		get{ return random_cooldown; }
	}

	public bool MoveAble{
		get{ return moveAble; }
		set{ moveAble = value; }
	}

	public float CoolDown_ori{
		get{ return cooldown_ori; }
	}

	public bool Skill_useAble{
		get{ return skill_useAble; }
		set{ skill_useAble = value; }
	}

	public int NowAppliedActiveSkill{
		get{ return nowAppliedActiveSkill; }
	}

	public int NowAppliedActiveSkill_level{
		get{ return nowAppliedActiveSkill_level;}
	}

	public bool SpeedUpItem{
		get{ return speedupitem; }
	}


	public void Init_skin (int _skin) {
		this.skin = _skin;
	}

	public void Init_skill (int[] passive_skills_level, int nowAppliedActiveSkill, int nowAppliedActiveSkill_level) {

		this.passive_skills_level = passive_skills_level;
		this.nowAppliedActiveSkill = nowAppliedActiveSkill;
		this.nowAppliedActiveSkill_level = nowAppliedActiveSkill_level;

		Init_basic ();
		Init_activeSkill ();
	}

	public void Init_basic () {

		// Init -> Passive Skills' Parameters.
		switch (passive_skills_level [(int)PreferenceManager.PassiveSkillType.MOVEMENTSPEED]) {
			
		// Each level multiplies speed by 1.2: 2.0 × 1.2 = 2.4, then × 1.2 = 2.88.
		case 1:
			this.speed = 2.0f;
			break;
		case 2:
			this.speed = 2.4f;
			break;
		case 3:
			this.speed = 2.88f;
			break;
		case 4:
			this.speed = 3.456f;
			break;
		case 5:
			this.speed = 4.1472f;
			break;
		}

		switch (passive_skills_level [(int)PreferenceManager.PassiveSkillType.CONSUMERANGE]) {
		// Each level multiplies the range by about 1.189, the fourth root of 2, so level 5 is
		// twice level 1.
		case 1:
			this.consume_bounds = 0.5f;
			break;
		case 2:
			this.consume_bounds = 0.5946f;
			break;
		case 3:
			this.consume_bounds = 0.7071f;
			break;
		case 4:
			this.consume_bounds = 0.8409f;
			break;
		case 5:
			this.consume_bounds = 1f;
			break;
		}

		switch (passive_skills_level [(int)PreferenceManager.PassiveSkillType.SLOWRANGE]) {
		// Range grows by about 1.0746 per level, the fourth root of 4/3, from 3 to 4.
		case 1:
			this.slow_bounds = 3;
			this.slow_rate = 0.6f;
			break;
		case 2:
			this.slow_bounds = 3.224f;
			this.slow_rate = 0.55f;
			break;
		case 3:
			this.slow_bounds = 3.464f;
			this.slow_rate = 0.5f;
			break;
		case 4:
			this.slow_bounds = 3.722f;
			this.slow_rate = 0.45f;
			break;
		case 5:
			this.slow_bounds = 4f;
			this.slow_rate = 0.35f;
			break;
		}

		switch (passive_skills_level [(int)PreferenceManager.PassiveSkillType.COOLDOWN]) {
		case 1:
			this.cooldown_decrease = 1f;
			break;
		case 2:
			this.cooldown_decrease = 0.9f;
			break;
		case 3:
			this.cooldown_decrease = 0.8f;
			break;
		case 4:
			this.cooldown_decrease = 0.7f;
			break;
		case 5:
			this.cooldown_decrease = 0.6f;
			break;
		}

		Reaper_Consume.current.setRadius ();
	}

	void Init_activeSkill () {
		switch (nowAppliedActiveSkill) {
		case (int)PreferenceManager.ActiveSkillType.BLINK: // structure 10 ~ 8 level 1~5, *level*0.5
			cooldown_ori = 10.5f - (nowAppliedActiveSkill_level*0.5f);
			break;
		case (int)PreferenceManager.ActiveSkillType.SPEEDUP: // structure 20 fixed
			cooldown_ori = 20;
			break;
		case (int)PreferenceManager.ActiveSkillType.FEAST: // structure 15 fixed
			cooldown_ori = 15;
			break;
		case (int)PreferenceManager.ActiveSkillType.TIMEPAUSE: // structure 30 fixed
			cooldown_ori = 30;
			break;
		}

		// With cooldown level 5 (0.6), a 30 s time pause cooldown becomes 18 s.
		cooldown_ori *= cooldown_decrease;//cooldown_decrease is passive parameter.
	}

	public void ApplyItem(int itemNum){

		// Cleared on every call, so random cooldown stays on only while the latest item is item 2.
		random_cooldown = false;

		switch (itemNum) {
		case 0:
			speed++;
			speedupitem = true;
			break;
		case 1:
			resistance += 25;
			break;
		case 2:
			random_cooldown = true;
			break;
		}
	}

	public float CalculateAngle (Vector3 from, Vector3 to)
	{
		// FromToRotation from up gives the direction's z angle in 0 to 360, so the result is 90 to
		// 450: pointing along +x gives 270 + 90 = 360.
		return Quaternion.FromToRotation (Vector3.up, to - from).eulerAngles.z + 90;
	}
}
