/*
 * Keeps the shared human settings in a scene singleton assigned in Awake, with lists of HG and
 * Couple components that HG reaches by pool number through getHG and getCouple.
 */
using System.Collections.Generic;
using UnityEngine;

public class HGManager : MonoBehaviour {

	public static HGManager current;

	public RuntimeAnimatorController[] MaleAnimators;
	public RuntimeAnimatorController[] FemaleAnimators;

	/// <summary>
	/// Percent chances compared with Random.Range(0, 100): 50 gives an even split.
	/// </summary>
	int coupleprob = 50;
	int genderprob = 50;

	int resist_evil = 50;
	/// <summary>
	/// Seconds an infected human lasts, counted by HG.Plagued.
	/// </summary>
	int resist_plague = 20;

	float speed = 1;

	float spirit_normal_disappearTime = 15;

	public List<HG> hg = new List<HG> ();
	public List<Couple> couple = new List<Couple> ();

	public int CoupleProb {
		get { return coupleprob;}
		set { coupleprob = value; }
	}

	public int GenderProb {
		get { return genderprob;}
		set { genderprob = value; }
	}

	public int Resist_Evil {
		get { return resist_evil;}
		set { resist_evil = value; }
	}

	public int Resist_Plague {
		get { return resist_plague;}
		set { resist_plague = value; }
	}

	public float Speed{
		get{ return speed; }
		set{ speed = value; }
	}

	public float Spirit_normal_disappearTime {
		get{ return spirit_normal_disappearTime; }
		set{ spirit_normal_disappearTime = value; }
	}

	public List<HG> getHG{
		get{ return hg; }
	}

	public List<Couple> getCouple{
		get{ return couple; }
	}

	void Awake () {
		current = this;
	}

	public void Add_HG(HG newHG){
		hg.Add (newHG);
	}

	public void Add_couple(Couple newCouple){
		couple.Add (newCouple);
	}

	// to be called in HG.cs
	public bool JudgeCouple () {
		// Pairing is refused while no settleable tile remains; otherwise CoupleProb 50 passes for
		// rolls 0 to 49.
		if (MapManager.current.Tiles_settleAble.Count > 0) {
			int num = Random.Range (0, 100);
			if (num < this.CoupleProb) {
				return true;
			}
		}
		return false;
	}
}
