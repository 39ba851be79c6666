using UnityEngine;

/** <summary> A shot: damages the tank it hits, then is gone. </summary> */
public class Projectile : MonoBehaviour
{
    /** <summary> Projectile rigidbody. </summary> */
    public Rigidbody2D rig;
    
    /** <summary> Damage dealt on a hit. </summary> */
    [HideInInspector] public int damage;
    
    /** <summary> Owner id of the tank that fired it. </summary> */
    [HideInInspector] public int tankId;
    
    /** <summary> Main game manager. </summary> */
    [HideInInspector] public GameManager game;

    void OnCollisionEnter2D(Collision2D collision)
    {
        TankController tank = collision.gameObject.GetComponent<TankController>();
        if (tank != null)
        {
            tank.Damage(damage, tankId);
        }
        Destroy(gameObject);
    }
}
