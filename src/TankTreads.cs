using UnityEngine;

/** <summary> Makes tread tracks on the ground on movement. </summary> */
public class TankTreads : Photon.MonoBehaviour
{
    /** <summary> Component variable Rigidbody2D. </summary> */
    Rigidbody2D rb2d;
    
    /** <summary> Tank controller holding the tread prefab. </summary> */
    TankController tank;

    void Start()
    {
        rb2d = gameObject.GetComponent<Rigidbody2D>();
        tank = gameObject.GetComponent<TankController>();
        
        // While moving, a mark is made every 0.05 s, placed 1.5 units behind the tank and 1 unit
        // further along z. Each lasts 1 s, so about 20 marks exist at once.
        InvokeRepeating("CreateTreads", 0.0f, .05f);
    }

    void CreateTreads()
    {
        if (rb2d == null || tank == null)
        {
            return;
        }

        if(rb2d.velocity.x != 0 || rb2d.velocity.y != 0)
        {
            GameObject temp = Instantiate(tank.treads,
            transform.position + tank.direction * -1.5f + new Vector3(0, 0, 1), transform.rotation);
            Destroy(temp, 1f);
        }
    }
}
