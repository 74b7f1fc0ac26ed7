/*
 * Sends a "Shatter" message with the contact point when a strong enough collision arrives after a
 * cooldown. Update accumulates the time that cooldown is measured against.
 */
using UnityEngine;

public class ShatterOnCollision : MonoBehaviour
{
    public float requiredForce = 1;
    public float cooldownTime = 0.5f;
    private float timeSinceInstantiated = 0;

    public void Update()
    {
        timeSinceInstantiated += Time.deltaTime;
    }

    public void OnCollisionEnter(Collision collision)
    {
        // With cooldownTime 0.5, collisions during the first half second of updates are ignored.
        if (timeSinceInstantiated >= cooldownTime)
        {
            if (collision.impactForceSum.magnitude >= requiredForce)
            {
                foreach (ContactPoint contact in collision.contacts)
                {
                    // The break sends at most one message per collision, using the first contact
                    // against the colliding collider.
                    if (contact.otherCollider == collision.collider)
                    {
                        SendMessage("Shatter", contact.point);
                        break;
                    }
                }
            }
        }
    }
}
