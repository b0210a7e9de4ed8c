using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Texts : UnityEngine.MonoBehaviour
{
	public UnityEngine.UI.Text score;
	public UnityEngine.UI.Text highscore;

	/// <summary>
	/// Rereads both PlayerPrefs keys every frame, so the labels show 0 until those keys are set.
	/// </summary>
	public virtual void Update()
	{
		score.text = RuntimeServices.op_Addition("Score : ", UnityEngine.PlayerPrefs.GetInt("Player Score").ToString());
		highscore.text = RuntimeServices.op_Addition("High Score : ", UnityEngine.PlayerPrefs.GetInt("High Score").ToString());
	}
}
