/*
 * Makes a lantern orbit its parent boss, killing any male or female human it touches and knocking
 * back the reaper's blocking collider. Its orbit speed and knockback values are static, so every
 * lantern shares the values Boss_Water last set.
 */
using UnityEngine;

public class Boss_Water_Lanton : MonoBehaviour
{
	private static float rotateSpeed = 2f;

	private static float knockbackforce;

	private static float knockbacktime;

	private Transform boss_water_transform;

	public static float RotateSpeed
	{
		get
		{
			return rotateSpeed;
		}
		set
		{
			rotateSpeed = value;
		}
	}

	public static float KnockBackForce
	{
		get
		{
			return knockbackforce;
		}
		set
		{
			knockbackforce = value;
		}
	}

	public static float KnockBackTime
	{
		get
		{
			return knockbacktime;
		}
		set
		{
			knockbacktime = value;
		}
	}

	private void Awake()
	{
		boss_water_transform = transform.parent;
	}

	private void FixedUpdate()
	{
		// The angle per second is rotateSpeed times 30, so 1.4 gives 42 degrees per second.
		transform.RotateAround(boss_water_transform.position, Vector3.forward, Time.deltaTime * rotateSpeed * 30f);
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.layer == (int)LAYERS.MALE || col.gameObject.layer == (int)LAYERS.FEMALE)
		{
			// The human's index in HGManager comes from its pooled object name.
			int index = ObjectPoolManager.current.object_nameToInt(col.name);
			HGManager.current.getHG[index].Die(false);
		}
		else if (col.gameObject.CompareTag("reaper_block"))
		{
			ReaperManager.current.getReaper.Reaper_knockBack(transform, BossManager.current.Boss_Water_Level);
		}
	}
}
