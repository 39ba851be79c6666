/*
 * Tests that drive whole game scenes through a Host, Scenes and PhotonNetwork harness: a
 * two-player match, a one-player match with an AI tank, and the Stats menu scene. Each test class
 * rebuilds the shared global state through StatsTests.Fresh before loading a scene.
 * MatchTests.Start makes a room for the given number of players, loads the first map, runs one
 * frame and returns the local tank; the AI tests reuse it. Time only moves through Host.Frame and
 * the Wait helpers, so each assert depends on how many seconds were waited before it.
 */
using System;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static MatchTests;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MatchTests
{
    /// <summary>
    /// Field initializers run in order and before the constructor, so Start(2) builds the room and
    /// map before gm is looked up and before remote is made in the constructor.
    /// </summary>
    readonly TankController tank = Start(2), remote;
    readonly GameManager gm = Object.FindObjectOfType<GameManager>();

    public MatchTests()
    {
        // A second player named Bob joins and a Tank owned by that player is spawned at (0, -3),
        // three units below the local tank, which is then placed at the origin.
        remote = PhotonNetwork.InstantiateAs(PhotonNetwork.JoinRemote("Bob"), "Tank", new Vector3(0, -3), Quaternion.identity).GetComponent<TankController>();
        tank.transform.position = new Vector3(0, 0);
        // One frame lets the newly spawned remote tank run its start-up code before any test acts.
        Host.Frame();
    }

    public static TankController Start(int players)
    {
        StatsTests.Fresh();
        PhotonNetwork.ConnectUsingSettings("1.0");
        PhotonNetwork.CreateRoom(null, new RoomOptions { MaxPlayers = (byte)players }, null);
        Host.LoadScene(Scenes.Maps[0]);
        Host.Frame();
        return Scenes.LocalTank();
    }

    /// <summary>
    /// Matches the exact object name; spawned copies are counted by names ending in "(Clone)".
    /// </summary>
    public static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name);

    /// <summary>
    /// Two vectors count as equal when they are less than 0.001 apart.
    /// </summary>
    public static bool Near(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-3f;

    /// <summary>
    /// The y value is passed on as the vector (0, y) for the whole wait; the tests use y = 1 where
    /// the tank should be driven.
    /// </summary>
    public static void Wait(float seconds, float y = 0) => Scenes.Wait(seconds, new Vector2(0, y));

    static bool CameraAt(Vector2 point) => Near(point, Object.FindObjectOfType<MainCamera>().transform.position);

    [Fact]
    public void SpawnsWithStartValuesColoursAndNames()
    {
        Assert.Equal((10, 1, 5f, gm.MyTankColor, "YOU"), (tank.health, tank.damage, tank.moveSpeed, tank.GetComponent<SpriteRenderer>().color, tank.GetName));
        Assert.Equal((gm.EnemyTankColor, true, remote, "Bob"), (remote.GetComponent<SpriteRenderer>().color, remote.rig.isKinematic, gm.EnemyTank, remote.GetName));
        tank.transform.position = new Vector3(4, 2);
        // Three seconds give the camera time to reach the tank after it was moved to (4, 2).
        Wait(3);
        Assert.True(CameraAt(tank.transform.position));
    }

    [Fact]
    public void DrivesFiresOncePerReloadAndTreadsAndEngineFollow()
    {
        // A fixed frame time of 1/30 s makes the per-frame effects of Move and Turn repeatable.
        Time.deltaTime = 1f / 30;
        tank.Move(1, 0);
        tank.Turn(0, 1);
        tank.Turn(1, 0);
        // The speed of 5 in the expected velocity equals the spawned moveSpeed, and after Turn(0,
        // 1) then Turn(1, 0) the direction is (1, 0).
        Assert.True(Near(new Vector2(0, 5), tank.rig.velocity) && Near(new Vector2(1, 0), tank.direction));
        Wait(1);
        // Two presses after one second yield one projectile, because the second press falls inside
        // the reload time; the shot flies along (1, 0) at speed 10.
        StatsTests.Click("FireByButton FireByButton");
        Projectile shot = Object.FindObjectOfType<Projectile>();
        Assert.Equal((1, 1, true), (Count("Projectile(Clone)"), shot.damage, Near(new Vector2(10, 0), shot.rig.velocity)));
        // The engine sound is on the tank's second child.
        AudioSource engine = tank.transform.GetChild(1).GetComponent<AudioSource>();
        Assert.Equal((0, 0.75f), (Count("Treads(Clone)"), engine.pitch));
        Wait(1, 1);
        // After one second of driving input the pitch has risen from 0.75 to 1, and more than 15
        // tread marks have been left.
        Assert.Equal((1f, true, true), (engine.pitch, engine.volume <= 0.5f, Count("Treads(Clone)") > 15));
    }

    [Fact]
    public void RemoteShotHurtsMyTankOnlyAndDeathScoresTheRoomAndRespawns()
    {
        remote.SetStartValues();
        remote.Damage(3, 1);
        Wait(0.5f);
        // Damage on the remote copy leaves its health at 10, and the camera stays at the origin.
        Assert.Equal((10, true), (remote.health, CameraAt(new Vector2(0, 0))));
        remote.Fire();
        Wait(0.5f);
        // The remote shot from (0, -3) takes 1 from the local tank, and the camera is no longer at
        // the origin.
        Assert.Equal((9, false), (tank.health, CameraAt(new Vector2(0, 0))));
        gm.scoreLimit = 2;
        tank.Damage(9, 2);
        tank.Damage(9, 2);
        // The first call kills the tank; it is moved to z = 100 and one explosion spawns, and the
        // second call on the dead tank adds no further explosion.
        Assert.Equal((100f, 1), (tank.transform.position.z, Count("Explosion(Clone)")));
        Wait(3.1f);
        // After 3.1 s the tank is back at one of the spawn points with full health.
        Assert.Contains(gm.spawnPoints, p => Near(p.position, tank.transform.position) && tank.health == 10);
        // This death happens while the remote player is master client; mastership is handed back
        // before the last death.
        PhotonNetwork.SetMasterClient(remote.photonView.owner);
        tank.Damage(10, 2);
        PhotonNetwork.SetMasterClient(PhotonNetwork.player);
        Wait(3.1f);
        tank.Damage(10, 2);
        // With a score limit of 2, the final scores of 1 for this player and 2 for the other end
        // the match.
        Assert.Equal((1, 2, true), (PhotonKeys.GetLocalScore(PhotonNetwork.room), PhotonKeys.GetOtherScore(PhotonNetwork.room), gm.Finish));
    }

    [Fact]
    public void BoostsAndMines()
    {
        StatsTests.Click("BoostAttackByButton BoostHealthByButton BoostSpeedByButton BoostReloadSpeedByButton MineTrapButton");
        Host.Frame();
        // Each boost is applied once: damage 1 to 2, health 10 to 11, speed 5 to 7.5 (times 1.5),
        // and the reload time is divided by 1.5; the laid mine records the owner's id.
        Assert.Equal((2, 11, 7.5f, 0.5f / 1.5f, tank.photonView.ownerId), (tank.damage, tank.health, tank.moveSpeed, tank.reloadSpeed, Object.FindObjectOfType<MineTrap>().tankId));
        remote.transform.position = tank.transform.position;
        remote.MineTrap();
        Host.Frame();
        // The remote tank lays a mine where the local tank stands; one frame later the local tank
        // has lost 1 health and no live mine remains.
        Assert.Equal((9, 0), (tank.health, Count("LiveMine(Clone)")));
    }

    [Fact]
    public void NothingActsOnceFinished()
    {
        // Reaching the score limit finishes the match, so the driving input and the three buttons
        // below must change nothing.
        PhotonKeys.SetLocalScore(PhotonNetwork.room, gm.scoreLimit, false);
        Wait(1, 1);
        StatsTests.Click("FireByButton BoostAttackByButton MineTrapButton");
        Assert.Equal((true, 0f, 0, 1), (gm.Finish, tank.rig.velocity.magnitude, Count("Projectile(Clone)") + Count("LiveMine(Clone)"), tank.damage));
    }
}

public class AITankTests
{
    /// <summary>
    /// A one-player room, which is the setup in which the scene holds an AITank.
    /// </summary>
    readonly TankController tank = Start(1);
    readonly AITank ai = GameObject.Find("AITank").GetComponent<AITank>();

    /// <summary>
    /// Places the local tank first, so the AI reacts to it at that point during the wait.
    /// </summary>
    void Wait(float seconds, float x, float y, float z = 0)
    {
        tank.transform.position = new Vector3(x, y, z);
        MatchTests.Wait(seconds);
    }

    [Fact]
    public void RoamsFacingTheWayItMoves()
    {
        Time.deltaTime = 1f / 30;
        Wait(3.1f, -20, -20);
        Vector2 velocity = ai.GetComponent<Rigidbody2D>().velocity;
        // With the local tank far off at (-20, -20) the AI roams at a speed between 1.6 and 2.4,
        // and its facing (rotation applied to up) matches the direction of its velocity.
        Assert.InRange(velocity.magnitude, 1.6f, 2.4f);
        Assert.True(Near(velocity * (1 / velocity.magnitude), ai.transform.rotation * Vector3.up));
    }

    [Fact]
    public void ChasesAndShootsALiveTankInItsTrigger()
    {
        // A tank at z = 100, where a dead tank is parked, does not alert the AI, which stays at y
        // = 4.
        Wait(0.5f, 0, 7, 100);
        Assert.Equal((false, 4f), (AITank.alert, ai.transform.position.y));
        Wait(1.5f, 0, 7);
        // Back at z = 0 the tank alerts the AI, which moves above y = 5 and hits it once for 1
        // damage.
        Assert.Equal((true, 9, true), (AITank.alert, tank.health, ai.transform.position.y > 5));
    }

    [Fact]
    public void DetectionRadiusAlertsInsideItsBounds()
    {
        ai.transform.position = new Vector3(10, 4);
        // With the AI at (10, 4), the offset (3.9, 3.9) lies inside its detection area and (-6.1,
        // 3.9) lies outside, so the area reaches at least 3.9 units each way but under 6.1 to the
        // left.
        Wait(0.02f, 13.9f, 7.9f);
        Assert.True(AITank.alert);
        Wait(0.02f, 3.9f, 7.9f);
        Assert.False(AITank.alert);
    }

    [Fact]
    public void HitByAProjectileExplodesAndIsReplaced()
    {
        Object.Instantiate(Resources.Load("Projectile"), ai.transform.position, Quaternion.identity);
        Wait(0.1f, -20, -20);
        // The AI is destroyed, one explosion appears, one replacement AITank(Clone) is spawned and
        // the projectile is gone.
        Assert.Equal((false, 1, 1, 0), ((bool)ai, Count("Explosion(Clone)"), Count("AITank(Clone)"), Count("Projectile(Clone)")));
    }

    [Fact]
    public void LeavesOnceASecondPlayerIsInTheRoom()
    {
        // In the one-player room a second player cannot join, so JoinRemote gives null.
        Assert.Null(PhotonNetwork.JoinRemote("Bob"));
        Start(2);
        PhotonNetwork.JoinRemote("Bob");
        Host.Frame();
        Assert.Null(GameObject.Find("AITank"));
    }
}

public class StatsTests
{
    readonly Stats stats;

    public StatsTests()
    {
        Fresh();
        stats = Load();
    }

    public static void Fresh()
    {
        // Host goes first, so every scene object from the previous test is gone before the other
        // global state is reset.
        Host.Reset();
        Time.deltaTime = 1f / 60;
        // Clearing the instance lets the next Stats scene create a fresh StatsAccess.
        StatsAccess.Instance = null;
        PlayerPrefs.DeleteAll();
        PhotonNetwork.Disconnect();
        AITank.alert = false;
        // Scene registration comes last, after the reset.
        Scenes.Register();
    }

    static Stats Load()
    {
        Host.LoadScene("Stats");
        Host.Frame();
        return Object.FindObjectOfType<Stats>();
    }

    /// <summary>
    /// Names are split on single spaces and clicked left to right.
    /// </summary>
    public static void Click(string buttons) => Array.ForEach(buttons.Split(' '), Scenes.Click);

    /// <summary>
    /// Joins, in the given order, the names of objects that are active, giving the expected panels
    /// as one string.
    /// </summary>
    static string Shown(params string[] names) => string.Join(" ", names.Where(name => GameObject.Find(name) != null));

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Every stored count uses a key with the prefix "NumberOf".
    /// </summary>
    static int Pref(string key) => PlayerPrefs.GetInt("NumberOf" + key);

    static void Enter(string buttons)
    {
        Scenes.Type("PlayerNameInputField", "Ace");
        // Trim removes the trailing space when buttons is empty, leaving only "Connected".
        Click(("Connected " + buttons).Trim());
    }

    static string Entry() => Shown("FirstTimeEnteringPanel", "leftbar", "rightbar", "MenuPanel");

    [Fact]
    public void FirstEntryTakesTheNameAndEndsOnConnected()
    {
        PlayerPrefs.SetInt("NumberOfMineTraps", 3);
        Enter("");
        // The mine trap count of 3 set beforehand is reset to 0 by the first entry.
        Assert.Equal(("leftbar rightbar MenuPanel", "Ace", "Ace", 0), (Entry(), Text("PlayerName"), PhotonNetwork.playerName, Pref("MineTraps")));
    }

    [Fact]
    public void ReturningPlayerStartsAtTheMenuWithOneStatsAccess()
    {
        // The constructor already loaded Stats with no name stored, so the state is reset again
        // before the name is saved.
        Fresh();
        PlayerPrefs.SetString("PlayerName", "Ace");
        Load();
        StatsAccess first = StatsAccess.Instance;
        Assert.Equal("leftbar rightbar MenuPanel", Entry());
        Load();
        first.SetKills(2);
        first.SetKills(3);
        first.SetCoins(4);
        // A second load keeps a single StatsAccess; kills add up (2 + 3 = 5) while coins are set
        // to 4.
        Assert.Equal((first, 5, 4), (Assert.Single(Object.FindObjectsOfType<StatsAccess>()), Pref("Kills"), Pref("Coins")));
    }

    [Fact]
    public void EachPanelShowsAloneAndOptionsWork()
    {
        // The expected label is the next quality level, wrapping to the first after the last.
        string next = QualitySettings.names[(QualitySettings.GetQualityLevel() + 1) % QualitySettings.names.Length];
        Enter("");
        // Each step is a button and the panel that alone must then be showing, for example
        // OnStoreSelect:Store expects only StorePanel.
        foreach (string step in "OnStoreSelect:Store BuyCoinsPrompt:BuyCoins OnStoreSelect:Store OnReturnToMenu:Menu OnRankingSelect:Ranking OnReturnToMenu:Menu OnCreditsSelect:Credits OnReturnToMenu:Menu ChooseMap:Maps OnReturnToMenu:Menu OnOptionSelect:Options".Split(' '))
        {
            Click(step.Split(':')[0]);
            Assert.Equal(step.Split(':')[1] + "Panel", Shown(stats.panels.Select(p => p.name).ToArray()));
        }
        Click("ChangeAudio");
        Assert.Equal(("OFF", true), (Text("AudioText"), AudioListener.pause));
        Click("ChangeAudio ChangeQuality");
        // A second ChangeAudio undoes the first, and ChangeQuality moves to the level computed
        // above.
        Assert.Equal(("ON", false, next), (Text("AudioText"), AudioListener.pause, Text("QualityText")));
    }

    [Fact]
    public void BuyPaysOnlyWhenTheCoinsCoverIt()
    {
        PlayerPrefs.SetInt("NumberOfCoins", 15);
        Enter("OnStoreSelect BuyAttackBoosts Buy");
        // 15 coins buy one attack boost for 10, leaving 5, and the store stays open.
        Assert.Equal((5, 1, "5", "1", "StorePanel"), (Pref("Coins"), Pref("AttackBoosts"), Text("Coins"), Text("AttackBoosts"), Shown("StorePanel")));
        Click("BuyBearTraps Buy");
        // Five coins do not cover a bear trap, so nothing is paid and the buy panel stays up until
        // Reject.
        Assert.Equal((false, 5, 0, "BuyPanel"), (stats.buyAllowed, Pref("Coins"), Pref("BearTraps"), Shown("BuyPanel")));
        Click("Reject");
        Assert.Equal("StorePanel", Shown("StorePanel"));
        stats.BuyCoinsDollar();
        stats.BuyCoinsTwoDollar();
        stats.BuyCoinsFiveDollar();
        stats.BuyCoinsTenDollar();
        // The four coin purchases add 50, 100, 275 and 550 to the 5 left over.
        Assert.Equal(5 + 50 + 100 + 275 + 550, Pref("Coins"));
    }

    [Theory]
    [InlineData("OneVersusOne", 2)]
    [InlineData("AI", 1)]
    [InlineData("FreeForAll", 4)]
    public void MapsAndModesWrapAndPlayMakesTheModesRoom(string mode, int players)
    {
        Enter("ChooseMap OnLeft");
        // OnLeft wraps the map choice around to map 3, Ruins; two OnRight clicks then bring
        // mapNumber to 1.
        Assert.Equal((3, "Ruins"), (stats.mapNumber, Shown(Scenes.Maps)));
        Click("OnRight OnRight OnReturnToMenu ModeLeft");
        // ModeLeft wraps the mode around to 2, FreeForAll.
        Assert.Equal((1, 2, "FreeForAll"), (stats.mapNumber, stats.modeNumber, Shown("OneVersusOne", "AI", "FreeForAll")));
        // Clicks ModeRight until the wanted mode's label is the one showing.
        while (Shown(mode) == "")
        {
            Click("ModeRight");
        }
        Click("QuickPlay");
        // QuickPlay shows the loading screen and makes a room sized for the mode: 2, 1 or 4
        // players.
        Assert.Equal((true, players), (stats.LoadingUI.GetBool("show"), PhotonNetwork.room.MaxPlayers));
        Host.Frame();
        // One frame later the chosen map, Desert, is loaded with a local tank.
        Assert.Equal(("Desert", true), (Host.scene, Scenes.LocalTank() != null));
    }

    [Fact]
    public void ConnectionDialogShowsWhileNotConnected()
    {
        PhotonNetwork.Disconnect();
        Assert.Equal("DialogUI", Shown("DialogUI"));
        PhotonNetwork.ConnectUsingSettings("1.0");
        Assert.Equal("", Shown("DialogUI"));
        // A reported connection failure shows the dialog again even though the connection was
        // made.
        Object.FindObjectOfType<CheckInternetConnection>().OnConnectionFail(DisconnectCause.DisconnectByServerTimeout);
        Assert.Equal("DialogUI", Shown("DialogUI"));
    }

    [Fact]
    public void GestureShowsForFiveSecondsAfterTheLastOne()
    {
        Animator anim = GameObject.Find("GestureUI").GetComponent<Animator>();
        Click("Gesture");
        Wait(3);
        Click("Gesture");
        Wait(3);
        // The second gesture at 3 s restarts the timer, so at 6 s, 3 s after it, the gesture is
        // still shown.
        Assert.Equal(("Good game!", true), (Text("GestureText"), anim.GetBool("show")));
        Wait(2.1f);
        // At 8.1 s, 5.1 s after the last gesture, the text is cleared and hidden.
        Assert.Equal(("", false), (Text("GestureText"), anim.GetBool("show")));
    }

    [Fact]
    public void OnlyStatusesAboveZeroAreSuccess()
    {
        Assert.True(CommonTypesUtil.StatusIsSuccess(ResponseStatus.SuccessWithStale));
        Assert.False(CommonTypesUtil.StatusIsSuccess(ResponseStatus.Timeout));
    }
}
