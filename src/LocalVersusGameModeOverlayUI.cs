using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> The old local versus overlay: both scores and the score to reach. </summary>
public class LocalVersusGameModeOverlayUI : MonoBehaviour
{
	public Text left_score_text;
	public Text right_score_text;
	public Text target_score_text;

	public void setBothScoresText( ObscuredInt left_score, ObscuredInt right_score )
	{
		this.left_score_text.text = left_score.ToString();
		this.right_score_text.text = right_score.ToString();
	}

	public void setTargetScoreText( ObscuredInt target_score )
	{
		this.target_score_text.text = target_score.ToString();
	}
}
