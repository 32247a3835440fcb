/*
 * Runs a boss that flees the reaper while the reaper is inside a detection circle, and fades out
 * and teleports to an open crack after fleeing too long. It also boosts spirit speed, waiting and
 * kill or infect values. Move is driven by the detection trigger: while detected, MoveEscape heads
 * for a point farther from the reaper until it arrives or detection ends, and then calls Move
 * again. Once escape_timer reaches escape_time, Cloak fades the boss out, Teleport moves it, and
 * Cloak fades it back in before Move resumes. Deactivate sets the spirit values from ReturnMod,
 * grants the reward and pools the object.
 */
using System.Collections;
using UnityEngine;

public class Boss_Fire : Boss
{
	private float escape_time = 5f;

	private float escape_timer;

	private float speed;

	private bool detected;

	private Transform reaper_transform;

	public bool Detected
	{
		set
		{
			detected = value;
		}
	}

	private void Awake()
	{
		aud = GetComponent<AudioSource>();
		rend = GetComponent<SpriteRenderer>();
	}

	private void Start()
	{
		reaper_transform = ReaperManager.current.getReaper.transform;
	}

	public override void Activate(int level)
	{
		Color color = rend.color;
		color.a = 1f;
		rend.color = color;
		ResetTimer();
		setStatus(level);
	}

	protected override void setStatus(int level)
	{
		// Level 1 gives a radius of 2.0 and level 5 gives 3.2.
		Boss_Fire_Detection.current.Col.radius = 1.7f + 0.3f * level;
		// Level 1 gives 5.0 s and level 7 or more gives 3.0 s.
		escape_time = Mathf.Clamp(5.3f - 0.3f * level, 3f, 5f);
		if (level < 6)
		{
			speed = 1.8f + 0.2f * level;
		}
		else
		{
			// From level 6 the speed follows the reaper's. The speed-up item bonus is removed,
			// then a factor of 1.03 at level 6 up to 1.3 from level 15 is applied, so the boss
			// outruns the reaper.
			speed = BuffManager.current.Reaper_Speed.ReturnMod();
			if (ReaperManager.current.SpeedUpItem)
			{
				speed -= 1f;
			}
			speed *= Mathf.Clamp(0.85f + 0.03f * level, 1.03f, 1.3f);
			if (level > 11)
			{
				escape_time = 2f;
			}
		}
		// The second argument is 1.5 at level 1, 2.3 at level 5 and 3 from level 9.
		SpiritManager.current.Speed = BuffManager.current.Spirit_Speed.TempMod(0f, Mathf.Clamp(1.3f + level * 0.2f, 1.5f, 3f));
		// Level 1 gives 0.9, and level 10 or more gives 0.
		SpiritManager.current.WaitingTime = BuffManager.current.Spirit_WaitingTime.TempMod(0f, Mathf.Clamp(1f - level * 0.1f, 0f, 0.9f));
		// The first argument is 50 at level 1 and 110 at level 5.
		SpiritManager.current.Evil_KillProb = BuffManager.current.Spirit_Evil_KillProb.TempMod(35 + level * 15, 1f);
		SpiritManager.current.Plague_InfectProb = BuffManager.current.Spirit_Plague_InfectProb.TempMod(35 + level * 15, 1f);
	}

	public override void Deactivate()
	{
		GameObject effect = EffectManager.current.GetObject(3);
		effect.SetActive(true);
		effect.transform.position = transform.position;
		effect.transform.localScale = Vector3.one * 3f;
		SoundManager.current.Sound_efx_inGame_play(ReaperManager.current.getReaper.aud, 8);
		SpiritManager.current.Speed = BuffManager.current.Spirit_Speed.ReturnMod();
		SpiritManager.current.WaitingTime = BuffManager.current.Spirit_WaitingTime.ReturnMod();
		SpiritManager.current.Evil_KillProb = BuffManager.current.Spirit_Evil_KillProb.ReturnMod();
		SpiritManager.current.Plague_InfectProb = BuffManager.current.Spirit_Plague_InfectProb.ReturnMod();
		InterfaceManager.current.Add_soulBottle_stack_boss(getReward(MapManager.current.Society_level));
		ObjectPoolManager.current.PoolObject(gameObject);
		BossManager.current.CrackReactivate();
		UIManager_PlayScene.current.Synchronize_boss_appear(0);
	}

	public override void Move()
	{
		// Keeps only one flee or cloak sequence running, because each trigger entry calls Move
		// again.
		StopAllCoroutines();
		if (detected && gameObject.activeSelf)
		{
			StartCoroutine(MoveEscape());
		}
		else
		{
			ResetTimer();
		}
	}

	private IEnumerator MoveEscape()
	{
		Vector3 movedestination = getEscapeDestination(reaper_transform.position);
		Rotate(transform.position, movedestination);
		while (transform.position != movedestination && detected)
		{
			// The timer only resets in ResetTimer, so it adds up across flee legs until a cloak
			// happens.
			if (escape_timer >= escape_time)
			{
				StartCoroutine(Cloak());
				yield break;
			}
			transform.position = Vector3.MoveTowards(transform.position, movedestination, speed * Time.deltaTime);
			escape_timer += Time.deltaTime;
			yield return null;
		}
		// If the reaper is still detected this starts a new leg, otherwise the timer resets.
		Move();
	}

	private void Teleport()
	{
		// Cracks_opened must hold at least one entry for this index to be valid.
		int index = Random.Range(0, MapManager.current.Cracks_opened.Count);
		transform.position = MapManager.current.getCracks[MapManager.current.Cracks_opened[index]].transform.position;
		ResetTimer();
		StartCoroutine(Cloak());
	}

	private Vector3 getEscapeDestination(Vector3 reaperpos)
	{
		// Picks random points at the boss–reaper distance from the boss and keeps the first one
		// that lies farther from the reaper than that distance.
		float distance = Vector3.Distance(reaperpos, transform.position);
		while (true)
		{
			float ang = Random.Range(0f, Mathf.PI * 2f);
			Vector3 destination = transform.position + new Vector3(Mathf.Cos(ang), Mathf.Sin(ang), 0f) * distance;
			if (Vector3.Distance(reaperpos, destination) > distance)
			{
				return destination;
			}
		}
	}

	private void ResetTimer()
	{
		escape_timer = 0f;
	}

	private IEnumerator Cloak()
	{
		Color color = rend.color;
		float alpha = color.a;
		// Below half alpha means the boss is already faded, so it fades in, which takes about 1/8
		// s at a rate of 8 per second, and then resumes moving. Otherwise it fades out and
		// teleports.
		if (alpha < 0.5f)
		{
			while (alpha < 1f)
			{
				alpha += Time.deltaTime * 8f;
				color.a = alpha;
				rend.color = color;
				yield return null;
			}
			Move();
			yield break;
		}
		while (alpha > 0f)
		{
			alpha -= Time.deltaTime * 8f;
			color.a = alpha;
			rend.color = color;
			yield return null;
		}
		Teleport();
	}
}
