using UnityEngine;
using UnityEngine.UI;

/** <summary> Manages player account information and settings. </summary> */
public class StatsAccess : MonoBehaviour
{
    /** <summary> Player name input field. </summary> */
    private InputField inputField;
    
    /** <summary> Bottom left panel containing player coin count. </summary> */
    public GameObject leftbar;
    
    /** <summary> Bottom right panel containing player boosts. </summary> */
    public GameObject rightbar;
    
    /** <summary> Game menu. </summary> */
    public GameObject menu;
    
    /** <summary> Persistent singleton instance. </summary> */
    public static StatsAccess Instance;
    
    /** <summary> Stats menu text instance of the player name. </summary> */
    public GameObject playerName;
    
    /** <summary> Player prefs key. </summary> */
    static string ppKeyName = "PlayerName";
    
    /** <summary> Player prefs key. </summary> */
    static string ppKeyCoins = "NumberOfCoins";
    
    /** <summary> Player prefs key. </summary> */
    static string ppKeyAttack = "NumberOfAttackBoosts";
    
    /** <summary> Player prefs key. </summary> */
    static string ppKeyHealth = "NumberOfHealthBoosts";
    
    /** <summary> Player prefs key. </summary> */
    static string ppKeySpeed = "NumberOfSpeedBoosts";
    
    /** <summary> Player prefs key. </summary> */
    static string ppKeyRSpeed = "NumberOfReloadBoosts";
    
    /** <summary> Player prefs key. </summary> */
    static string ppKeyTrap = "NumberOfBearTraps";
    
    /** <summary> Player prefs key. </summary> */
    static string ppKeyOil = "NumberOfOilTraps";
    
    /** <summary> Player prefs key. </summary> */
    static string ppKeyPoison = "NumberOfPoisonTraps";

    /** <summary> Player prefs key. </summary> */
    static string ppKeyMine = "NumberOfMineTraps";

    /** <summary> Player prefs key. </summary> */
    static string ppKeyWins = "NumberOfWins";
    
    /** <summary> Player prefs key. </summary> */
    static string ppKeyGames = "NumberOfGamesPlayed";
    
    /** <summary> Player prefs key. </summary> */
    static string ppKeyKills = "NumberOfKills";
    
    /** <summary> Player prefs key. </summary> */
    static string ppKeyDeaths = "NumberOfDeaths";
    
    /** <summary> Player kill counter. </summary> */
    private int m_kills;
    
    /** <summary> Player coin counter. </summary> */
    private int m_coins;

    /// <summary>
    /// Singleton: any later copy destroys itself and returns before touching state, so only the
    /// first instance survives scene loads.
    /// </summary>
    private void Awake()
    {
        StatsAccess stats = Instance;
        if (stats != null && stats != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        Instance = this;

        // These values are read once here. SetKills and SetCoins then add to these cached values
        // and write the totals back.
        m_kills = PlayerPrefs.GetInt(ppKeyKills);
        m_coins = PlayerPrefs.GetInt(ppKeyCoins);
        
        inputField = GameObject.Find("PlayerNameInputField").GetComponent<InputField>();
        // A saved name marks a returning player, so the first-time panel is hidden and the menu
        // bars are shown. GameObject.Find only finds active objects, so the panel must start
        // active in the scene.
        if (PlayerPrefs.HasKey(ppKeyName))
        {
            GameObject.Find("FirstTimeEnteringPanel").SetActive(false);

            leftbar.SetActive(true);
            rightbar.SetActive(true);
            menu.SetActive(true);
        }
    }
    
    private void Start()
    {
        // Restores the saved nickname as the Photon player name.
        PhotonNetwork.playerName = PlayerPrefs.GetString(ppKeyName);
    }
    
    /// <summary>
    /// Setting a name also zeroes every boost and trap count. Coins, kills, wins and games played
    /// are left as they are.
    /// </summary>
    public void SetName(string value)
    {
        Debug.Log("S SetName is being called");
        PhotonNetwork.playerName = value;
        PlayerPrefs.SetString(ppKeyName, value);
        PlayerPrefs.SetInt(ppKeyAttack, 0);
        PlayerPrefs.SetInt(ppKeyHealth, 0);
        PlayerPrefs.SetInt(ppKeySpeed, 0);
        PlayerPrefs.SetInt(ppKeyRSpeed, 0);
        PlayerPrefs.SetInt(ppKeyTrap, 0);
        PlayerPrefs.SetInt(ppKeyOil, 0);
        PlayerPrefs.SetInt(ppKeyPoison, 0);
        PlayerPrefs.SetInt(ppKeyMine, 0);
    }
    
    /// <summary>
    /// The argument is a delta, not a total. For example, 3 stored kills plus SetKills(2) stores 5.
    /// </summary>
    public void SetKills(int score)
    {
        m_kills += score;
        PlayerPrefs.SetInt(ppKeyKills, m_kills);
    }
    
    public void SetCoins(int coins)
    {
        Debug.Log("S SetCoins is being called");
        m_coins += coins;
        PlayerPrefs.SetInt(ppKeyCoins, m_coins);
    }
    
    /** <summary> Accessor for player kills. </summary> */
    public int GetKills { get { return m_kills; } }
    
    /** <summary> Accessor for player coins. </summary> */
    public int GetCoins { get { return m_coins; } }
}
