/*
 * Shows one leaderboard row. On Start it copies the rank, username and score strings into their
 * text fields, once; userID is not shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardEntryScript : MonoBehaviour {

	public string rankString;

	public string usernameString;

	public string scoreString;

    public string userID;

	public TextMeshProUGUI rank;

	public TextMeshProUGUI username;

	public TextMeshProUGUI score;

	// Use this for initialization
	void Start () {

		rank.text = rankString;

		username.text = usernameString;

		score.text = scoreString;

	}
	
}
