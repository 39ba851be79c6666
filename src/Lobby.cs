/*
 * Runs the Stats scene's menus over the objects held by the Stats component, which Awake must find
 * before Start or any button uses it. Each menu handler shows one panel through ShowOnly or steps
 * a map or mode choice round its count. Purchases move coins and item counts in PlayerPrefs and
 * refresh the labels. Play remembers a room size and joins a random room of that size. It creates
 * a room when the join fails and loads the chosen map's scene once in a room.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/** <summary> Works the stats scene: connection, menu, settings, store, map and mode, and play. </summary> */
public class Lobby : Photon.PunBehaviour
{
    /** <summary> The stats menu panels, in the order of Stats.panels. </summary> */
    public enum Panel { Menu, Options, Store, Ranking, Credits, Maps, Buy, BuyCoins }
    
    /** <summary> Player prefs keys of the boost counts, in the order of Stats.numberOfAttributes. </summary> */
    static readonly string[] attributeKeys = { "NumberOfAttackBoosts", "NumberOfHealthBoosts", "NumberOfSpeedBoosts", "NumberOfReloadBoosts" };
    
    /** <summary> Player prefs keys of the trap counts, in the order of Stats.numberOfShadows. </summary> */
    static readonly string[] shadowKeys = { "NumberOfBearTraps", "NumberOfOilTraps", "NumberOfPoisonTraps", "NumberOfMineTraps" };

    /** <summary> The scene's stats script. </summary> */
    Stats stats;
    
    /** <summary> Players allowed in the room being joined. </summary> */
    byte maxPlayers;

    void Awake()
    {
        stats = FindObjectOfType<Stats>();
    }

    void Start()
    {
        PhotonNetwork.ConnectUsingSettings("1.0");
        // ShowCounts fills the coin, boost and trap labels from PlayerPrefs, where a missing key
        // reads as 0.
        ShowCounts();
    }

    public void Connected()
    {
        GameObject.Find("FirstTimeEnteringPanel").SetActive(false);
        stats.leftbar.SetActive(true);
        stats.rightbar.SetActive(true);
        OnReturnToMenu();
        stats.playerName.GetComponent<Text>().text = PlayerPrefs.GetString("PlayerName");
    }

    public void OnReturnToMenu()
    {
        Show(Panel.Menu);
    }

    public void OnOptionSelect()
    {
        Show(Panel.Options);
    }

    public void OnStoreSelect()
    {
        Show(Panel.Store);
    }

    public void OnRankingSelect()
    {
        Show(Panel.Ranking);
    }

    public void OnCreditsSelect()
    {
        Show(Panel.Credits);
    }

    public void ChooseMap()
    {
        Show(Panel.Maps);
    }

    public void BuyCoinsPrompt()
    {
        Show(Panel.BuyCoins);
    }

    public void ChangeAudio()
    {
        // Pausing AudioListener silences all audio, and the label shows the new state.
        AudioListener.pause = !AudioListener.pause;
        stats.AudioText.text = AudioListener.pause ? "OFF" : "ON";
    }

    public void OnQualityChange()
    {
        // Steps to the next quality level and wraps: with six levels, 5 becomes (5 + 1) % 6 = 0.
        int level = (QualitySettings.GetQualityLevel() + 1) % QualitySettings.names.Length;
        QualitySettings.SetQualityLevel(level);
        stats.QualityText.text = QualitySettings.names[level];
    }

    public void OnLeft()
    {
        // Adding mapCount - 1 steps back one without a negative remainder: map 0 of 4 becomes (0 +
        // 3) % 4 = 3.
        stats.mapNumber = (stats.mapNumber + stats.mapCount - 1) % stats.mapCount;
        ShowOnly(stats.maps, stats.mapNumber);
    }

    public void OnRight()
    {
        stats.mapNumber = (stats.mapNumber + 1) % stats.mapCount;
        ShowOnly(stats.maps, stats.mapNumber);
    }

    public void ModeLeft()
    {
        ShowMode((stats.modeNumber + stats.modeCount - 1) % stats.modeCount);
    }

    public void ModeRight()
    {
        ShowMode((stats.modeNumber + 1) % stats.modeCount);
    }

    public void BuyPrompt()
    {
        // Click selects the button before invoking it, so the selected object is the store button
        // and its ShopInfo is the item. Whether the coins suffice is judged now and kept for Buy.
        stats.shopInfo = EventSystem.current.currentSelectedGameObject.GetComponent<ShopInfo>();
        stats.buyAllowed = PlayerPrefs.GetInt("NumberOfCoins") >= stats.shopInfo.price;
        Show(Panel.Buy);
    }

    public void Buy()
    {
        // A refused purchase leaves the Buy panel open.
        if (!stats.buyAllowed)
        {
            return;
        }
        // The coins are read again here, not taken from prompt time, and the item's count rises by
        // one.
        PlayerPrefs.SetInt("NumberOfCoins", PlayerPrefs.GetInt("NumberOfCoins") - stats.shopInfo.price);
        PlayerPrefs.SetInt(stats.shopInfo.key, PlayerPrefs.GetInt(stats.shopInfo.key) + 1);
        ShowCounts();
        OnStoreSelect();
    }

    public void Reject()
    {
        OnStoreSelect();
    }

    public void QuickPlay()
    {
        Play(2);
    }

    public void PlayAI()
    {
        Play(1);
    }

    public void FreeForAll()
    {
        Play(4);
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        // A null name leaves the room name to Photon; the room size is the one Play remembered.
        PhotonNetwork.CreateRoom(null, new RoomOptions() { MaxPlayers = maxPlayers }, null);
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("Joined a room for " + PhotonNetwork.room.MaxPlayers + ", loading " + stats.maps[stats.mapNumber].name);
        PhotonNetwork.LoadLevel(stats.maps[stats.mapNumber].name);
    }

    void Play(byte players)
    {
        stats.LoadingUI.SetBool("show", true);
        stats.LoadingText.text = "Loading...";
        maxPlayers = players;
        // Only rooms for that many players match; the failure callback creates a room.
        PhotonNetwork.JoinRandomRoom(null, players);
    }

    void ShowMode(int mode)
    {
        stats.modeNumber = mode;
        ShowOnly(System.Array.ConvertAll(stats.modes, m => m.gameObject), mode);
    }

    void ShowCounts()
    {
        stats.numOfCoins.GetComponent<Text>().text = PlayerPrefs.GetInt("NumberOfCoins").ToString();
        // One loop fills both label arrays because both key arrays hold four keys.
        for (int i = 0; i < attributeKeys.Length; i++)
        {
            stats.numberOfAttributes[i].text = PlayerPrefs.GetInt(attributeKeys[i]).ToString();
            stats.numberOfShadows[i].text = PlayerPrefs.GetInt(shadowKeys[i]).ToString();
        }
    }

    void Show(Panel panel)
    {
        ShowOnly(stats.panels, (int)panel);
    }

    /// <summary>
    /// An index out of range hides every object.
    /// </summary>
    static void ShowOnly(GameObject[] objects, int index)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == index);
        }
    }
}
