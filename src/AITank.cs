/*
 * Drives an enemy tank that wanders in random eight-way steps until the static alert flag is
 * raised by its triggers. While alerted, it chases and turns toward the Tank-tagged player, and
 * fires whenever a raycast from its second child first reaches that player. Randomize runs on a
 * timer and on every collision, and changes heading only while not alerted. A projectile hit
 * spawns a fresh copy at a random spot and destroys this one. The tank also removes itself once
 * the Photon room holds more than one player.
 */
using UnityEngine;
using Photon;

public class AITank : PunBehaviour
{
   

    Rigidbody2D rb2d;

    // Use this for initialization
    void Start()
    {
        random = 0;
        x = 0;
        y = 0;
        rb2d = gameObject.GetComponent<Rigidbody2D>();
        alert = false;
        // Looked up once here, so later code always follows the first Tank-tagged object found at
        // start.
        playerTransform = GameObject.FindGameObjectWithTag("Tank").transform;
        // First call comes after 3 s, then every 2 s; until then moveVector is still zero, so the
        // tank sits still.
        InvokeRepeating("Randomize", 3, 2);
    }

    int random;
    int x;
    int y;

    float rotationAngle;
    Vector2 moveVector;
    public GameObject explosion;
    public GameObject projectile;

    /// <summary>
    /// Static, so every AITank, subclasses included, shares one flag: one tank spotting the player
    /// alerts all of them.
    /// </summary>
    public static bool alert;
    private float reloadTimer;
    public float reloadSpeed;


    private Transform childTransform;
    public LayerMask lm;
    private Transform playerTransform;
    private RaycastHit2D hit;

    // Update is called once per frame
    void Update()
    {
        reloadTimer += Time.deltaTime;
        // Cast from child 1, the point Shoot spawns from, toward the player, hitting only layers
        // in lm; the first collider hit decides whether the line of fire is clear.
        hit = Physics2D.Raycast(transform.GetChild(1).position, playerTransform.position - transform.GetChild(1).position, Mathf.Infinity, lm);
        if (alert == false)
        {
            // 100/60 ≈ 1.67 units/s straight, ≈ 2.36 diagonally.
            rb2d.velocity = moveVector * (100 / 60f);
            transform.eulerAngles = new Vector3(transform.rotation.x, transform.rotation.y, rotationAngle);
        }
        else if (alert == true)
        {
            // Moves at most 1 unit per second straight at the player, directly on the transform
            // rather than through velocity.
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(playerTransform.position.x, playerTransform.position.y), Time.deltaTime);
            
            
            Vector2 direction = playerTransform.position - transform.position;
            // Atan2 measures from +x while the tank faces +y, so 90 is subtracted: a player
            // straight to the right gives 0 - 90 = -90, the angle Randomize pairs with (1,0).
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90;
            transform.eulerAngles = new Vector3(transform.rotation.x, transform.rotation.y, angle);

            if (hit.collider != null)
            {
                Debug.Log("hit!");
                if (hit.collider.tag == "Tank")
                {
                    Shoot();
                }
            }
      
        }
   

        if (PhotonNetwork.room.playerCount > 1)
        {
            Destroy(this.gameObject);
        }

    }

    public void Randomize()
    {
        if (alert == true)
        {
            return;
        }
        // The integer overload excludes the upper bound, giving 1 to 8.
        random = Random.Range(1, 9);
        switch (random)
        {
            case 0:
                moveVector = new Vector2(0, 0);
                break;

            case 1:
                moveVector = new Vector2(0, 1);
                rotationAngle = 0;
                break;

            case 2:
                moveVector = new Vector2(1, 0);
                rotationAngle = -90;
                break;

            case 3:
                moveVector = new Vector2(1, 1);
                rotationAngle = -45;
                break;

            case 4:
                moveVector = new Vector2(1, -1);
                rotationAngle = -135;
                break;

            case 5:
                moveVector = new Vector2(-1, 1);
                rotationAngle = 45;
                break;

            case 6:
                moveVector = new Vector2(0, -1);
                rotationAngle = 180;
                break;

            case 7:
                moveVector = new Vector2(-1, -1);
                rotationAngle = 135;
                break;

            case 8:
                moveVector = new Vector2(-1, 0);
                rotationAngle = 90;
                break;
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        Randomize();

        if (collision.gameObject.tag.Equals("Projectile"))
        {
            // The replacement is spawned before this one is destroyed, at x in [-13.5, 13.5] and y
            // in [-6.75, 6.5], keeping this tank's z.
            Instantiate(Resources.Load("AITank"), new Vector3(Random.Range(-13.5f, 13.5f), Random.Range(-6.75f, 6.5f), transform.position.z), transform.rotation);
           
            GameObject e = Instantiate(explosion, transform.position, transform.rotation);

            Destroy(collision.gameObject);
            // The explosion object is removed after 1.5 s.
            Destroy(e, 1.5f);
            Destroy(this.gameObject);
        }
    }

    public void OnCollisionStay2D(Collision2D collision)
    {
        // Runs every physics step while touching, so a blocked tank keeps re-rolling its heading.
        Randomize();
    }


    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Tank"))
        {
            if (collision.gameObject.transform.position.z != 100)
            {
                alert = true;
            }
        }
        
    }

    public void OnTriggerStay2D(Collider2D collision)
    {
        // Any object at z 100 clears alert here, whatever its tag.
        if (collision.gameObject.tag.Equals("Tank") && collision.gameObject.transform.position.z != 100)
        {
            alert = true;
        }
        else if (collision.gameObject.transform.position.z == 100)
        {
            alert = false;
        }

    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Tank"))
        {
            alert = false;
        }
    }

    public void Shoot()
    {
        //SHOOT
        if (reloadTimer >= reloadSpeed)
        {
            GameObject shotProjectile = Instantiate(projectile, transform.GetChild(1).position, Quaternion.identity);

            Projectile newProj = shotProjectile.GetComponent<Projectile>();

            newProj.damage = 1;

            // 10 units/s.
            newProj.rig.velocity = transform.rotation * Vector3.up * 10;

            //SHOT, RELOAD TIMER = 0
            reloadTimer = 0;
        }
    }



}
