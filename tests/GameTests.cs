using System;
using System.IO;
using com.shephertz.app42.paas.sdk.csharp.game;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The game's jobs through the start program's scene, its buttons and frames; saved settings and the score
// board in a temporary folder.
public class GameTests : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public GameTests()
    {
        PlayerPrefs.path = Path.Combine(folder, "prefs");
        ScoreBoardService.path = Path.Combine(folder, "board");
        Constance.isReplay = Constance.isKeeped = false;
        Engine.scenes["Main"] = Scene.Build;
        Load();
    }

    public void Dispose() { Directory.Delete(folder, true); }

    static GameManager Manager { get { return GameManager.Instance; } }
    static LeaderBoardHandler Board { get { return Manager.leaderboard; } }
    static StartHandler Start { get { return Manager.startObj.GetComponent<StartHandler>(); } }
    static float X { get { return Manager.player.transform.position.x; } }
    static float Z { get { return Manager.player.transform.position.z; } }
    static string Sound { get { return SoundManager.Instance.GetComponent<AudioSource>().lastPlayed.name; } }
    static int Reward { get { return (int)RewardBasedVideoAd.Instance.reward.Amount; } }
    static bool Shows(Component c) { return c.gameObject.activeInHierarchy; }
    static bool Shows(GameObject go) { return go.activeInHierarchy; }

    static void Load()
    {
        Engine.LoadScene("Main");
        Scene.Run(2);
    }

    static void Click(string name) { Assert.True(Scene.Click(name), name + " is not on show"); }

    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++) Scene.Run(1);
        Assert.True(done());
    }

    static T Ahead<T>(Transform contain, float distance)
    {
        if (contain == Manager.boxContain) Manager.SpawnBox(new Vector3(X, 0, Z + distance), 0);
        else Manager.SpawnItem(new Vector3(X, 0, Z + distance), 0);
        return contain.GetChild(contain.childCount - 1).GetComponent<T>();
    }

    static void Eat()
    {
        var ball = Ahead<ItemHandler>(Manager.itemContain, 3);
        RunUntil(() => !Shows(ball));
    }

    // Boxes in the snake's lane worth more than its balls: the run ends on them.
    static void Die()
    {
        for (int sum = 0, i = 0; sum <= Manager.countBody; i++) sum += Ahead<BoxHandler>(Manager.boxContain, 3 + i * 1.5f).value;
        RunUntil(() => Manager.IsOver);
        Scene.Run(1);
    }

    [Fact]
    public void StartShowsSavedProgressAndBuildsTheLevel()
    {
        PlayerPrefs.SetInt("COIN", 120);
        PlayerPrefs.SetInt("BEST", 30);
        Load();
        Assert.Equal("120", Start.txtCoin.text);
        Assert.Equal("30", Start.txtBest.text);
        Assert.True(Manager.boxContain.childCount > 50 && Manager.itemContain.childCount > 10);
        Assert.Equal(5, Manager.bodyContain.childCount);
        Assert.Equal("Background", Sound);
    }

    [Fact]
    public void PlayStartsTheRun()
    {
        Click("Play");
        Assert.False(Shows(Manager.startObj));
        Assert.True(Shows(Manager.txtCoin) && Shows(Manager.txtCurrentCoin));
        var z = Z;
        Scene.Run(10);
        Assert.True(Z > z + 2);
    }

    [Fact]
    public void DragSteersInsideTheTrackAndAWallBlocks()
    {
        Click("Play");
        Scene.Drag(-1000);
        Assert.InRange(X, -0.3f, -0.1f);
        Scene.Drag(-100000);
        Assert.Equal(-1.7f, X);
        Manager.SpawnWall(new Vector3(X + 0.4f, 0, Z + 5), 0);
        Scene.Drag(3000);
        Assert.InRange(X, -1.6f, -1.3f);
    }

    [Fact]
    public void EatingABallGrowsTheSnakeByItsNumber()
    {
        Click("Play");
        var ball = Ahead<ItemHandler>(Manager.itemContain, 3);
        int value = ball.value, coin = Manager.coin;
        RunUntil(() => !Shows(ball));
        Assert.Equal(new[] { ball.gameObject }, Manager.queueItem);
        Assert.Equal(5 + value, Manager.bodyContain.childCount);
        Assert.Equal(4, Manager.score);
        Assert.Equal(coin + 4 + value, Manager.coin);
        Assert.Equal("Coin", Sound);
    }

    [Fact]
    public void HittingABoxCountsItDownOneBallAHit()
    {
        Click("Play");
        var box = Ahead<BoxHandler>(Manager.boxContain, 3);
        int value = box.value;
        RunUntil(() => Manager.countBody == 3);
        Assert.Equal(value - 1, box.value);
        Assert.Equal("Hit", Sound);
        RunUntil(() => !Shows(box));
        Scene.Run(1);
        Assert.Equal(5 - value, Manager.bodyContain.childCount);
    }

    [Fact]
    public void HittingABoxWithNoBallsLeftEndsTheRun()
    {
        Click("Play");
        Eat();
        Die();
        Assert.True(Shows(Manager.keepObj));
        Assert.False(Shows(Manager.startObj) || Shows(Manager.txtCoin));
        Assert.Equal(0, Manager.bodyContain.childCount);
        Assert.Equal(4, PlayerPrefs.GetInt("BEST"));
        Assert.Equal(Manager.coin, PlayerPrefs.GetInt("COIN"));
    }

    [Fact]
    public void KeepBringsTheSnakeBackOnceARun()
    {
        Click("Play");
        Die();
        var died = Manager.player.transform.position.z;
        Click("Keep");
        Assert.False(Shows(Manager.keepObj));
        Assert.InRange(Z, died, died + 1);
        Assert.Equal(5, Manager.bodyContain.childCount);
        Die();
        Assert.True(Shows(Manager.startObj));
        Assert.False(Shows(Manager.keepObj));
        Scene.Run(60);
        Assert.All(Start.lstButton, button => Assert.Equal(0, button.localPosition.x));
    }

    [Fact]
    public void ContinueBuildsTheSceneAgainAndAgainStartsTheRun()
    {
        Click("Play");
        Die();
        var before = Manager;
        Click("Continue");
        Assert.True(before != Manager && Shows(Manager.startObj) && !Manager.IsStart);
        Click("Play");
        Die();
        Click("Again");
        Scene.Run(1);
        var z = Z;
        Scene.Run(10);
        Assert.True(Z > z + 2 && !Shows(Manager.startObj));
    }

    [Fact]
    public void TopAndBehindSwitchTheCamera()
    {
        Click("Behind");
        Assert.Equal("Behind", Camera.main.name);
        Click("Top");
        Assert.Equal("Top", Camera.main.name);
    }

    [Fact]
    public void ShopBrowsesBuysAndOffersAVideo()
    {
        PlayerPrefs.SetInt("COIN", 3000);
        Load();
        Click("Shop");
        var shop = Manager.shopObj.GetComponent<ShopHandler>();
        Click("ShopLeft");
        Assert.Equal("3/3", shop.txtIndex.text);
        Click("ShopRight");
        Click("ShopRight");
        Assert.Equal("3000", shop.txtCost.text);
        Click("Buy");
        Assert.Equal(0, PlayerPrefs.GetInt("COIN"));
        Assert.Equal(1, PlayerPrefs.GetInt("SKIN"));
        Assert.Equal("Skin2", Manager.snackMaterial.mainTexture.name);
        Assert.True(Shows(Manager.startObj));
        Click("Shop");
        Click("ShopRight");
        Click("Buy");
        Click("No");
        Assert.False(Shows(shop.videoDlg));
        Click("Buy");
        Click("Yes");
        Assert.Equal(Reward.ToString(), shop.txtPlayerCost.text);
        Click("ShopClose");
        Assert.True(Shows(Manager.startObj) && !Shows(shop));
    }

    [Fact]
    public void VideoOnTheStartScreenAddsTheReward()
    {
        Load();
        Click("Video");
        Click("Video");
        Assert.Equal((2 * Reward).ToString(), Start.txtCoin.text);
        Assert.Equal(2 * Reward, PlayerPrefs.GetInt("COIN"));
    }

    [Fact]
    public void LeaderboardRanksSavedNamesAndUpdatesAfterAGame()
    {
        var first = PlayerPrefs.path;
        Click("Leaderboard");
        Scene.Run(30);
        Assert.Equal(0, Board.transform.localPosition.y);
        Board.inpName.text = "ann";
        Click("Save");
        Scene.Run(3);
        Assert.False(Shows(Board.inpName));
        Assert.Equal("1", Board.txtMyRank.text);
        Click("LeaderboardClose");
        Scene.Run(30);
        Assert.Equal(5000, Board.transform.localPosition.y);
        var board = File.ReadAllText(ScoreBoardService.path);
        File.Delete(ScoreBoardService.path);
        Click("Play");
        Eat();
        Die();
        Scene.Run(3);
        File.WriteAllText(ScoreBoardService.path, board);
        Click("Continue");
        Click("Play");
        Eat();
        Die();
        Scene.Run(3);
        Assert.Equal("4", Board.txtMyScore.text);

        PlayerPrefs.path = first + "2";
        Load();
        Board.inpName.text = "bob";
        Click("Save");
        Load();
        Assert.Equal("2", Board.txtMyRank.text);
        Assert.Equal("ann", Board.contain.GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("bob", Board.contain.GetChild(1).GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        PlayerPrefs.SetInt("COIN", 3000);
        Load();
        Click("Shop");
        Click("ShopRight");
        Click("Buy");
        Click("Play");
        Eat();
        Die();
        PlayerPrefs.path = PlayerPrefs.path;
        Load();
        Assert.Equal(1, Manager.skin);
        Assert.Equal("4", Start.txtBest.text);
        Assert.Equal(PlayerPrefs.GetInt("COIN").ToString(), Start.txtCoin.text);
        Assert.True(Manager.coin > 0);
    }

    [Fact]
    public void NameThatIsEmptyOrTakenIsNotSaved()
    {
        Click("Save");
        Assert.True(Shows(Board.txtFail));
        Board.inpName.text = "ann";
        Click("Save");
        Scene.Run(3);
        Assert.False(Board.txtFail.activeSelf);
        PlayerPrefs.path += "2";
        Load();
        Board.inpName.text = "ann";
        Click("Save");
        Scene.Run(3);
        Assert.True(Shows(Board.txtFail) && Shows(Board.inpName));
        Assert.Single(File.ReadAllLines(ScoreBoardService.path));
    }

    [Fact]
    public void BoardWithNoScoresShowsTheFailPanel()
    {
        Assert.True(Shows(Board.fail));
        Board.inpName.text = "ann";
        Click("Save");
        Scene.Run(3);
        Load();
        Assert.False(Shows(Board.fail));
    }

    [Fact]
    public void ScoresThatAreNotBeatenStay()
    {
        Click("Play");
        Eat();
        Eat();
        Die();
        Board.inpName.text = "ann";
        Click("Save");
        Click("Continue");
        Click("Play");
        Eat();
        Die();
        Scene.Run(3);
        Assert.Equal("8", Start.txtBest.text);
        Assert.Equal("8", Board.txtMyScore.text);
    }
}
