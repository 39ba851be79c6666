// Stand-in for Unity's 2D physics: rigidbodies moved by velocity, circle colliders and raycasts.
namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public bool isKinematic;
}

public class Collider2D : Component
{
    public bool isTrigger;
    internal virtual float size => 0;
    public Bounds bounds => new(transform.position, new Vector3(size * 2, size * 2, 0));
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
    internal override float size => radius;
}

public class Collision2D
{
    public GameObject gameObject;
}

/// <summary>
/// The hit holds only the collider, with no point, normal or distance, unlike Unity's RaycastHit2D.
/// </summary>
public struct RaycastHit2D
{
    public Collider2D collider;
}

public static class Physics2D
{
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        RaycastHit2D hit = new();
        Vector2 d = direction * (1 / direction.magnitude);
        foreach (Collider2D c in Host.Live<Collider2D>())
        {
            Vector2 m = origin - (Vector2)c.transform.position;
            float b = m.x * d.x + m.y * d.y, outside = m.x * m.x + m.y * m.y - c.size * c.size, t = -b - Mathf.Sqrt(b * b - outside);
            if ((layerMask & 1 << c.gameObject.layer) != 0 && (outside <= 0 || (b < 0 && t <= distance)))
            {
                distance = System.MathF.Max(t, 0);
                hit.collider = c;
            }
        }
        return hit;
    }
}
