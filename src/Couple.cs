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
		number = ObjectPoolManager.current.object_nameToInt(base.name);
		SpiritManager.current.Couple_activated.Add(number);
		husband = HGManager.current.getHG[male_num];
		wife = HGManager.current.getHG[female_num];
		husband.IfCouple = true;
		wife.IfCouple = true;
		husband.gameObject.layer = (int)LAYERS.COUPLE;
		wife.gameObject.layer = (int)LAYERS.COUPLE;
		husband.StopMove(false);
		wife.StopMove(false);
		base.transform.position = husband.transform.position;
		SoundManager.current.Sound_efx_inGame_play(aud, 2);
		husband.transform.parent = base.transform;
		wife.transform.parent = base.transform;
		husband.setAnimState(0);
		wife.setAnimState(0);
		Rotate(0f);
		GameObject @object = EffectManager.current.GetObject(1);
		@object.SetActive(value: true);
		@object.transform.position = base.transform.position + Vector3.up * 0.75f;
		@object.transform.parent = base.transform;
		DecideArea_ToSettle();
	}

	private void DecideArea_ToSettle()
	{
		Node node = AstarManager.current.NodeFromWorldPoint(base.transform.position);
		if (!node.walkable)
		{
			EscapeBuilding(node);
			return;
		}
		Tile tile = MapManager.current.getTile_SettleAble();
		if (tile != null)
		{
			whereToSettle = tile;
			MapManager.current.Tiles_settleAble.Remove(whereToSettle.PointPos);
			PathRequestManager.RequestPath(base.transform.position, whereToSettle.transform.position, OnPathFound);
		}
		else
		{
			Node randomNode = AstarManager.current.getRandomNode();
			PathRequestManager.RequestPath(node.WorldPosition, randomNode.WorldPosition, OnPathFound);
		}
	}

	public void OnPathFound(Vector3[] newPath, bool pathSuccessful)
	{
		if (base.gameObject.activeSelf)
		{
			// A wander to this node or the next gives no waypoints (the target is left out): pick again.
			if (pathSuccessful && (newPath.Length > 0 || whereToSettle != null))
			{
				path = new List<Vector3>(newPath);
				if (whereToSettle != null)
				{
					path.Add(whereToSettle.transform.position);
				}
				coroutine_FollowPath = FollowPath();
				StartCoroutine(coroutine_FollowPath);
			}
			else
			{
				if (whereToSettle != null)
				{
					MapManager.current.Tiles_settleAble.Add(whereToSettle.PointPos);
					whereToSettle = null;
				}
				DecideArea_ToSettle();
			}
		}
	}

	private void EscapeBuilding(Node currentNode)
	{
		if (base.gameObject.activeSelf)
		{
			int num = currentNode.gridX - currentNode.gridX % 5;
			int num2 = currentNode.gridY - currentNode.gridY % 5;
			Node node = AstarManager.current.Grid[num, num2];
			path.Clear();
			path.Add(node.worldPosition);
			coroutine_FollowPath = FollowPath();
			StartCoroutine(coroutine_FollowPath);
		}
	}

	private IEnumerator FollowPath()
	{
		Vector3 currentWaypoint = path[0];
		float angle = AstarManager.current.getRotateAngle(base.transform.position, currentWaypoint);
		husband.Rotate(angle);
		wife.Rotate(angle);
		while (true)
		{
			if (base.transform.position == currentWaypoint)
			{
				targetIndex++;
				if (targetIndex >= path.Count)
				{
					break;
				}
				Vector3 nextWaypoint = path[targetIndex];
				angle = AstarManager.current.getRotateAngle(currentWaypoint, nextWaypoint);
				Rotate(AstarManager.current.getRotateAngle(currentWaypoint, nextWaypoint));
				husband.Rotate(angle);
				wife.Rotate(angle);
				currentWaypoint = nextWaypoint;
			}
			base.transform.position = Vector3.MoveTowards(base.transform.position, currentWaypoint, HGManager.current.Speed * Time.deltaTime);
			yield return null;
		}
		StopMove();
	}

	private void Rotate(float angle)
	{
		husband.transform.localPosition = new Vector3(0f - Mathf.Sin(angle), Mathf.Cos(angle), 0f) * coupleRadius;
		wife.transform.localPosition = new Vector3(Mathf.Sin(angle), 0f - Mathf.Cos(angle), 0f) * coupleRadius;
	}

	private void StopMove()
	{
		StopAllCoroutines();
		targetIndex = 0;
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
		whereToSettle.CreateBuilding();
		PoolCoupleObject();
	}

	private void PoolCoupleObject()
	{
		GameObject gameObject = base.transform.GetChild(base.transform.childCount - 1).gameObject;
		EffectManager.current.PoolObject(gameObject);
		SpiritManager.current.Couple_activated.Remove(number);
		husband = null;
		wife = null;
		whereToSettle = null;
		path.Clear();
		ObjectPoolManager.current.PoolObject(base.gameObject);
	}
}
