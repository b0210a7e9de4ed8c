/*
 * Rewrites the score and high score labels every frame from stored values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Texts : MonoBehaviour
{
	public Text score;
	public Text highscore;

	public virtual void Update()
	{
		// A missing key reads as 0.
		score.text = "Score : " + PlayerPrefs.GetInt("Player Score");
		highscore.text = "High Score : " + PlayerPrefs.GetInt("High Score");
	}
}
