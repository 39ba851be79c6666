using UnityEngine;

/** <summary> A store item: where its count is kept and what it costs. </summary> */
public class ShopInfo : MonoBehaviour
{
    /** <summary> Player prefs key of the item's count. </summary> */
    public string key;
    
    /** <summary> Price in coins. </summary> */
    public int price;
}
