/*
 * Keeps score data across scene loads. Outside level 4 it copies the player's counters every
 * frame. In level 4 it awards badges and a rank from the last copied values.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoreInfo : MonoBehaviour {
	public int rankOne = 35;
	public int rankTwo = 50;
	public int rankThree = 75;
	public int rankFour = 100;
	public int rankFive = 150;
	[NonSerialized]
	public int score;
	[NonSerialized]
	public int followers;
	[NonSerialized]
	public int timer;
	[NonSerialized]
	public object wub;
	[NonSerialized]
	public object rank;
	[NonSerialized]
	public object speedDemon;
	[NonSerialized]
	public object fullHealth;
	[NonSerialized]
	public object collector;
	public virtual void Start() {
		wub = GameObject.Find("Wub").GetComponent(typeof(NewWubController));
		// Surviving loads lets the level 4 branch still hold the earlier level's figures.
		DontDestroyOnLoad(gameObject);
	}
	public virtual void Main() {
	}
	public virtual void Update() {
		if (Application.loadedLevel != 4) {
			followers = ((NewWubController)wub).followers;
			timer = ((NewWubController)wub).timer;
			// Lower is better, and integer division is used. For example, timer 3000, 10 followers
			// and health 70 give 50 − 10 − 35 = 5, which is rank 1.
			score = ((NewWubController)wub).timer / 60 - followers - (((NewWubController)wub).health / 2);
		} else {
			// 3600 physics steps is the speed badge limit.
			if (timer < 3600) {
				speedDemon = true;
			}
			if (((NewWubController)wub).health == 100) {
				fullHealth = true;
			}
			if (followers > 15) {
				collector = true;
			}
			// A score of 150 or more matches no branch and leaves rank unset.
			if (score < rankOne) {
				rank = 1;
			} else if (score < rankTwo) {
				rank = 2;
			} else if (score < rankThree) {
				rank = 3;
			} else if (score < rankFour) {
				rank = 4;
			} else if (score < rankFive) {
				rank = 5;
			}
		}
	}
}
