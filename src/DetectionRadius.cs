using UnityEngine;

public class DetectionRadius : AITank {

    CircleCollider2D detectRadius;
    Bounds detectBounds;

    // Use this for initialization
    void Start () {
        detectRadius = GetComponent<CircleCollider2D>();
    }
	
	// Update is called once per frame
	void Update () {
        // Bounds is an axis-aligned box, not the circle.
        detectBounds = detectRadius.bounds;

        if (detectBounds.Contains(GameObject.FindGameObjectWithTag("Tank").transform.position))
        {
            alert = true;
        }
        else
        {
            alert = false;
        }
	}
}
