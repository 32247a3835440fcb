/*
 * Watches for the reaper entering the golden spirit's detection circle and switches Spirit_Gold's
 * escape on and off.
 */
using UnityEngine;

public class Spirit_Gold_Detection : MonoBehaviour {

	public static float Range = 0;
	
	void Awake () {
		Range = 0;
	}
	
	void OnTriggerEnter2D (Collider2D col) {
		if(col.gameObject.layer == (int)LAYERS.REAPER) {
			// Range counts as unset at 0.01 or less and is filled once, on the first detection.
			if(Range <= 0.01f)
				Range = Vector3.Distance(ReaperManager.current.transform.position, transform.position);
			
			Spirit_Gold.current.Detected = true;
			Spirit_Gold.current.Move();
		}
	}
	
	void OnTriggerExit2D (Collider2D col) {
		if(col.gameObject.layer == (int)LAYERS.REAPER) {
			Spirit_Gold.current.Detected = false;
		}
	}
}
