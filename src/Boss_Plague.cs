/*
 * Runs a stationary boss whose only effect is slowing the reaper. Activation scales reaper speed
 * by a level- and resistance-based ratio through EternalMod, and Deactivate applies the inverse
 * ratio.
 */
using UnityEngine;

public class Boss_Plague : Boss
{
	private int effect;

	private int curlevel;

	private void Awake()
	{
		aud = GetComponent<AudioSource>();
	}

	public override void Activate(int level)
	{
		setStatus(level);
		Move();
	}

	protected override void setStatus(int level)
	{
		curlevel = level;
		setReaperSpeed(true);
	}

	private float getRatio()
	{
		if (curlevel < 6)
		{
			// Level 3 gives 40. Above level 5 an extra 5 per level is added, so level 8 gives 80.
			effect = 25 + curlevel * 5;
		}
		else
		{
			effect = 25 + curlevel * 5 + (curlevel - 5) * 5;
		}
		// For example, an effect of 40 with Resistance 10 gives 0.7. The ratio is clamped to the
		// range 0.3 to 0.95, and above level 11 it is replaced by 0.15.
		float ratio = Mathf.Clamp(1f - (effect - ReaperManager.current.Resistance) / 100f, 0.3f, 0.95f);
		if (curlevel > 11)
		{
			ratio = 0.15f;
		}
		return ratio;
	}

	private void setReaperSpeed(bool isenabled)
	{
		if (isenabled)
		{
			ReaperManager.current.Speed = BuffManager.current.Reaper_Speed.EternalMod(0f, getRatio());
		}
		else
		{
			// The inverse only cancels the earlier ratio if getRatio returns the same value, which
			// requires curlevel and Resistance to be unchanged.
			ReaperManager.current.Speed = BuffManager.current.Reaper_Speed.EternalMod(0f, 1f / getRatio());
		}
		// If the reaper's speed-up is active, its temporary modifier is applied again after the
		// eternal change.
		if (ReaperManager.current.getReaper.SpeedUp_Executed)
		{
			ReaperManager.current.Speed = BuffManager.current.Reaper_Speed.TempMod(0.3f, 1.2f + ReaperManager.current.NowAppliedActiveSkill_level * 0.1f);
		}
	}

	public override void Deactivate()
	{
		GameObject effect = EffectManager.current.GetObject(3);
		effect.SetActive(true);
		effect.transform.position = transform.position;
		effect.transform.localScale = Vector3.one * 3f;
		SoundManager.current.Sound_efx_inGame_play(ReaperManager.current.getReaper.aud, 8);
		setReaperSpeed(false);
		InterfaceManager.current.Add_soulBottle_stack_boss(getReward(MapManager.current.Society_level));
		ObjectPoolManager.current.PoolObject(gameObject);
		BossManager.current.CrackReactivate();
		UIManager_PlayScene.current.Synchronize_boss_appear(2);
	}

	public override void Move()
	{
	}
}
