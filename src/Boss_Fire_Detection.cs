/*
 * Provides a trigger circle whose radius Boss_Fire sets. When the reaper's layer enters, it marks
 * the fire boss detected and calls its Move. Clearing the flag on exit ends the current flee loop.
 */
using UnityEngine;

public class Boss_Fire_Detection : MonoBehaviour
{
	public static Boss_Fire_Detection current;

	private CircleCollider2D col;

	public CircleCollider2D Col
	{
		get
		{
			return col;
		}
	}

	private void Awake()
	{
		current = this;
		col = gameObject.GetComponent<CircleCollider2D>();
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.layer == (int)LAYERS.REAPER)
		{
			BossManager.current.boss_fire.Detected = true;
			BossManager.current.boss_fire.Move();
		}
	}

	private void OnTriggerExit2D(Collider2D col)
	{
		if (col.gameObject.layer == (int)LAYERS.REAPER)
		{
			BossManager.current.boss_fire.Detected = false;
		}
	}
}
