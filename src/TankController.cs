using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** <summary> Controls player input, movement, and functions. </summary> */
public class TankController : Photon.MonoBehaviour
{
    /** <summary> Player health. </summary> */
    [Header("Settings")]
    public int health;
    
    /** <summary> Player max health. </summary> */
    public int maxHealth;
    
    /** <summary> Player damage indicator. </summary> */
    public int damage;
    
    /** <summary> Player movement speed. </summary> */
    public float moveSpeed;
    
    /** <summary> Player turn speed. </summary> */
    public float turnSpeed;
    
    /** <summary> Player projectile fire speed. </summary> */
    public float projectileSpeed;
    
    /** <summary> Player reload speed. </summary> */
    public float reloadSpeed;
    
    /** <summary> Player reload timer. </summary> */
    float reloadTimer;
    
    /** <summary> Rotation angle. </summary> */
    float rotationAngle;
    
    /** <summary> Player direction. </summary> */
    [HideInInspector] public Vector3 direction;
    
    /** <summary> True if the player can move. </summary> */
    [HideInInspector] public bool canMove;
    
    /** <summary> True if the player can shoot. </summary> */
    [HideInInspector] public bool canShoot;

    /** <summary> Player rigidbody. </summary> */
    [Header("References")]
    public Rigidbody2D rig;
    
    /** <summary> Projectile prefab. </summary> */
    public GameObject projectile;
    
    /** <summary> Tank tread prefab. </summary> */
    public GameObject treads;
    
    /** <summary> Death particle effect attached to the player prefab. </summary> */
    public GameObject deathParticleEffect;
    
    /** <summary> Projectile spawn point. </summary> */
    public Transform muzzle;
    
    /** <summary> Shoot sound effect. </summary> */
    [SerializeField] AudioClip FireSound;
    
    /** <summary> Explosion sound effect. </summary> */
    [SerializeField] AudioClip ExplodeSound;
    
    /** <summary> Engine sound effect source. </summary> */
    [SerializeField] AudioSource EngineSource;

    /** <summary> Main game manager. </summary> */
    GameManager gm;
    
    /** <summary> Local player tank sprite. </summary> */
    SpriteRenderer Sprite;
    
    /** <summary> Player sound effect source. </summary> */
    AudioSource Source;
    
    /** <summary> Name of the player. </summary> */
    [HideInInspector] public string PlayerName;
    
    /** <summary> Main camera. </summary> */
    private MainCamera m_Camera;
    
    /** <summary> Engine sound volume. </summary> */
    private float vol;

    /// <summary>
    /// A GameManager and a MainCamera must already exist in the scene when a tank is created, since
    /// both are found by type here.
    /// </summary>
    private void Awake()
    {
        gm = FindObjectOfType<GameManager>();
        Sprite = GetComponent<SpriteRenderer>();
        m_Camera = FindObjectOfType<MainCamera>();
        PlayerName = photonView.owner.NickName;
        Source = GetComponent<AudioSource>();
    }
    
    /// <summary>
    /// The local tank gets its own colour and the camera focus. Remote copies are made kinematic so
    /// local physics forces don't push them, and they get the start health. Each remote tank
    /// overwrites gm.EnemyTank, so the last one started is kept.
    /// </summary>
    private void Start()
    {
        direction = Vector3.up;
        if(photonView.isMine)
        {
            Sprite.color = gm.MyTankColor;
            
            // Focus camera on me
            m_Camera.DoFocus(transform, 4);
        }
        else
        {
            Sprite.color = gm.EnemyTankColor;
            rig.isKinematic = true;
            gm.EnemyTank = this;
            this.health = gm.tankStartHealth;
            this.maxHealth = gm.tankStartHealth;
        }
    }

    /// <summary>
    /// Health and maxHealth are set together because Respawn restores health to maxHealth.
    /// </summary>
    public void SetStartValues()
    {
        this.health = gm.tankStartHealth;
        this.maxHealth = gm.tankStartHealth;
        this.damage = gm.tankStartDamage;
        this.moveSpeed = gm.tankStartMoveSpeed;
        this.turnSpeed = gm.tankStartTurnSpeed;
        this.projectileSpeed = gm.tankStartProjectileSpeed;
        this.reloadSpeed = gm.tankStartReloadSpeed;
    }
    
    private void Update()
    {
        // The timer keeps growing between shots. Fire compares it with reloadSpeed and resets it
        // to 0.
        reloadTimer += Time.deltaTime;
        if(EngineSource)
        {
            // Speed drives both pitch (clamped 0.75–1) and target volume (clamped 0.2–0.5). At
            // speed 0.3, pitch is 0.75 and volume 0.3. At speed 3, pitch is 1 and volume 0.5.
            // Volume eases toward the target rather than jumping.
            vol = rig.velocity.magnitude;
            float pitch = Mathf.Clamp(vol, 0.75f, 1f);
            vol = Mathf.Clamp(vol, 0.2f, 0.5f);
            EngineSource.volume = Mathf.Lerp(EngineSource.volume, vol, Time.deltaTime);
            EngineSource.pitch = pitch;
        }
    }
    
    public void Move(float y, float x)
    {
		// If the game is over...
        if(gm.Finish)
        {
            return;
        }

        // Each axis is scaled by |cos| and |sin| of the input angle, so a diagonal (1,1) becomes
        // about (0.707,0.707) with length 1 instead of 1.41. Axis-aligned input passes through
        // unchanged.
        float angle = Mathf.Atan2(y, x);
        x *= Mathf.Abs(Mathf.Cos(angle));
        y *= Mathf.Abs(Mathf.Sin(angle));

        Vector2 offset = new Vector2(x, y);
		// Convert direction into local direction.
        offset = transform.TransformDirection(offset);
        offset *= moveSpeed * 1.1f;
        rig.velocity = new Vector2(x, y) * moveSpeed;
    }

    public void Turn(float y, float x)
    {
		// If the game is over...
        if(gm.Finish)
        {
            return;
        }

        // Subtracting 90 makes straight-up input (x=0,y=1) give 0 degrees. Rotation is only
        // applied when x is non-zero, so pure up or down input keeps the current facing.
        rotationAngle = Mathf.Atan2(y, x) * Mathf.Rad2Deg - 90;
		// If the player is turning...
        if(x != 0)
        {
            transform.eulerAngles = new Vector3(transform.rotation.x, transform.rotation.y, rotationAngle);
        }
        // Shots and tread placement read this direction.
        direction = transform.rotation * Vector3.up;
    }
    
    /// <summary>
    /// The button entry points act only on the owning client, so each RPC they trigger is sent
    /// once.
    /// </summary>
    public void FireByButton()
    {
        // If this player is NOT mine...
        if (!photonView.isMine)
            // End this.
                return;
        
        // Else, fire.
        Fire();
    }
    
    public void BoostAttackByButton()
    {
        if(!photonView.isMine)
            return;
            
        BoostAttack();
    }
    
    public void BoostHealthByButton()
    {
        if(!photonView.isMine)
            return;
        
        BoostHealth();
    }
    
    public void BoostSpeedByButton()
    {
        if(!photonView.isMine)
            return;
        
        BoostSpeed();
    }

    public void BoostReloadSpeedByButton()
    {
        if(!photonView.isMine)
                return;
        
        BoostReloadSpeed();
    }
    
    public void MineTrapButton()
    {
        if (!photonView.isMine)
            return;
        
        MineTrap();
    }

    /// <summary>
    /// The RPC goes to all clients including the sender, so every copy of this tank gets the same
    /// change.
    /// </summary>
    public void BoostAttack()
    {
        // If the game is over...
        if(gm.Finish)
        {
            return;
        }

        photonView.RPC("RpcBoostAttack", PhotonTargets.All);
    }
    
    public void BoostHealth()
    {
        // If the game is over...
        if(gm.Finish)
        {
            return;
        }

        photonView.RPC("RpcBoostHealth", PhotonTargets.All);
    }
    
    public void BoostSpeed()
    {
        if(gm.Finish)
        {
            return;
        }
        
        photonView.RPC("RpcBoostSpeed", PhotonTargets.All);
    }
    
    public void BoostReloadSpeed()
    {
        if(gm.Finish)
        {
            return;
        }
        
        photonView.RPC("RpcBoostReloadSpeed", PhotonTargets.All);
    }

    public void MineTrap()
    {
        if(gm.Finish)
        {
            return;
        }
        
        photonView.RPC("RpcMineTrap", PhotonTargets.All);
    }
    
    public void Fire()
    {
        // If the game is over...
        if(gm.Finish)
        {
            return;
        }

        // Fire rate is bounded by reloadSpeed. For example, with reloadSpeed 1, one reload boost
        // shortens the gap to about 0.667 s.
        if (reloadTimer >= reloadSpeed)
        {
            // Position, owner id, damage, direction and speed travel as arguments, so every client
            // builds the shot from the shooter's values rather than its own copy's fields.
            photonView.RPC("RpcShoot", PhotonTargets.All, muzzle.transform.position, photonView.ownerId, damage,
                    direction,
                    projectileSpeed);
            reloadTimer = 0f;
        }
    }
    
    [PunRPC]
    private void RpcShoot(Vector3 position, int _id, int _damage, Vector3 _direction,
            float speed)
    {
        GameObject go = Instantiate(projectile, position, Quaternion.identity);
        Projectile p = go.GetComponent<Projectile>();
        p.tankId = _id;
        p.damage = _damage;
        p.game = gm;
        p.rig.velocity = _direction * speed;
        Source.clip = FireSound;
        Source.Play();
    }

    [PunRPC]
    private void RpcBoostAttack()
    {
       damage++;
    }
    
    [PunRPC]
    private void RpcBoostHealth()
    {
        health++;
    }
    
    /// <summary>
    /// Boosts stack multiplicatively: two speed boosts give 2.25 times the move speed, and two
    /// reload boosts cut reload time to about 0.44 of the original.
    /// </summary>
    [PunRPC]
    private void RpcBoostSpeed()
    {
        moveSpeed *= 1.5f;
    }
    
    [PunRPC]
    private void RpcBoostReloadSpeed()
    {
        reloadSpeed /= 1.5f;
    }
    
    [PunRPC]
    private void RpcMineTrap()
    {
        // This needs a "LiveMine" prefab in a Resources folder. The mine is placed at z 1 and
        // tagged with this tank's owner id.
        GameObject go = Instantiate((GameObject)Resources.Load("LiveMine"), new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 1), gameObject.transform.rotation);
        MineTrap m = go.GetComponent<MineTrap>();
        m.tankId = photonView.ownerId;
        Source.clip = FireSound;
        Source.Play();
    }
    
    /// <summary>
    /// Only the owning client applies damage. Others receive the new health through RpcHealth, and
    /// buffering replays it to players who join later. A tank at 0 health ignores further hits.
    /// </summary>
    public void Damage(int dmg, int id)
    {
        // If this player is NOT mine...
        if(!photonView.isMine)
        {
            return;
        }

        // If the game is over or this tank is dead...
        if(gm.Finish || this.health <= 0)
        {
            return;
        }
        // Screenshake!
        if(m_Camera != null)
        {
            m_Camera.ShakeCamera(5, 0.08f);
        }
        // A lethal hit sets health to 0 rather than going negative. For example, 2 health and 3
        // damage gives 0.
        if(this.health - dmg <= 0)
        {
            if(photonView.isMine)
            {
                this.health = 0;
                photonView.RPC("RpcHealth", PhotonTargets.OthersBuffered, this.health);
                Die(id);
            }
        }
        else if(photonView.isMine)
        {
            this.health -= dmg;
            photonView.RPC("RpcHealth", PhotonTargets.OthersBuffered, this.health);
        }
        
    }
    
    [PunRPC]
    private void RpcHealth(int health)
    {
        this.health = health;
    }
    
    /// <summary>
    /// The score side depends on whether the dying tank's owner is the master client. Effects run
    /// on all clients through RpcDie.
    /// </summary>
    public void Die(int id)
    {
        canMove = false;
        canShoot = false;
        
        // If this player is mine...
        if(photonView.isMine)
        {
            // ... and if the owner is NOT the master client...
            if(!photonView.owner.IsMasterClient)
            {
                // ... then add to the local score limit...
                PhotonKeys.SetLocalScore(PhotonNetwork.room, 1, true);
            }
            
            // Otherwise... (the owner is the master client)
            else
            {
                // ... add to the other score limit.
                PhotonKeys.SetOtherScore(PhotonNetwork.room, 1, true);
            }
        }
        photonView.RPC("RpcDie", PhotonTargets.All, id);
        // The tank is moved far along z instead of being deactivated, because a coroutine stops
        // when its GameObject is inactive.
        transform.position = new Vector3(0,0,100);
        StartCoroutine(RespawnTimer());
    }

    [PunRPC]
    private void RpcDie(int id)
    {
        Source.clip = ExplodeSound;
        Source.Play();
        
        GameObject explosion = Instantiate(deathParticleEffect, transform.position, Quaternion.identity);
        Destroy(explosion, 1.5f);
    }
    
    /// <summary>
    /// Random.Range with ints excludes the maximum, so any spawn index from 0 to Count-1 can be
    /// picked. An empty spawnPoints list throws.
    /// </summary>
    public void Respawn()
    {
        canMove = true;
        canShoot = true;
        health = maxHealth;
        photonView.RPC("RpcHealth", PhotonTargets.OthersBuffered, health);
        transform.position = gm.spawnPoints[Random.Range(0, gm.spawnPoints.Count)].transform.position; 
        gm.OnRespawn(photonView.ownerId, transform.position);
        
        // Focus camera on me
        m_Camera.DoFocus(transform, 2);
    }

    private IEnumerator RespawnTimer()
    {
        yield return new WaitForSeconds(gm.respawnDelay);
        Respawn();
    }
    
    /// <summary>
    /// Returns "YOU" for the local player's tank, the owner's nickname otherwise, and "None" when
    /// there is no owner.
    /// </summary>
    public string GetName
    {
        get
        {
            string result = "None";
            if(photonView.owner != null)
            {
                result = photonView.owner.ID == PhotonNetwork.player.ID ? "YOU" : photonView.owner.NickName;
            }

            return result;
        }
    }
}
