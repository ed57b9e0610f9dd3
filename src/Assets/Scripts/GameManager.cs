/*
 * Runs an endless lane runner: it restores saved coins and skin, hangs a chain of body segments
 * behind the player and fills the track ahead with rows of boxes, walls and items at rising z.
 * Spawned objects come from pooled queues when any are waiting; otherwise they are instantiated.
 * ItemHandler returns items to queueItem once they fall behind the player. Each frame the player
 * moves forward, touch drags push it sideways within about ±1.7 in x, and the camera eases toward
 * a point set by the player's z. Assigning IsOver ends a run and shows either the keep panel,
 * whose revive goes through OnKeepClick and InitKeep, or the start panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

/// <summary>
/// Other scripts reach the single instance through GameManager.Instance, for example ItemHandler
/// reading player and queueItem.
/// </summary>
public class GameManager : SingletonMono<GameManager> {

    public GameObject boxPref, wallPref, bodyPref, itemPref;
    public Transform boxContain, itemContain, wallContain, bgBoxContain;
    /// <summary>
    /// Pools of inactive objects: each Spawn method dequeues from its pool before instantiating.
    /// The queues are created in InitStart, so nothing may spawn or enqueue before OnEnable has
    /// run.
    /// </summary>
    public Queue<GameObject> queueBox, queueWall, queueItem, queueBGBox, queueSnackBody;

    /// <summary>
    /// These scales are reapplied on every spawn because pooled objects are reparented and reused.
    /// </summary>
    private Vector3  boxScale = new Vector3(80, 80, 80), wallScale = new Vector3(40, 80, 1000), itemScale = new Vector3(20, 20, 20), bgBoxScale = new Vector3(50, 100, 300);
    /// <summary>
    /// Five lanes sit offset apart, starting at xPos: -1.6, -0.8, 0, 0.8, 1.6 (−1.6 + 4×0.8).
    /// xOriginal restores xPos after each row, and zPos is the next row's z, usually advancing by
    /// offset + addZ = 3.8.
    /// </summary>
    private float offset = 0.8f, zPos = 50, xPos = -1.6f, xOriginal, addZ = 3;
    /// <summary>
    /// amount is the lane count; count numbers the rows Create has produced and drives its
    /// every-25-rows rule.
    /// </summary>
    private int amount = 5, count;
   
    private bool boxCreated, isStart;

    public GameObject player, overObj, startObj, shopObj;
    public int score;
    public LeaderBoardHandler leaderboard;
    public GameObject last;
    /// <summary>
    /// Segment count that FixedUpdate writes onto the player's two labels.
    /// </summary>
    public int countBody;
    private Transform newBodyPart;
    public GameObject cameraTop, cameraBehind;
    public bool canFollow;
    public int countRemain;
    public GameObject boxHit, bgBoxPre, bgBoxPre2;
    public int skin, coin;
    private Sprite[] arrTexture;
    public Material snackMaterial;
    public GameObject particle, coinEffect;
    private float zSave;
    public Sprite spriteAgain;
    public Text txtCoin;
    [Range(0, 1)]
    public float smoothTime = 0.5f;
    public Transform bodyContain;
    public Text txtCurrentCoin;
    private float speedMove = 7, speedTurn = 0.5f;
    private int zPosBGBox = -25;
    /// <summary>
    /// PlayerPrefs keys for saved coins, chosen skin and best score.
    /// </summary>
    private string COIN = "COIN", SKIN = "SKIN", BEST = "BEST";
    public GameObject playerPref;

    /// <summary>
    /// The setter also writes the label, so txtCurrentCoin must be assigned before any set.
    /// </summary>
    int currentCoin;
    public int CurrentCoin { get{
            return currentCoin;
        } set { currentCoin = value;
            txtCurrentCoin.text = currentCoin.ToString();
        } }

    /// <summary>
    /// isReplay makes InitStart in the reloaded scene skip the start menu and begin play at once.
    /// </summary>
    public void OnAgainClick()
    {
        Constance.isReplay = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Revives after a game over: a new head at keepPos (saved by IsOver), four linked segments,
    /// and every item, wall and box within 50 units of it deactivated.
    /// </summary>
    public void InitKeep()
    {
        var go = Instantiate(playerPref.transform, keepPos, Quaternion.identity).gameObject; //Instantiate player
        go.name = "Player";
        go.transform.SetParent(bodyContain);
        GameManager.Instance.last = go;
        player = go;

        // Each pass links a new tail: the old tail's behind points to it, its targetObj points
        // back to the old tail, then it becomes last. The head carries PlayerHandler; later
        // segments carry SnackBody.
        for (int i = 0; i < 4; i++)
        {
            newBodyPart = Instantiate(GameManager.Instance.bodyPref.transform, GameManager.Instance.last.transform.position, Quaternion.identity);
            newBodyPart.transform.SetParent(bodyContain);
            if (GameManager.Instance.last.GetComponent<PlayerHandler>() != null)
            {
                GameManager.Instance.last.GetComponent<PlayerHandler>().behind = newBodyPart.gameObject;
            }
            else
            {
                GameManager.Instance.last.GetComponent<SnackBody>().behind = newBodyPart.gameObject;
            }
            newBodyPart.GetComponent<SnackBody>().targetObj = GameManager.Instance.last;
            GameManager.Instance.last = newBodyPart.gameObject;
            GameManager.Instance.countBody++;
        }
        foreach (Transform child in itemContain)
        {
            if (Vector3.Distance(child.transform.position, player.transform.position) < 50)
            {
                child.gameObject.SetActive(false);
            }
        }

        foreach (Transform child in wallContain)
        {
            if (Vector3.Distance(child.transform.position, player.transform.position) < 50)
            {
                child.gameObject.SetActive(false);
            }
        }

        foreach (Transform child in boxContain)
        {
            if (Vector3.Distance(child.transform.position, player.transform.position) < 50)
            {
                child.gameObject.SetActive(false);
            }
        }

        keepObj.SetActive(false);
        canmove = true;
        // Sets the field, not IsOver, so the setter's game-over sequence does not run again.
        isOver = false;
        canFollow = true;
        isKeep = false;
        // With isKeeped set, the next game over shows the start panel instead of offering another
        // keep.
        Constance.isKeeped = true;

        txtCoin.transform.parent.gameObject.SetActive(true);
        txtCurrentCoin.transform.parent.gameObject.SetActive(true);
    }

    Vector3 keepPos;
    public GameObject keepObj;
    public bool isKeep;
    bool isShowKeeped;

    /// <summary>
    /// isKeep records that a revive was asked for while the rewarded video plays.
    /// </summary>
    public void OnKeepClick()
    {
        isKeep = true;
        GoogleMobileAdsDemoScript.Instance.ShowRewardBasedVideo();
    }

    /// <summary>
    /// Adds to coin and saves it at once.
    /// </summary>
    public void UpdatePlayerCoin(int _coin)
    {
        coin += _coin;
        PlayerPrefs.SetInt(COIN, coin);
    }

    /// <summary>
    /// Adds to coin and updates only the label; the total is saved later by the IsOver setter.
    /// </summary>
    public void AddCoin(int _coin)
    {
        coin += _coin;
        txtCoin.text = coin.ToString();
    }

    /// <summary>
    /// index must fall inside arrTexture, which InitStart loads from Resources "Skins"; calling
    /// this before OnEnable or with a bad index throws.
    /// </summary>
    public void ChangeSkin(int index)
    {
        skin = index;
        snackMaterial.mainTexture = arrTexture[skin].texture;
        PlayerPrefs.SetInt(SKIN, skin);
    }

    public bool IsStart
    {
        set { isStart = value; }
        get { return isStart; }
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a first launch starts with zero coins and
    /// skin 0.
    /// </summary>
    void Awake()
    {
        coin = PlayerPrefs.GetInt(COIN);
        skin = PlayerPrefs.GetInt(SKIN);
    }

    void OnEnable()
    {
        InitStart();
    }

    /// <summary>
    /// Order matters: queues must exist before Init spawns into them, and last must already
    /// reference the head object before the body loop reads its position.
    /// </summary>
    private void InitStart()
    {
        startObj.GetComponent<StartHandler>().txtCoin.text = coin.ToString();
        startObj.GetComponent<StartHandler>().txtBest.text = PlayerPrefs.GetInt(BEST).ToString();
        txtCoin.text = coin.ToString();
        Constance.RequestBanner();
        GoogleMobileAdsDemoScript.Instance.RequestRewardBasedVideo();

        arrTexture = Resources.LoadAll<Sprite>("Skins");

        canFollow = true;
        xOriginal = xPos;
        queueWall = new Queue<GameObject>();
        queueBox = new Queue<GameObject>();
        queueItem = new Queue<GameObject>();
        queueBGBox = new Queue<GameObject>();
        queueSnackBody = new Queue<GameObject>();

        RenderSettings.fog = true;
        // Builds the starting four-segment chain with the same linking as InitKeep.
        for (int i = 0; i < 4; i++)
        {
            newBodyPart = Instantiate(GameManager.Instance.bodyPref.transform, GameManager.Instance.last.transform.position, Quaternion.identity);
            newBodyPart.transform.SetParent(bodyContain);
            if (GameManager.Instance.last.GetComponent<PlayerHandler>() != null)
            {
                GameManager.Instance.last.GetComponent<PlayerHandler>().behind = newBodyPart.gameObject;
            }
            else
            {
                GameManager.Instance.last.GetComponent<SnackBody>().behind = newBodyPart.gameObject;
            }
            newBodyPart.GetComponent<SnackBody>().targetObj = GameManager.Instance.last;
            GameManager.Instance.last = newBodyPart.gameObject;
            GameManager.Instance.countBody++;
        }

        // Pre-generates the track; needs the queues created above.
        Init();

        // On a replay, the menus are hidden and movement enabled just as OnPlayClick does.
        if (Constance.isReplay)
        {
            startObj.SetActive(false);

            canmove = true;
            shopObj.SetActive(false);
            startObj.SetActive(false);
            IsStart = true;
            txtCoin.transform.parent.gameObject.SetActive(true);
            txtCurrentCoin.transform.parent.gameObject.SetActive(true);
        }
    }
    
    public void SpawnBody()
    {
        GameObject item;
        if (queueSnackBody.Count > 0)
        {
            item = queueItem.Dequeue();
            item.SetActive(true);
        }
        else
        {
            item = Instantiate(itemPref);
        }
    }

    /// <summary>
    /// Index 0 selects the top camera; any other value selects the behind camera.
    /// </summary>
    public void OnChoiceModeClick(int index)
    {
        if (index == 0)
        {
            cameraTop.SetActive(true);
            cameraBehind.SetActive(false);
        }
        else
        {
            cameraTop.SetActive(false);
            cameraBehind.SetActive(true);
        }
    }

    /// <summary>
    /// Appends count segments to the tail with the same linking; zero or a negative count adds
    /// none.
    /// </summary>
    public void CreateBody(int count)
    {
        for (int i = 0; i < count; i++)
        {
            newBodyPart = Instantiate(GameManager.Instance.bodyPref.transform, GameManager.Instance.last.transform.position, Quaternion.identity);
            newBodyPart.transform.SetParent(bodyContain);
            if (GameManager.Instance.last.GetComponent<PlayerHandler>() != null)
            {
                GameManager.Instance.last.GetComponent<PlayerHandler>().behind = newBodyPart.gameObject;
            }
            else
            {
                GameManager.Instance.last.GetComponent<SnackBody>().behind = newBodyPart.gameObject;
            }
            newBodyPart.GetComponent<SnackBody>().targetObj = GameManager.Instance.last;
            GameManager.Instance.last = newBodyPart.gameObject;
        }
    } 

    /// <summary>
    /// During a game over the button reloads the scene; otherwise it starts the run.
    /// </summary>
    public void OnPlayClick(GameObject btn)
    {
        SoundManager.Instance.PlaySound(SoundType.Click, 1);
        if (IsOver)
        {
            Application.LoadLevel(Application.loadedLevelName);
        }
        else
        {
            if (!GameManager.Instance.IsOver)
            {
                foreach (Transform child in startObj.GetComponent<StartHandler>().lstButton)
                {
                    // Moves each start button to x = -2000, out of view.
                    child.localPosition = new Vector3(-2000, child.transform.localPosition.y, 0);
                }
            }

            canmove = true;
            shopObj.SetActive(false);
            startObj.SetActive(false);
            IsStart = true;
            txtCoin.transform.parent.gameObject.SetActive(true);
            txtCurrentCoin.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Picks lane 0–4 (the upper bound of Random.Range for ints is exclusive); lane 3 gives x =
    /// -1.6 + 3×0.8 = 0.8. zPos then advances 3.8.
    /// </summary>
    private void SpawnOneItem()
    {
        int index = UnityEngine.Random.Range(0, amount);
        SpawnItem(new Vector3(xPos + index * offset, 0, zPos), 0);
        xPos = xOriginal;
        zPos += offset + addZ; 
    }

    private void SpawnFullBox()
    {
        for (int i = 0; i < amount; i++)
        {
            SpawnBox(new Vector3(xPos, 0, zPos), i);
            xPos += offset;
        }
        xPos = xOriginal;
        // SpawnLineWall also adds offset to zPos, so this row advances zPos by 0.8 + 3.8 = 4.6 in
        // total.
        SpawnLineWall(zPos - 4.6f);
        zPos += offset + addZ;
    }

    void OnDestroy()
    {
        StopAllCoroutines();
        CancelInvoke();
    }

    /// <summary>
    /// Tries four wall slots at x = xPos + 1.2 + i×0.8, that is -0.4, 0.4, 1.2 and 2.0. It places
    /// at most two walls and passes each wall's order (0 or 1) as its index.
    /// </summary>
    private void SpawnLineWall(float _z)
    {
        int temp = 0;
        for (int i = 0; i < amount - 1; i++)
        {
            // Range(0, 10) > 2 accepts 3–9, so each slot has a 70% chance until two walls exist.
            if (UnityEngine.Random.Range(0, 10) > 2 && temp < 2)
            {
                SpawnWall(new Vector3(xPos + offset + offset/2, 0, _z), temp);
                temp++;
            }
            xPos += offset;
        }
        xPos = xOriginal;
        zPos += offset;
    }
    
    int countBoxInLine;
    /// <summary>
    /// Each lane independently gets a box with 20% chance (only 8 or 9 pass &gt; 7), so a row can
    /// be empty.
    /// </summary>
    private void SpawnOneBox()
    {
        for (int i = 0; i < amount; i++)
        {
            if (UnityEngine.Random.Range(0, 10) > 7)
            {
                SpawnBox(new Vector3(xPos + i*offset, 0, zPos), 0);
                countBoxInLine++;
            }
            
        }
        countBoxInLine = 0;
        xPos = xOriginal;
        zPos += offset + addZ;
    }
    bool canSpawBox;
    int countFromWall;
    bool wallCreated;
    bool isRepareCreateFull;
    bool isOver;

    /// <summary>
    /// Makes three rows per call, and each row adds 0.4 to zPos on top of its own advance. Init
    /// calls this 50 times, producing 150 rows.
    /// </summary>
    public void Create()
    {
        for (int i = 0; i < 3; i++, count++, zPos += 0.4f)
        {
            // Trace: at count 25, a wall line is placed 20 units back and the flag is set. At
            // count 26 the flag re-enters here, countFromWall is 1, and a full box row is spawned.
            // Count 0 passes the modulo test but falls through because count > 0 fails.
            if (count % 25 == 0 || isRepareCreateFull)
            {
                if (count > 0)
                {
                    if (isRepareCreateFull == false)
                    {
                        SpawnLineWall(zPos - 20);
                        isRepareCreateFull = true;
                        countFromWall = 0;
                    }
                    
                    if(count > 0 && countFromWall == 1)
                    {
                        SpawnFullBox();
                        boxCreated = true;
                        isRepareCreateFull = false;
                        countFromWall = 0;
                    }
                    countFromWall++;
                    continue;
                }
                
            }

            if (isRepareCreateFull) continue;

            // Values 7–9 pass, so 30% of ordinary rows hold one item and 70% are box rows.
            if (UnityEngine.Random.Range(0, 10) > 6)
            {
                SpawnOneItem();
            }
            else
            {
                SpawnOneBox();
            }
        }
    }

    /// <summary>
    /// Reloads the scene without changing Constance.isReplay.
    /// </summary>
    public void OnContinueClick()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public bool canmove;
    /// <summary>
    /// Any assignment, true or false, runs the whole sequence: sound, destroying every body
    /// segment, cancelling invokes, posting the score, saving coins and showing an interstitial.
    /// </summary>
    public bool IsOver
    {
        get { return isOver; }
        set
        {
            isOver = value;
            SoundManager.Instance.PlaySound(SoundType.Over, 1);
            foreach (Transform child in bodyContain)
            {
                Destroy(child.gameObject);
            }
            CancelInvoke();
            startObj.GetComponent<StartHandler>().txtSCore.text = score.ToString();
            leaderboard.UpdateScore(score);
            PlayerPrefs.SetInt(COIN, coin);
            GoogleMobileAdsDemoScript.Instance.ShowInterstitial();

            // A new interstitial is requested on 30% of game overs (7–9 of 0–9).
            if (UnityEngine.Random.Range(0, 10) > 6)
            {
                GoogleMobileAdsDemoScript.Instance.RequestInterstitial();
            }

            // Best score only ever rises.
            if(PlayerPrefs.GetInt(BEST) < score)
            {
                PlayerPrefs.SetInt(BEST, score);
            }

            startObj.GetComponent<StartHandler>().txtBest.text = PlayerPrefs.GetInt(BEST).ToString();
            
            txtCoin.transform.parent.gameObject.SetActive(false);
            txtCurrentCoin.transform.parent.gameObject.SetActive(false);

            // Saved so InitKeep can revive at this spot.
            keepPos = player.transform.position;
            // The first game over in a run offers the keep panel. The next one clears isKeeped and
            // shows the start panel.
            if (!Constance.isKeeped)
            {
                keepObj.SetActive(true);
                startObj.SetActive(false);
                overObj.SetActive(false);
            }
            else
            {
                Constance.isKeeped = false;
                startObj.SetActive(true);
                keepObj.SetActive(false);
                overObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 50 Create calls give 150 track rows; 20 background boxes follow.
    /// </summary>
    private void Init()
    {
        for (int i = 0; i < 50; i++)
        {
            Create();
        }

        for (int i = 0; i < 20; i++)
        {
            SpawnBGBox();
        }
    }

    private Vector3 tmpMousePosition;
    private Vector2 tmpMousePosition2D;

    /// <summary>
    /// After start, if the player was destroyed, the object named "Player" under bodyContain is
    /// picked up again.
    /// </summary>
    void Update()
    {
        if (IsStart && player == null && bodyContain.childCount > 0)
        {
            player = bodyContain.FindChild("Player").gameObject;
        }

        if (player)
        {
            // Shows the number of bodyContain children other than the head.
            player.transform.GetChild(0).GetComponent<TextMesh>().text = (bodyContain.childCount - 1).ToString();
            player.transform.GetChild(1).GetComponent<TextMesh>().text = (bodyContain.childCount - 1).ToString();
        }

        if (!IsOver)
        {
            MoveFoward();
            Turn();
        }
    }

    /// <summary>
    /// Rotation is reset each physics step; the labels are overwritten here with countBody.
    /// </summary>
    void FixedUpdate()
    {
        if (player)
        {
            player.transform.rotation = Quaternion.identity;
            player.transform.GetChild(0).GetComponent<TextMesh>().text = GameManager.Instance.countBody.ToString();
            player.transform.GetChild(1).GetComponent<TextMesh>().text = GameManager.Instance.countBody.ToString();
            MoveFoward();
            if (canFollow)
            {
                CameraFollow();
            }
        }
    }

    /// <summary>
    /// velocity restarts at zero each call, so SmoothDamp carries no speed between steps. A camera
    /// named "Top" aims at y 10, 2 units ahead of the player; any other aims at y 1.5, 20 units
    /// behind. x is kept.
    /// </summary>
    private void CameraFollow()
    {
        var camTransform = Camera.main.transform;
        Vector3 velocity = Vector3.zero;
        camTransform.position = Vector3.SmoothDamp(camTransform.position, new Vector3(camTransform.transform.position.x,(camTransform.name == "Top") ? 10: 1.5f, (camTransform.name == "Top") ? player.transform.position.z + 2: player.transform.position.z - 20), ref velocity, smoothTime);
    }

    /// <summary>
    /// Moves along this manager's forward axis at 7 units per second.
    /// </summary>
    private void MoveFoward()
    {
        if (canmove && !IsOver && player)
        {
            player.transform.position += transform.forward * speedMove * Time.deltaTime;
        }
    }
    
    bool isMove;
    float current;
    float distance;
    /// <summary>
    /// Drives sideways movement from touch drags and keeps the player inside the lane bounds.
    /// </summary>
    private void Turn()
    {
        // Once the player passes boxHit in z, camera following resumes.
        if(GameManager.Instance.boxHit != null)
        {
            if(player.transform.position.z > GameManager.Instance.boxHit.transform.position.z)
            {
                GameManager.Instance.canFollow = true;
            }
        }

        if (!GameManager.Instance.IsStart) return;

        if (!player) return;

        // Sideways velocity is cleared every call, so the player drifts only while a drag is
        // moving.
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;

        if (Input.touchCount > 0)
        {
            if (tmpMousePosition2D != Input.GetTouch(0).position)
            {
                isMove = true;
                tmpMousePosition2D = Input.GetTouch(0).position;
            }
            else
            {
                current = Input.GetTouch(0).position.x;
            }
        }

        if (Input.touchCount > 0)
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                current = Input.GetTouch(0).position.x;
            }

        if (Input.touchCount > 0)
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // distance is the horizontal gap since the last sample; current is updated after
                // each move.
                distance = Mathf.Abs(Input.mousePosition.x - current);

                if (current > Input.GetTouch(0).position.x && player.transform.position.x > -1.7f && isMove && !player.gameObject.GetComponent<PlayerHandler>().isWallLeft)
                {
                    // Speed is deltaTime × 0.5 × distance: a 100-pixel drag at deltaTime 0.016
                    // gives 0.8.
                    player.GetComponent<Rigidbody>().velocity = Vector3.left * Time.deltaTime * speedTurn * distance;
                }
                else if (current < Input.mousePosition.x)
                {
                    if (player.transform.position.x < 1.7f && isMove && !player.gameObject.GetComponent<PlayerHandler>().isWallRight)
                    {
                        player.GetComponent<Rigidbody>().velocity = Vector3.right * Time.deltaTime * speedTurn * distance;
                    }
                }

                current = Input.GetTouch(0).position.x;
            }

        // Spins the third child at 500 degrees per second.
        player.transform.GetChild(2).Rotate(Vector3.right * Time.deltaTime * 500);
        // The wall flags are cleared after each use, so they block a turn only if they are set
        // again before the next call.
        player.gameObject.GetComponent<PlayerHandler>().isWallLeft = false;
        player.gameObject.GetComponent<PlayerHandler>().isWallRight = false;
        // Past ±1.6 the player snaps to ±1.7 with y reset to 0.
        if (player.transform.position.x < -1.6f)
        {
            player.transform.position = new Vector3(-1.7f, 0, player.transform.position.z);
        }
        if (player.transform.position.x > 1.6f)
        {
            player.transform.position = new Vector3(1.7f, 0, player.transform.position.z);
        }
    }

    /// <summary>
    /// Reparents, rescales and repositions before activating, so a pooled wall carries no leftover
    /// placement.
    /// </summary>
    public void SpawnWall(Vector3 position, int index)
    {
        GameObject go;
        if (queueWall.Count > 0)
        {
            go = queueWall.Dequeue();
        }
        else
        {
            go = Instantiate(wallPref);
        }
        go.transform.SetParent(wallContain);
        go.transform.localScale = wallScale;
        go.transform.localPosition = position;
        go.GetComponent<WallHandler>().index = index;
        go.SetActive(true);
    }

    public void SpawnBox(Vector3 position, int index)
    {
        GameObject go;
        if (queueBox.Count > 0)
        {
            go = queueBox.Dequeue();
        }
        else
        {
            go = Instantiate(boxPref);
        }
        go.transform.SetParent(boxContain);
        go.transform.localScale = boxScale;
        go.transform.localPosition = position;
        go.GetComponent<BoxHandler>().index = index;
        go.SetActive(true);
    }

    public void SpawnItem(Vector3 position, int index)
    { 
        GameObject go;
        if (queueItem.Count > 0)
        {
            go = queueItem.Dequeue();
        }
        else
        {
            go = Instantiate(itemPref);
        }
        go.transform.SetParent(itemContain);
        go.transform.localScale = itemScale;
        go.transform.localPosition = position;
        go.GetComponent<ItemHandler>().index = index;
        go.SetActive(true); 
    }

    /// <summary>
    /// Background pieces are placed every 15 units along z at y -0.4.
    /// </summary>
    public void SpawnBGBox()
    {
        // zPosBGBox starts at -25, so the first piece lands at (−25+5)×3 = -60 and the twentieth
        // at 75×3 = 225.
        zPosBGBox += 5;
        GameObject go;
        if (queueBGBox.Count > 0)
        {
            go = queueBGBox.Dequeue();
        }
        else
        {
            // The prefab is picked at random only when instantiating; a pooled piece keeps its
            // variant.
            go = Instantiate(UnityEngine.Random.Range(0, 2) > 0 ? bgBoxPre : bgBoxPre2);
        }
        go.transform.SetParent(bgBoxContain);
        go.transform.localScale = bgBoxScale;
        go.transform.localPosition = new Vector3(0, -0.4f, zPosBGBox*3);
        // A random start time from 0 to 10 keeps pieces from animating in step; the loops below
        // give child meshes random colours.
        go.transform.GetChild(0).GetComponent<Animator>().SetTime(UnityEngine.Random.Range(0f, 10));
        go.transform.GetChild(1).GetComponent<Animator>().SetTime(UnityEngine.Random.Range(0f, 10));
        foreach (Transform child in go.transform.GetChild(0))
        {
            if(child.childCount > 0)
            child.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(UnityEngine.Random.Range(0f, 1), UnityEngine.Random.Range(0f, 1), UnityEngine.Random.Range(0f, 1), 255);
        }
        foreach (Transform child in go.transform.GetChild(1))
        {
            if (child.childCount > 0)
                child.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(UnityEngine.Random.Range(0f, 1), UnityEngine.Random.Range(0f, 1), UnityEngine.Random.Range(0f, 1), 255);
        }
        go.SetActive(true);
    }
}
