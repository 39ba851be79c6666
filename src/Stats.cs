using UnityEngine;
using UnityEngine.UI;

/** <summary> Script for the stats scene. Manages player info and settings. </summary> */
public class Stats : MonoBehaviour
{
    /** <summary> Main lobby script. </summary> */
    public Lobby lobby;
    
    /** <summary> Input field for player name. </summary> */
    public InputField inputField;
    
    /** <summary> Bottom left panel to hold player currency. </summary> */
    public GameObject leftbar;
    
    /** <summary> Bottom right panel to hold player boosts. </summary> */
    public GameObject rightbar;
    
    /** <summary> Game object to store player name. </summary> */
    public GameObject playerName;
    
    /** <summary> Game object to store player coins. </summary> */
    public GameObject numOfCoins;
    
    /** <summary> Audio text indicator. </summary> */
    public Text AudioText;
    
    /** <summary> Quality text indicator. </summary> */
    public Text QualityText;
    
    /** <summary> UI Loading animator. </summary> */
    public Animator LoadingUI;
    
    /** <summary> Loading screen text. </summary> */
    public Text LoadingText;

    /** <summary> Map selection maps. </summary> */
    public GameObject[] maps;
    
    /** <summary> The amount of map select options = 4 </summary> */
    public int mapCount = 4;
    
    /** <summary> The current map select option. </summary> */
    public int mapNumber;

    /** <summary> Custom mode selection text. </summary> */
    public Text[] modes;
    
    /** <summary> The amount of custom mode options = 3 </summary> */
    public int modeCount = 3;
    
    /** <summary> The current mode selection index. </summary> */
    public int modeNumber;

    /** <summary> Stats menu panels. </summary> */
    public GameObject[] panels;
    
    /** <summary> Number of boosts per player. </summary> */
    public Text[] numberOfAttributes;
    
    /** <summary> Number of traps per player. </summary> */
    public Text[] numberOfShadows;

    /** <summary> Information about products available for purchase. </summary> */
    public ShopInfo shopInfo;

    /** <summary> True if buying is allowed. </summary> */
    public bool buyAllowed;

    /// <summary>
    /// Both lookups go by scene object name, so renaming "PlayerNameInputField" or "Lobby" makes
    /// these fields null and every method that forwards to the lobby throws.
    /// </summary>
    void Awake()
    {
        inputField = GameObject.Find("PlayerNameInputField").GetComponent<InputField>();
        playerName.GetComponent<Text>().text = PlayerPrefs.GetString("PlayerName");
        
        lobby = GameObject.Find("Lobby").GetComponent<Lobby>();
    }

    /// <summary>
    /// These methods forward UI events in this scene to the Lobby found in Awake.
    /// </summary>
    public void Connected()
    {
        lobby.Connected();
    }

    public void ChangeAudio()
    {
        lobby.ChangeAudio();
    }

    public void ChangeQuality()
    {
        lobby.OnQualityChange();
    }

    public void OnOptionSelect()
    {
        lobby.OnOptionSelect();
    }

    public void OnReturnToMenu()
    {
        lobby.OnReturnToMenu();
    }

    public void OnStoreSelect()
    {
        lobby.OnStoreSelect();
    }

    public void OnRankingSelect()
    {
        lobby.OnRankingSelect();
    }

    public void OnCreditsSelect()
    {
        lobby.OnCreditsSelect();
    }

    public void BuyPrompt()
    {
        lobby.BuyPrompt();
    }

    public void Buy()
    {
        lobby.Buy();
    }

    public void Reject()
    {
        lobby.Reject();
    }

    public void BuyCoinsPrompt()
    {
        lobby.BuyCoinsPrompt();
    }
    
    public void BuyCoinsDollar()
    {
        // Each coin pack adds to the stored coin total in PlayerPrefs. For example, 20 stored
        // coins become 295 after BuyCoinsFiveDollar (+275).
        PlayerPrefs.SetInt("NumberOfCoins", PlayerPrefs.GetInt("NumberOfCoins") + 50);
    }

    public void BuyCoinsTwoDollar()
    {
        PlayerPrefs.SetInt("NumberOfCoins", PlayerPrefs.GetInt("NumberOfCoins") + 100);
    }

    public void BuyCoinsFiveDollar()
    {
        PlayerPrefs.SetInt("NumberOfCoins", PlayerPrefs.GetInt("NumberOfCoins") + 275);
    }

    public void BuyCoinsTenDollar()
    {
        PlayerPrefs.SetInt("NumberOfCoins", PlayerPrefs.GetInt("NumberOfCoins") + 550);
    }
    
    public void ChooseMap()
    {
        lobby.ChooseMap();
    }

    public void OnRight()
    {
        lobby.OnRight();
    }

    public void OnLeft()
    {
        lobby.OnLeft();
    }

    /// <summary>
    /// The visible mode label picks the mode, checked in order 0, 1, 2, and the first active one
    /// wins. If none is active, nothing starts, and modes must then hold at least three entries or
    /// indexing throws.
    /// </summary>
    public void QuickPlay()
    {
        if(modes[0].gameObject.activeSelf)
        {
            lobby.QuickPlay();
        }

        else if(modes[1].gameObject.activeSelf)
        {
            lobby.PlayAI();
        }

        else if(modes[2].gameObject.activeSelf)
        {
            lobby.FreeForAll();
        }
    }

    public void ModeLeft()
    {
        lobby.ModeLeft();
    }

    public void ModeRight()
    {
        lobby.ModeRight();
    }
}
