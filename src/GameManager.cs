using System.Collections.Generic;
using UnityEngine;

/** <summary> Starts the match with the local tank, holds the tank settings and ends the match. </summary> */
public class GameManager : MonoBehaviour
{
    /** <summary> Colour of the local player's tank. </summary> */
    [Header("Settings")]
    public Color MyTankColor = new Color(0, 1, 0);
    
    /** <summary> Colour of the other players' tanks. </summary> */
    public Color EnemyTankColor = new Color(1, 0, 0);
    
    /** <summary> Tank start health. </summary> */
    public int tankStartHealth = 10;
    
    /** <summary> Tank start damage. </summary> */
    public int tankStartDamage = 1;
    
    /** <summary> Tank start movement speed. </summary> */
    public float tankStartMoveSpeed = 5;
    
    /** <summary> Tank start turn speed. </summary> */
    public float tankStartTurnSpeed = 100;
    
    /** <summary> Tank start projectile speed. </summary> */
    public float tankStartProjectileSpeed = 10;
    
    /** <summary> Tank start reload time. </summary> */
    public float tankStartReloadSpeed = 0.5f;
    
    /** <summary> Seconds from death to respawn. </summary> */
    public float respawnDelay = 3;
    
    /** <summary> Score that ends the match. </summary> */
    public int scoreLimit = 10;
    
    /** <summary> Places where tanks spawn. </summary> */
    public List<Transform> spawnPoints;
    
    /** <summary> The other player's tank. </summary> */
    [HideInInspector] public TankController EnemyTank;

    /** <summary> True once either room score reaches the score limit. </summary> */
    public bool Finish
    {
        get
        {
            return PhotonKeys.GetLocalScore(PhotonNetwork.room) >= scoreLimit
                    || PhotonKeys.GetOtherScore(PhotonNetwork.room) >= scoreLimit;
        }
    }

    void Start()
    {
        Transform spawn = spawnPoints[Random.Range(0, spawnPoints.Count)];
        PhotonNetwork.Instantiate("Tank", spawn.position, Quaternion.identity, 0).GetComponent<TankController>().SetStartValues();
    }

    public void OnRespawn(int id, Vector3 position)
    {
        Debug.Log("Player " + id + " respawned at " + position);
    }
}
