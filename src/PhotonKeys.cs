using ExitGames.Client.Photon;

/** <summary> Keys of the room's custom properties and the scores kept under them. </summary> */
public static class PhotonKeys
{
    /** <summary> Room property key: deaths of the other player, counted for the master client. </summary> */
    public const string LocalScore = "LocalScore";
    
    /** <summary> Room property key: deaths of the master client, counted for the other player. </summary> */
    public const string OtherScore = "OtherScore";

    public static void SetLocalScore(Room room, int score, bool add)
    {
        SetScore(room, LocalScore, score, add);
    }

    public static void SetOtherScore(Room room, int score, bool add)
    {
        SetScore(room, OtherScore, score, add);
    }

    public static int GetLocalScore(Room room)
    {
        return GetScore(room, LocalScore);
    }

    public static int GetOtherScore(Room room)
    {
        return GetScore(room, OtherScore);
    }

    static void SetScore(Room room, string key, int score, bool add)
    {
        if (add)
        {
            score += GetScore(room, key);
        }
        room.SetCustomProperties(new Hashtable { { key, score } });
    }

    static int GetScore(Room room, string key)
    {
        object score;
        return room.CustomProperties.TryGetValue(key, out score) ? (int)score : 0;
    }
}
