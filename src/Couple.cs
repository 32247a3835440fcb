/*
 * Joins two humans into one pooled object that walks to a settle-able tile and builds there. Init
 * parents both humans, marks them as coupled and starts choosing a destination.
 * DecideArea_ToSettle either reserves a tile by removing it from Tiles_settleAble or wanders to a
 * random node. OnPathFound starts FollowPath, whose end calls StopMove, which settles if a tile is
 * reserved and otherwise chooses again. A reserved tile is put back when its path fails or the
 * couple breaks. PoolCoupleObject returns the heart and the couple to their pools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Couple : MonoBehaviour
{
	private HG husband;

	private HG wife;

	private Tile whereToSettle;

	private int targetIndex;

	private AudioSource aud;

	private IEnumerator coroutine_FollowPath;

	public float coupleRadius;

	public int number;

	private List<Vector3> path = new List<Vector3>();

	public HG Husband
	{
		get
		{
			return husband;
		}
	}

	public HG Wife
	{
		get
		{
			return wife;
		}
	}

	private void Awake()
	{
		aud = GetComponent<AudioSource>();
	}

	public void Init(int male_num, int female_num)
	{
		// The number stays in Couple_activated until PoolCoupleObject removes it.
		number = ObjectPoolManager.current.object_nameToInt(name);
		SpiritManager.current.Couple_activated.Add(number);
		husband = HGManager.current.getHG[male_num];
		wife = HGManager.current.getHG[female_num];
		husband.IfCouple = true;
		wife.IfCouple = true;
		husband.gameObject.layer = (int)LAYERS.COUPLE;
		wife.gameObject.layer = (int)LAYERS.COUPLE;
		husband.StopMove(false);
		wife.StopMove(false);
		// The couple is placed before parenting, so the pair starts at the husband's spot.
		transform.position = husband.transform.position;
		SoundManager.current.Sound_efx_inGame_play(aud, 2);
		husband.transform.parent = transform;
		wife.transform.parent = transform;
		husband.setAnimState(0);
		wife.setAnimState(0);
		Rotate(0f);
		GameObject heart = EffectManager.current.GetObject(1);
		heart.SetActive(true);
		heart.transform.position = transform.position + Vector3.up * 0.75f;
		// The heart is parented last, and PoolCoupleObject relies on it being the final child.
		heart.transform.parent = transform;
		DecideArea_ToSettle();
	}

	private void DecideArea_ToSettle()
	{
		Node node = AstarManager.current.NodeFromWorldPoint(transform.position);
		if (!node.walkable)
		{
			EscapeBuilding(node);
			return;
		}
		Tile tile = MapManager.current.getTile_SettleAble();
		if (tile != null)
		{
			whereToSettle = tile;
			// Removing the tile reserves it so no other couple picks it.
			MapManager.current.Tiles_settleAble.Remove(whereToSettle.PointPos);
			PathRequestManager.RequestPath(transform.position, whereToSettle.transform.position, OnPathFound);
		}
		else
		{
			Node randomNode = AstarManager.current.getRandomNode();
			PathRequestManager.RequestPath(node.WorldPosition, randomNode.WorldPosition, OnPathFound);
		}
	}

	public void OnPathFound(Vector3[] newPath, bool pathSuccessful)
	{
		if (gameObject.activeSelf)
		{
			// A wander to this node or the next gives no waypoints (the target is left out): pick again.
			if (pathSuccessful && (newPath.Length > 0 || whereToSettle != null))
			{
				path = new List<Vector3>(newPath);
				if (whereToSettle != null)
				{
					// The reserved tile's position becomes the final waypoint.
					path.Add(whereToSettle.transform.position);
				}
				coroutine_FollowPath = FollowPath();
				StartCoroutine(coroutine_FollowPath);
			}
			else
			{
				if (whereToSettle != null)
				{
					// The reservation is put back before retrying so the tile stays available.
					MapManager.current.Tiles_settleAble.Add(whereToSettle.PointPos);
					whereToSettle = null;
				}
				DecideArea_ToSettle();
			}
		}
	}

	private void EscapeBuilding(Node currentNode)
	{
		if (gameObject.activeSelf)
		{
			// Rounds each index down to a multiple of the tile edge count, such as 13 to 12 with
			// an edge of 4.
			int cornerX = currentNode.gridX - currentNode.gridX % AstarManager.current.gridCount_TileEdge;
			int cornerY = currentNode.gridY - currentNode.gridY % AstarManager.current.gridCount_TileEdge;
			Node node = AstarManager.current.Grid[cornerX, cornerY];
			path.Clear();
			path.Add(node.worldPosition);
			coroutine_FollowPath = FollowPath();
			StartCoroutine(coroutine_FollowPath);
		}
	}

	private IEnumerator FollowPath()
	{
		Vector3 currentWaypoint = path[0];
		float angle = AstarManager.current.getRotateAngle(transform.position, currentWaypoint);
		husband.Rotate(angle);
		wife.Rotate(angle);
		while (true)
		{
			if (transform.position == currentWaypoint)
			{
				// targetIndex starts at 0 and is reset in StopMove, so every path begins at its
				// first waypoint.
				targetIndex++;
				if (targetIndex >= path.Count)
				{
					break;
				}
				Vector3 nextWaypoint = path[targetIndex];
				angle = AstarManager.current.getRotateAngle(currentWaypoint, nextWaypoint);
				Rotate(angle);
				husband.Rotate(angle);
				wife.Rotate(angle);
				currentWaypoint = nextWaypoint;
			}
			// The couple moves at the shared human speed, so the evil boss's slowdown applies to
			// couples as well.
			transform.position = Vector3.MoveTowards(transform.position, currentWaypoint, HGManager.current.Speed * Time.deltaTime);
			yield return null;
		}
		StopMove();
	}

	private void Rotate(float angle)
	{
		husband.transform.localPosition = new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0f) * coupleRadius;
		// The partners sit on opposite sides of the centre at coupleRadius. At angle 0 the husband
		// is above and the wife below.
		wife.transform.localPosition = new Vector3(Mathf.Sin(angle), -Mathf.Cos(angle), 0f) * coupleRadius;
	}

	private void StopMove()
	{
		StopAllCoroutines();
		targetIndex = 0;
		// After a break both members are null, so StopMove only stops coroutines and resets the
		// index.
		if (husband != null && wife != null)
		{
			if (whereToSettle != null)
			{
				Settle();
			}
			else
			{
				DecideArea_ToSettle();
			}
		}
	}

	public void Couple_break(HG deadMember)
	{
		// If deadMember is neither partner, nobody becomes solo, but the couple still dissolves.
		if (deadMember == husband)
		{
			wife.BecomeSolo();
		}
		else if (deadMember == wife)
		{
			husband.BecomeSolo();
		}
		if (whereToSettle != null)
		{
			MapManager.current.Tiles_settleAble.Add(whereToSettle.PointPos);
		}
		// Both humans are detached before the couple object is pooled.
		husband.transform.parent = null;
		wife.transform.parent = null;
		husband = null;
		wife = null;
		StopMove();
		PoolCoupleObject();
	}

	public void Couple_break()
	{
		wife.BecomeSolo();
		husband.BecomeSolo();
		if (whereToSettle != null)
		{
			MapManager.current.Tiles_settleAble.Add(whereToSettle.PointPos);
		}
		husband.transform.parent = null;
		wife.transform.parent = null;
		husband = null;
		wife = null;
		StopMove();
		PoolCoupleObject();
	}

	private void Settle()
	{
		husband.transform.parent = null;
		wife.transform.parent = null;
		husband.Disappear();
		wife.Disappear();
		// Both members are unparented before the building is created, leaving the heart as the
		// last child for PoolCoupleObject.
		whereToSettle.CreateBuilding();
		PoolCoupleObject();
	}

	private void PoolCoupleObject()
	{
		// Takes the last child, which is the heart, because both humans have already been
		// unparented.
		GameObject heart = transform.GetChild(transform.childCount - 1).gameObject;
		EffectManager.current.PoolObject(heart);
		SpiritManager.current.Couple_activated.Remove(number);
		husband = null;
		wife = null;
		whereToSettle = null;
		path.Clear();
		ObjectPoolManager.current.PoolObject(gameObject);
	}
}
