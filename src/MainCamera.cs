using UnityEngine;

/** <summary> Follows a target and shakes on hits. </summary> */
public class MainCamera : MonoBehaviour
{
    /** <summary> Transform the camera follows. </summary> */
    Transform target;
    
    /** <summary> How fast the camera catches up with the target. </summary> */
    float speed;
    
    /** <summary> Shake strength. </summary> */
    float shakeAmount;
    
    /** <summary> Seconds of shake left. </summary> */
    float shakeTime;

    public void DoFocus(Transform target, float speed)
    {
        this.target = target;
        this.speed = speed;
    }

    public void ShakeCamera(float amount, float time)
    {
        shakeAmount = amount;
        shakeTime = time;
    }

    void Update()
    {
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            float shake = shakeAmount * Time.deltaTime;
            transform.position += new Vector3(Random.Range(-shake, shake), Random.Range(-shake, shake));
        }
        else if (target != null)
        {
            Vector3 goal = new Vector3(target.position.x, target.position.y, transform.position.z);
            transform.position = Vector3.Lerp(transform.position, goal, speed * Time.deltaTime);
        }
    }
}
