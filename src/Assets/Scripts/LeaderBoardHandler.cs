/*
 * Drives the online leaderboard panel. It fetches the top scores on wake, fills a scrolling list,
 * and registers, updates and looks up the local player's score through one score-board service.
 * Every request passes this object as its callback, so OnSuccess and OnException tell replies
 * apart by dataType, which each caller sets just before sending. Replies chain: a ranking fetch
 * triggers a lookup of the stored user, a save or update triggers the same lookup, and that lookup
 * fills the my-rank texts. Player name, score id and best score persist in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;

public class LeaderBoardHandler : MonoBehaviour, App42CallBack
{
    public GameObject start;

    /// <summary>
    /// Marks which request is outstanding. None marks a name check from SaveScore, and it is that
    /// check's failure that leads to a new save.
    /// </summary>
    enum ResponseDataType
    {
        None, Save, Rank, Update, GetAUser
    };
    ResponseDataType dataType;

    /// <summary>
    /// These are PlayerPrefs keys. An empty string from GetString means the value was never stored.
    /// </summary>
    private const string USERNAME = "USERNAME";
    private const string SCORE = "SCORE";
    private const string DEVICEID = "DEVICEID";
    private const string USERID = "USERID";

    public GameObject leaderBoardPre;
    public Transform contain;

    Constant cons = new Constant();
    ServiceAPI sp;
    ScoreBoardService scoreBoardService;

    public string success;

    /// <summary>
    /// Running content height for the ranking list, growing by 100 for each row added.
    /// </summary>
    int height;

    public double userScore = 1000;
    public double Score1 = 2000;
    /// <summary>
    /// Number of top entries requested in OnGetData.
    /// </summary>
    public int max = 2;
    public int offSet = 1;

    string result = string.Empty;

    public GameObject fail;
    public InputField inpName;
    public GameObject txtFail;
    public Text txtmyName;
    public Text txtMyRank;
    public Text txtMyScore;

    void Awake()
    {
        // With no stored name, the name entry box is shown. OnSuccess hides it again after a
        // successful save.
        if (PlayerPrefs.GetString(USERNAME).Length < 1)
        {
            inpName.transform.parent.gameObject.SetActive(true);
        }
        // sp must exist before any request. UpdateScore checks it because it can be called from
        // outside.
        sp = new ServiceAPI(cons.apiKey, cons.secretKey);
        OnGetData();
    }

    public void OnMoveToShow()
    {
        // Local y 0 brings the panel on screen, and OnMoveToHide sends it to y 5000, out of view.
        // Both moves take half a second.
        iTween.MoveTo(this.gameObject, iTween.Hash("y", 0, "isLocal", true, "time", 0.5f));
    }

    public void OnMoveToHide()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("y", 5000, "isLocal", true, "time", 0.5f));
    }

    void OnEnable()
    {
        // These placeholders stay until a GetAUser reply writes the real rank, score and name.
        txtMyRank.text = "-";
        txtMyScore.text = "-";
        txtmyName.text = "-";
    }

    public void OnCloseClick()
    {
        SoundManager.Instance.PlaySound(SoundType.Click);
        start.SetActive(true);
        OnMoveToHide();
    }

    void OnGetData()
    {
        dataType = ResponseDataType.Rank;
        scoreBoardService = sp.BuildScoreBoardService();
        scoreBoardService.GetTopNRankings(cons.gameName, max, this);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UpdateScore(double score)
    {   
        var userID = PlayerPrefs.GetString(USERID);
        // A stored score id longer than three characters counts as registered. Otherwise nothing
        // is sent.
        if (userID.Length > 3)
        {
            // Compares the score against the stored best, with an empty value read as 0. With a
            // stored "150", a score of 200 sends an update, while 120 only refreshes the player's
            // rank.
            if (score > double.Parse(PlayerPrefs.GetString(SCORE) != string.Empty ? PlayerPrefs.GetString(SCORE) : "0"))
            {
                dataType = ResponseDataType.Update;

                if (sp == null)
                {
                    Debug.Log("null");
                    return ;
                }

                scoreBoardService = sp.BuildScoreBoardService();
                scoreBoardService.EditScoreValueById(userID, score, this);
            }
            else if (sp != null)
            {
                scoreBoardService = sp.BuildScoreBoardService();
                dataType = ResponseDataType.GetAUser;
                GetAUser(PlayerPrefs.GetString(USERNAME));
            }
        }
    }

    /// <summary>
    /// Asks for the ranking of username, and the reply lands in the GetAUser branch of OnSuccess.
    /// It needs scoreBoardService to be built already.
    /// </summary>
    public void GetAUser(string username)
    {
        dataType = ResponseDataType.GetAUser;
        scoreBoardService.GetUserRanking(cons.gameName, username, this);
    }

    public void SaveScore(string _userName, double _score)
    {
        // An empty name shows txtFail and sends no request. For a non-empty name, the lookup runs
        // on the trimmed name with dataType None: success shows txtFail, and an exception triggers
        // the save in OnException.
        if (_userName.Length > 0)
        {
            dataType = ResponseDataType.None;
            scoreBoardService.GetUserRanking(cons.gameName, _userName.Trim(), this);
        }
        else
            txtFail.SetActive(true);
    }

    public void OnSuccess(System.Object obj)
    {
        if (obj is Game)
        {
            Game game = (Game)obj;
            result = game.ToString();
            // A None reply means the lookup found the name, so the failure text is shown.
            if (dataType == ResponseDataType.None)
            {
                txtFail.SetActive(true);
            }
            if (game.GetScoreList() != null)
            {
                IList<Game.Score> lst = game.GetScoreList();
                //Save Score
                if (dataType == ResponseDataType.Save)
                {
                    inpName.transform.parent.gameObject.SetActive(false);
                    // The first score in the save reply gives the id that UpdateScore later uses.
                    PlayerPrefs.SetString(USERID, lst[0].GetScoreId());

                    GetAUser(PlayerPrefs.GetString(USERNAME));
                }
                else if (dataType == ResponseDataType.Rank)
                {
                    // Rows are ranked by list order starting from 1. With max 2, the loop adds two
                    // rows and height ends at 200.
                    for (int i = 0; i < lst.Count; i++)
                    {
                        GameObject itemRanking = GameObject.Instantiate(leaderBoardPre);
                        itemRanking.GetComponent<ItemRankingHandler>().Init(i + 1, lst[i].GetUserName(), (int)lst[i].GetValue());
                        itemRanking.transform.SetParent(contain);
                        itemRanking.transform.localScale = Vector3.one;
                        itemRanking.transform.localPosition = Vector3.zero;
                        height += 100;
                    }

                    // Only the height changes, so the scroll area fits the rows while the width is
                    // kept.
                    contain.GetComponent<RectTransform>().sizeDelta = new Vector2(contain.GetComponent<RectTransform>().sizeDelta.x, height);
                    GetAUser(PlayerPrefs.GetString(USERNAME));
                }
                else if (dataType == ResponseDataType.GetAUser)
                {
                    txtFail.gameObject.SetActive(false);
                    txtMyRank.text = lst[0].GetRank().ToString();
                    txtMyScore.text = lst[0].GetValue().ToString();
                    txtmyName.text = lst[0].GetUserName();
                }
                else if (dataType == ResponseDataType.Update)
                {
                    // Keeps the server's value as the new local best, then refreshes the rank
                    // texts.
                    PlayerPrefs.SetString(SCORE, lst[0].GetValue().ToString());
                    dataType = ResponseDataType.GetAUser;
                    GetAUser(PlayerPrefs.GetString(USERNAME));
                }
            }
        }
        else
        {
            if (dataType == ResponseDataType.Rank)
            {
                fail.SetActive(true);
            }
            // Any reply that is not a single Game is read as a list of games and only logged.
            IList<Game> gameList = (IList<Game>)obj;
            result = gameList.ToString();
            for (int i = 0; i < gameList.Count; i++)
            {
                Debug.Log("GameName is   : " + gameList[i].GetName());
                Debug.Log("Description is  : " + gameList[i].GetDescription());
            }
        }
    }
    public void OnException(System.Exception e)
    {
        // A failed top-rankings fetch shows the fail panel. fail may be unassigned, hence the null
        // check.
        if (fail != null && dataType == ResponseDataType.Rank)
        {
            fail.SetActive(true);
        }
        result = e.ToString();
        Debug.Log("EXCEPTION : " + e);

        // A failed name lookup from SaveScore is taken as the name being free. The name and the
        // current game score are stored locally and then sent as a new score, whose reply goes to
        // the Save branch.
        if(dataType == ResponseDataType.None)
        {
            dataType = ResponseDataType.Save;
            PlayerPrefs.SetString(USERNAME, inpName.text);
            PlayerPrefs.SetString(SCORE, GameManager.Instance.score.ToString());
            
            scoreBoardService = sp.BuildScoreBoardService();
            scoreBoardService.SaveUserScore(cons.gameName, inpName.text, GameManager.Instance.score, this);
        }
    }

    public string getResult()
    {
        return result;
    }

    public void OnSaveScoreClick()
    {
        // Registers with whatever the name box holds and the score of the last game.
        SaveScore(inpName.text, GameManager.Instance.score);
    }

    void EnableCanPlay()
    {
    }
}
