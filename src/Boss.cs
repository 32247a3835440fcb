/*
 * Base of the four boss spirits that BossManager wakes at an opening seal. Activate sets the
 * boss's strength from its level and starts it, Deactivate runs when the reaper catches it and
 * pays getReward, and Move starts its movement.
 */
using UnityEngine;

public abstract class Boss : MonoBehaviour {
	public Sprite[] rotates;

	protected SpriteRenderer rend;
	protected AudioSource aud;

	public abstract void Activate(int level);
	protected abstract void setStatus(int level);
	public abstract void Deactivate();
	public abstract void Move();

	/// <summary>
	/// Picks one of the 16 rotates sprites, one per 22.5 degrees, as Spirit.Rotate does.
	/// </summary>
	protected void Rotate(Vector3 fro, Vector3 to) {
		float ang = ReaperManager.current.CalculateAngle(fro, to);
		if(ang > 360)
			ang -= 360;
		ang /= 22.5f;
		ang = Mathf.Round(ang);
		if(ang > 15) ang = 0;
		rend.sprite = rotates[(int)ang];
	}

	/// <summary>
	/// The souls a caught boss pays: 5 + 5 × the town's level, 15 at level 2.
	/// </summary>
	protected int getReward(int societyLevel) {
		return 5 + 5 * societyLevel;
	}
}
