/*
 * Skin shop that loads skin sprites, lets the player cycle through them, and buys or equips one
 * through GameManager. currentIndex is the skin on show. When it equals the equipped skin the
 * Continue button appears, otherwise a lock. Too few coins opens a dialog offering a rewarded
 * video.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopHandler : MonoBehaviour
{
	Sprite[] arrShops;
	public Image character;
    public Text txtCost;
    public Text txtIndex;
    public Text txtPlayerCost;
    public GameObject lockObj;
    public GameObject btnContinue;
	public GameObject videoDlg;

    /// <summary>
    /// Index into arrShops and cost for the skin on show.
    /// </summary>
    int currentIndex;
    int[] cost;
    int originalCost = 2000;
    GameManager manager;
	public GameObject start;
    // Start is called before the first frame update
    void Start()
    {
        manager = GameManager.Instance;
        // The order of skins follows what LoadAll returns, and the equipped skin index must fall
        // within it.
        arrShops = Resources.LoadAll<Sprite>("Shops");
        currentIndex = manager.skin;
        character.sprite = arrShops[currentIndex];

        cost = new int[arrShops.Length];
        // Cost rises by 500 per skin, starting above the base: 2500, 3000, 3500 and so on.
        for (int i = 0; i < arrShops.Length; i++)
        {
            originalCost += 500;
            cost[i] = originalCost;
        }
        txtCost.text = cost[currentIndex].ToString();

        txtIndex.text = (currentIndex + 1) + "/" + (arrShops.Length);
        if (currentIndex == manager.skin)
        {
            btnContinue.SetActive(true);
            lockObj.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            btnContinue.SetActive(false);
            lockObj.transform.parent.gameObject.SetActive(true);
        }

        txtPlayerCost.text = manager.coin.ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }
	public void OnCloseClick()
	{
		SoundManager.Instance.PlaySound(SoundType.Click);
		start.SetActive(true);
		gameObject.SetActive(false);
	}

	public void OnLeftRightClick(bool isLeft)
    {
		SoundManager.Instance.PlaySound(SoundType.Click);
		if (isLeft)
        {
            if (currentIndex == 0)
            {
                // Wraps around. With five skins, left from 0 goes to 4, and right from 4 goes to
                // 0.
                currentIndex = arrShops.Length-1;
            }
            else
            {
                currentIndex--;
            }
            character.sprite = arrShops[currentIndex];
        }
        else
        {
            if (currentIndex == arrShops.Length - 1)
            {
                currentIndex = 0;
            }
            else
            {
                currentIndex++;
            }
            character.sprite = arrShops[currentIndex];
        }
        txtCost.text = cost[currentIndex].ToString();
        txtIndex.text = (currentIndex + 1) + "/" + (arrShops.Length);

        if (currentIndex == manager.skin)
        {
            btnContinue.SetActive(true);
            lockObj.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            btnContinue.SetActive(false);
            lockObj.transform.parent.gameObject.SetActive(true);
        }
    }

    public void OnBuyCLick()
    {	
		SoundManager.Instance.PlaySound(SoundType.Click);
		// Buying needs coins at least equal to the cost. UpdatePlayerCoin gets the negative cost,
		// then the skin is equipped and the shop closes back to the start screen.
		if (manager.coin >= cost[currentIndex])
        {
            manager.UpdatePlayerCoin(-cost[currentIndex]);
            GameManager.Instance.ChangeSkin(currentIndex);
            txtPlayerCost.text = manager.coin.ToString();
            btnContinue.gameObject.SetActive(true);
			manager.shopObj.SetActive(false);
			start.SetActive(true);
		}
        else
        {
			videoDlg.SetActive(true);
		}
    }

    public void OnContinueClick()
    {
		SoundManager.Instance.PlaySound(SoundType.Click);
		// Equips the skin on show without payment. Continue is visible only on the equipped skin.
		GameManager.Instance.ChangeSkin(currentIndex);
        GameManager.Instance.shopObj.SetActive(false);
		start.SetActive(true);
	}

	public void OnNoClick()
	{
		SoundManager.Instance.PlaySound(SoundType.Click);
		videoDlg.SetActive(false);
	}

	public void OnYesClick()
	{
		SoundManager.Instance.PlaySound(SoundType.Click);
		// Starts the rewarded video and closes the offer dialog.
		GoogleMobileAdsDemoScript.Instance.ShowRewardBasedVideo();
		videoDlg.SetActive(false);
	}

	public void OnBackClick()
    {
		
	}
}
