/*
 * Serialises path requests so that only one search runs at a time. RequestPath queues a request
 * and starts it if nothing is running. FinishedProcessingPath gives the result to that request's
 * callback and then starts the next queued one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PathRequestManager : MonoBehaviour {

	PathRequest currentPathRequest;

	public static PathRequestManager instance;
	public Pathfinding pathfinding;

	bool isProcessingPath;

    Queue<PathRequest> pathRequestQueue = new Queue<PathRequest>();



    void Awake() {
		instance = this;
		pathfinding = gameObject.AddComponent<Pathfinding> ();
	}

	/// <summary>
	/// A static entry point; Awake must have set instance before any call.
	/// </summary>
	public static void RequestPath(Vector3 pathStart, Vector3 pathEnd, Action<Vector3[], bool> callback) {
        PathRequest newRequest = new PathRequest (pathStart, pathEnd, callback);
        instance.pathRequestQueue.Enqueue (newRequest);
		instance.TryProcessNext ();
	}

	void TryProcessNext() {
		if (!isProcessingPath && pathRequestQueue.Count > 0) {
			currentPathRequest = pathRequestQueue.Dequeue ();
			isProcessingPath = true;
            pathfinding.StartFindPath (currentPathRequest.pathStart, currentPathRequest.pathEnd);
		}
	}

	public void FinishedProcessingPath(Vector3[] path, bool success) {
		// The callback runs while isProcessingPath is still true, so a request made inside it only
		// queues; the TryProcessNext below then starts it.
		currentPathRequest.callback(path, success);
		isProcessingPath = false;
		TryProcessNext ();
	}

	class PathRequest {

        public PathRequest (Vector3 _start, Vector3 _end, Action<Vector3[], bool> _callback) {
            pathStart = _start;
            pathEnd = _end;
            callback = _callback;
        }

        public Vector3 pathStart;
		public Vector3 pathEnd;
		public Action<Vector3[], bool> callback;
	}

}
