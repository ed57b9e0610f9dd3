/*
 * Start menu. On each enable it shows the coin count and slides its buttons in one by one. Its
 * buttons open the leaderboard, the shop or a rewarded video, and hide this menu where needed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class StartHandler : MonoBehaviour
{	
    public GameObject leaderBoard;
	public GameObject shop;

	public Text txtSCore;
    public Text txtBest;
    public Text txtCoin;
	public Button btnStart;
    public List<Transform> lstButton;
    int index;

    public void OnLeaderBoardClick()
	{
		SoundManager.Instance.PlaySound(SoundType.Click);
		leaderBoard.GetComponent<LeaderBoardHandler>().OnMoveToShow();
		this.gameObject.SetActive(false);
	}

	public void OnShopClick()
	{
		SoundManager.Instance.PlaySound(SoundType.Click);
		shop.SetActive(true);
		this.gameObject.SetActive(false);
	}

	public void OnShowVideoClick()
	{
		SoundManager.Instance.PlaySound(SoundType.Click);
		GoogleMobileAdsDemoScript.Instance.ShowRewardBasedVideo();
	}

	void OnEnable()
    {
        index = 0;

        txtCoin.text = GameManager.Instance.coin.ToString();

        // MoveObj runs every 0.1 s from now, so the buttons start moving 0.1 s apart.
        InvokeRepeating("MoveObj", 0, 0.1f);
    }

    void MoveObj()
    {
        if(index < lstButton.Count)
        {
            // Tweens the button to local x 0 over half a second. Once index passes the end of the
            // list, further calls do nothing.
            iTween.MoveTo(lstButton[index].gameObject, iTween.Hash("x", 0, "islocal", true, "time", 0.5f, "onComplete", "CompleteMove", "oncompletetarget", this.gameObject, "easetype", iTween.EaseType.easeInOutBack));
            index++; 
        }
        
    }

    void CompleteMove()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
				
	}

    void OnDisable()
    {
        
    }
    
}
