/*
 * A leaderboard row that Init fills with a rank, a name and a score in three Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemRankingHandler : MonoBehaviour {

    public Text txtIndex, txtName, txtScore;
	
	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}

    public void Init(int _index, string _name, int _score)
    {
        txtIndex.text = _index.ToString();
        txtName.text = _name;
        txtScore.text = _score.ToString();
    }
}
