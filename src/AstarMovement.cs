/*
 * Holds one mover's path state: waypoints, index of the next one, current and target nodes.
 */
using UnityEngine;
using System.Collections.Generic;

class AstarMovement
{
    public int targetIndex;
    public List<Vector3> path = new List<Vector3>();
    public Node currentNode;
    public Node targetNode;
}
