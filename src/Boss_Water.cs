/*
 * Runs a boss that wanders between random grid nodes, pausing for SpiritManager.WaitingTime
 * between legs. Its level also sets the static orbit speed and knockback values that its lanterns
 * read.
 */
using System.Collections;
using UnityEngine;

public class Boss_Water : Boss
{
	private float speed;

	private void Awake()
	{
		rend = GetComponent<SpriteRenderer>();
		aud = GetComponent<AudioSource>();
	}

	public override void Activate(int level)
	{
		setStatus(level);
		Move();
	}

	protected override void setStatus(int level)
	{
		// Level 1 gives a speed of 1.1.
		speed = 1f + 0.1f * level;
		// Level 1 gives 1.4. At level 12 the value is 5.8, and the 1.2 boost makes it 6.96.
		Boss_Water_Lanton.RotateSpeed = 1f + level * 0.4f;
		if (level > 11)
		{
			Boss_Water_Lanton.RotateSpeed *= 1.2f;
		}
		// Level 1 gives 100, level 5 gives 180, and level 8 or more gives 225.
		Boss_Water_Lanton.KnockBackForce = Mathf.Clamp(80 + 20 * level, 100f, 225f);
		// Level 1 gives 1.0 s and level 6 or more gives 2.5 s.
		Boss_Water_Lanton.KnockBackTime = Mathf.Clamp(0.7f + level * 0.3f, 1f, 2.5f);
	}

	public override void Deactivate()
	{
		StopAllCoroutines();
		GameObject effect = EffectManager.current.GetObject(3);
		effect.SetActive(true);
		effect.transform.position = transform.position;
		effect.transform.localScale = Vector3.one * 3f;
		SoundManager.current.Sound_efx_inGame_play(ReaperManager.current.getReaper.aud, 8);
		InterfaceManager.current.Add_soulBottle_stack_boss(getReward(MapManager.current.Society_level));
		ObjectPoolManager.current.PoolObject(gameObject);
		BossManager.current.CrackReactivate();
		UIManager_PlayScene.current.Synchronize_boss_appear(1);
	}

	public override void Move()
	{
		if (gameObject.activeSelf)
		{
			StartCoroutine(MoveAround());
		}
	}

	private IEnumerator MoveAround()
	{
		Vector3 movedestination = AstarManager.current.getRandomNode().WorldPosition;
		Rotate(transform.position, movedestination);
		while (transform.position != movedestination)
		{
			transform.position = Vector3.MoveTowards(transform.position, movedestination, speed * Time.deltaTime);
			yield return null;
		}
		// Move is scheduled by name, so the pause follows the spirits' waiting time.
		Invoke("Move", SpiritManager.current.WaitingTime);
	}
}
