/*
 * Runs a boss that slows humans step by step and lowers their evil and plague resistance and
 * coupling chance, while it roams the A* grid between random nodes. Activate sets the level-based
 * stats and tint, applies the human modifiers, starts the slowdown coroutine below level 12, then
 * starts moving. DecideTarget requests a path, OnPathFound starts FollowPath, and FollowPath ends
 * in StopMove, which calls DecideTarget again, so the boss wanders until it is deactivated.
 * Deactivate stops movement, sets each human value from its buff's ReturnMod, grants the reward
 * and pools the object.
 */
using System.Collections;
using UnityEngine;

public class Boss_Evil : Boss
{
	public RuntimeAnimatorController AnimController;

	private Animator anim;

	private float effect_time;

	private float speed_decrement;

	private float speed;

	private IEnumerator coroutine_FollowPath;

	private AstarMovement astar = new AstarMovement();

	private void Awake()
	{
		anim = GetComponent<Animator>();
		rend = GetComponent<SpriteRenderer>();
		aud = GetComponent<AudioSource>();
	}

	public override void Activate(int level)
	{
		setStatus(level);
		anim.runtimeAnimatorController = AnimController;
		setHuman(level);
		if (level < 12)
		{
			StartCoroutine(Affect());
		}
		Move();
	}

	protected override void setStatus(int level)
	{
		// Read before Affect starts, so the boss keeps the human speed from before the slowdown.
		speed = HGManager.current.Speed;
		setColor(level);
		// Level 1 gives 2.0 s between slowdown steps; level 5 gives 2.4 s.
		effect_time = 1.9f + 0.1f * level;
		// Level 1 gives 0.70, level 5 gives 0.82, and level 8 or more hits the 0.9 cap.
		speed_decrement = Mathf.Clamp(0.67f + 0.03f * level, 0.7f, 0.9f);
	}

	private void setColor(int level)
	{
		// Level 1 gives 0 (black), level 6 about 0.71, and level 11 or more gives 1.
		float shade = Mathf.Clamp(Mathf.Sqrt((level - 1) * 0.1f), 0f, 1f);
		Color color = rend.color;
		color.r = shade;
		color.g = shade;
		color.b = shade;
		rend.color = color;
	}

	private IEnumerator Affect()
	{
		// The factor shrinks geometrically. At 0.7 it passes 0.7, 0.49, 0.343, 0.24, 0.168 and
		// 0.118, then 0.082 ends the loop after six steps.
		float decrease_factor = speed_decrement;
		while (decrease_factor > 0.1f)
		{
			HGManager.current.Speed = BuffManager.current.Human_Speed.TempMod(0f, decrease_factor);
			decrease_factor *= speed_decrement;
			yield return new WaitForSeconds(effect_time);
		}
	}

	private void setHuman(int level)
	{
		// Level 1 gives 0.5, level 5 gives 0.372, and level 14 or more is held at 0.1.
		HGManager.current.Resist_Evil = BuffManager.current.Human_ResistEvil.TempMod(0, Mathf.Clamp(0.532f - 0.032f * level, 0.1f, 0.5f));
		HGManager.current.Resist_Plague = BuffManager.current.Human_ResistPlague.TempMod(0, Mathf.Clamp(0.532f - 0.032f * level, 0.1f, 0.5f));
		// Level 1 gives 0.5, level 10 gives 0.23, and level 11 or more is held at 0.2.
		HGManager.current.CoupleProb = BuffManager.current.Human_CoupleProb.TempMod(0, Mathf.Clamp(0.53f - 0.03f * level, 0.2f, 0.5f));
	}

	public override void Deactivate()
	{
		StopMove();
		// StopMove may start a new FollowPath while the object is still active. Stopping all
		// coroutines afterwards cancels that coroutine and the Affect coroutine.
		StopAllCoroutines();
		CancelInvoke();
		GameObject effect = EffectManager.current.GetObject(3);
		effect.SetActive(true);
		effect.transform.position = transform.position;
		effect.transform.localScale = Vector3.one;
		SoundManager.current.Sound_efx_inGame_play(ReaperManager.current.getReaper.aud, 8);
		HGManager.current.Resist_Evil = BuffManager.current.Human_ResistEvil.ReturnMod();
		HGManager.current.Resist_Plague = BuffManager.current.Human_ResistPlague.ReturnMod();
		HGManager.current.CoupleProb = BuffManager.current.Human_CoupleProb.ReturnMod();
		HGManager.current.Speed = BuffManager.current.Human_Speed.ReturnMod();
		InterfaceManager.current.Add_soulBottle_stack_boss(getReward(MapManager.current.Society_level));
		ObjectPoolManager.current.PoolObject(gameObject);
		BossManager.current.CrackReactivate();
		UIManager_PlayScene.current.Synchronize_boss_appear(3);
	}

	public override void Move()
	{
		DecideTarget();
	}

	private void DecideTarget()
	{
		astar.currentNode = AstarManager.current.NodeFromWorldPoint(transform.position);
		// An unwalkable node cannot start a path request, so the boss first walks straight to a
		// grid corner.
		if (astar.currentNode.walkable)
		{
			astar.targetNode = AstarManager.current.getRandomNode();
			PathRequestManager.RequestPath(astar.currentNode.WorldPosition, astar.targetNode.WorldPosition, OnPathFound);
		}
		else
		{
			EscapeBuilding();
		}
	}

	public void OnPathFound(Vector3[] newPath, bool pathSuccessful)
	{
		// Callbacks that arrive after pooling are ignored. A failed search retries right away with
		// a new random target.
		if (gameObject.activeSelf)
		{
			if (coroutine_FollowPath != null)
			{
				StopCoroutine(coroutine_FollowPath);
			}
			if (pathSuccessful)
			{
				astar.path = new System.Collections.Generic.List<Vector3>(newPath);
				// The target node's position is added as the last waypoint.
				astar.path.Add(astar.targetNode.WorldPosition);
				coroutine_FollowPath = FollowPath();
				StartCoroutine(coroutine_FollowPath);
			}
			else
			{
				DecideTarget();
			}
		}
	}

	private void EscapeBuilding()
	{
		if (gameObject.activeSelf)
		{
			// Rounds down to the nearest grid index that is a multiple of the tile edge count. For
			// example, gridX 13 with an edge count of 4 gives 12.
			int cornerX = astar.currentNode.gridX - astar.currentNode.gridX % AstarManager.current.gridCount_TileEdge;
			int cornerY = astar.currentNode.gridY - astar.currentNode.gridY % AstarManager.current.gridCount_TileEdge;
			astar.targetNode = AstarManager.current.Grid[cornerX, cornerY];
			astar.path.Clear();
			astar.path.Add(astar.targetNode.worldPosition);
			coroutine_FollowPath = FollowPath();
			StartCoroutine(coroutine_FollowPath);
		}
	}

	private IEnumerator FollowPath()
	{
		// Assumes targetIndex is 0, which StopMove guarantees before each new path.
		Vector3 currentWaypoint = astar.path[0];
		float angle = AstarManager.current.getRotateAngle(transform.position, currentWaypoint);
		Rotate(angle);
		while (true)
		{
			// Exact equality works because MoveTowards lands exactly on the waypoint once it is
			// within one step.
			if (transform.position == currentWaypoint)
			{
				astar.targetIndex++;
				if (astar.targetIndex >= astar.path.Count)
				{
					break;
				}
				Vector3 nextWaypoint = astar.path[astar.targetIndex];
				angle = AstarManager.current.getRotateAngle(currentWaypoint, nextWaypoint);
				Rotate(angle);
				currentWaypoint = nextWaypoint;
			}
			transform.position = Vector3.MoveTowards(transform.position, currentWaypoint, speed * Time.deltaTime);
			yield return null;
		}
		StopMove();
	}

	public void Rotate(float angle)
	{
		// The animator takes degrees, while getRotateAngle's value is treated as radians.
		anim.SetFloat("angle", angle * 180f / Mathf.PI);
	}

	public void StopMove()
	{
		if (coroutine_FollowPath != null)
		{
			StopCoroutine(coroutine_FollowPath);
		}
		// Resets the index so the next path is followed from its first waypoint.
		astar.targetIndex = 0;
		astar.currentNode = AstarManager.current.NodeFromWorldPoint(transform.position);
		if (gameObject.activeSelf)
		{
			DecideTarget();
		}
	}
}
