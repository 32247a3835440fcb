/*
 * Runs an A* search over AstarManager's grid inside a coroutine and reports the waypoints to
 * PathRequestManager. Costs are 10 per straight step and 14 per diagonal, and the result lists
 * world positions from start towards target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Pathfinding : MonoBehaviour {

	private PathRequestManager requestManager;

	public Pathfinding() {
		// This runs during AddComponent in PathRequestManager.Awake, after instance has been
		// assigned there, so requestManager gets set.
		requestManager = PathRequestManager.instance;
	}

	public void StartFindPath(Vector3 startPos, Vector3 targetPos) {
		StartCoroutine(FindPath(startPos,targetPos));
	}

	IEnumerator FindPath(Vector3 startPos, Vector3 targetPos) {
		Vector3[] waypoints = new Vector3[0];
		bool pathSuccess = false;

		Node startNode = AstarManager.current.NodeFromWorldPoint(startPos);
		Node targetNode = AstarManager.current.NodeFromWorldPoint(targetPos);

        // An unwalkable start or target skips the search and reports an empty array with false.
        if (startNode.walkable && targetNode.walkable)
        {
            Heap<Node> openSet = new Heap<Node>(AstarManager.current.MaxSize);
            HashSet<Node> closedSet = new HashSet<Node>();
            openSet.Add(startNode);

            while (openSet.Count > 0)
            {
                Node currentNode = openSet.RemoveFirst();
                closedSet.Add(currentNode);

                if (currentNode == targetNode)
                {
                    pathSuccess = true;
                    break;
                }

                foreach (Node neighbour in AstarManager.current.GetNeighbours(currentNode))
                {
                    if (!neighbour.walkable || closedSet.Contains(neighbour))
                    {
                        continue;
                    }

                    int newMovementCostToNeighbour = currentNode.gCost + GetDistance(currentNode, neighbour);
                    // Node costs persist between searches. A node not yet in this search's open
                    // set is always overwritten here, so stale gCost values from earlier searches
                    // never block an update.
                    if (newMovementCostToNeighbour < neighbour.gCost || !openSet.Contains(neighbour))
                    {
                        neighbour.gCost = newMovementCostToNeighbour;
                        neighbour.hCost = GetDistance(neighbour, targetNode);
                        neighbour.parent = currentNode;

                        if (!openSet.Contains(neighbour))
                            openSet.Add(neighbour);
                        else
                            openSet.UpdateItem(neighbour);
                    }
                }
            }
        }
		// The whole search finishes in the current frame; this only delays the callback by one
		// frame.
		yield return null;
		if (pathSuccess) {
			waypoints = RetracePath(startNode,targetNode);
		}
		requestManager.FinishedProcessingPath(waypoints,pathSuccess);

	}

	Vector3[] RetracePath(Node startNode, Node endNode) {
		List<Node> path = new List<Node>();
		Node currentNode = endNode;

		// Walks parent links from the end back to the start, leaving the start node out.
		while (currentNode != startNode) {
			path.Add(currentNode);
			currentNode = currentNode.parent;
		}
		Vector3[] waypoints = SimplifyPath(path);
		Array.Reverse(waypoints);
		return waypoints;

	}

	Vector3[] SimplifyPath(List<Node> path) {
		List<Vector3> waypoints = new List<Vector3>();

        // path[0] is the end node, so starting at 1 leaves it out. After reversing, nodes E, B, A
        // become the waypoints A then B. A start equal to the target gives no waypoints, with
        // success true.
        for (int i = 1; i < path.Count; i ++) {
            waypoints.Add (path[i].worldPosition);
        }
		return waypoints.ToArray();
	}

	int GetDistance(Node nodeA, Node nodeB) {
		int dstX = Mathf.Abs(nodeA.gridX - nodeB.gridX);
		int dstY = Mathf.Abs(nodeA.gridY - nodeB.gridY);

		if (dstX > dstY)
			return 14*dstY + 10* (dstX-dstY);
		return 14*dstX + 10 * (dstY-dstX);
	}
}
