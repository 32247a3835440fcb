/*
 * One cell of AstarManager's grid. gCost and hCost are the A* costs from the start and to the
 * target; they stay on the node between searches. Nodes order by fCost, then by hCost, so the
 * smaller one comes first out of the Heap.
 */
using UnityEngine;

public class Node : IHeapItem<Node> {
	public bool walkable;
	public Vector3 worldPosition;
	public int gridX;
	public int gridY;

	public int gCost;
	public int hCost;
	public Node parent;
	int heapIndex;

	public Node(bool _walkable, Vector3 _worldPos, int _gridX, int _gridY) {
		walkable = _walkable;
		worldPosition = _worldPos;
		gridX = _gridX;
		gridY = _gridY;
	}

	public Vector3 WorldPosition {
		get { return worldPosition; }
	}

	public int fCost {
		get { return gCost + hCost; }
	}

	public int HeapIndex {
		get { return heapIndex; }
		set { heapIndex = value; }
	}

	public bool isEqual(Node other) {
		return gridX == other.gridX && gridY == other.gridY;
	}

	public int CompareTo(Node other) {
		int compare = fCost.CompareTo(other.fCost);
		if (compare == 0) {
			compare = hCost.CompareTo(other.hCost);
		}
		return compare;
	}
}
