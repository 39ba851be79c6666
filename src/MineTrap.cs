using UnityEngine;

/** <summary> A laid mine: damages the first other tank that touches it, then is gone. </summary> */
public class MineTrap : MonoBehaviour
{
    /** <summary> Damage dealt to the tank that touches it. </summary> */
    public int damage;
    
    /** <summary> Owner id of the tank that laid it. </summary> */
    [HideInInspector] public int tankId;

    void OnTriggerEnter2D(Collider2D other)
    {
        TankController tank = other.gameObject.GetComponent<TankController>();
        if (tank != null && tank.photonView.ownerId != tankId)
        {
            tank.Damage(damage, tankId);
            Destroy(gameObject);
        }
    }
}
