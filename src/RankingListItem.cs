/*
 * Shows one leaderboard entry. SetData sends the signed-in player's own entry to SetMyScore, gives
 * ranks 1 to 3 a medal icon and their own frame, and shows every other rank as a number on the
 * plain frame.
 */
using UnityEngine;

public class RankingListItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel scoreLabel;
	public UISprite iconSprite;
	public UILabel rankingLabel;
	public UISprite frameSprite;

	public void SetMyScore (GPScore data)
	{
		nameLabel.text = data.Player.name;
		scoreLabel.text = data.LongScore.ToString ();
		frameSprite.spriteName = "ranking_frame02";
		// The label ends up showing cleared stages plus one; for example, 9 cleared shows 10.
		scoreLabel.text = GameManager.Instance.PlayerData.cleardStage + 1 + "";

		iconSprite.gameObject.SetActive (false);
		rankingLabel.gameObject.SetActive (true);
		rankingLabel.text = data.Rank.ToString ();
	}

	public void SetData (GPScore data)
	{
		// The player's own entry returns here, so it keeps the ranking_frame02 frame whatever its
		// rank.
		if (data.PlayerId == GooglePlayManager.Instance.player.playerId) {
			SetMyScore (data);
			return;
		}

		nameLabel.text = data.Player.name;
		scoreLabel.text = data.LongScore.ToString ();

		// Medal sprites are named by rank, so rank 2 uses "ranking02".
		if (data.Rank <= 3) {
			iconSprite.gameObject.SetActive (true);
			iconSprite.spriteName = "ranking0" + data.Rank;
			rankingLabel.gameObject.SetActive (false);
			switch (data.Rank) {
			case 1:
				frameSprite.spriteName = "ranking_frame03";
				break;
			case 2:
				frameSprite.spriteName = "ranking_frame04";
				break;
			case 3:
				frameSprite.spriteName = "ranking_frame05";
				break;
			}
		} else {
			iconSprite.gameObject.SetActive (false);
			rankingLabel.gameObject.SetActive (true);
			rankingLabel.text = data.Rank.ToString ();
			frameSprite.spriteName = "ranking_frame00";
		}
	}
}
