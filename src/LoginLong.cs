/*
 * Plays the object's legacy Animation straight away and then again every 20 seconds, and drops its
 * object references when destroyed.
 */
using UnityEngine;

public class LoginLong : MonoBehaviour
{
    private GameObject m_onHitPoint = null;
    private GameObject m_lastFx = null;
    // Use this for initialization
    void Start ()
    {
        // The method is looked up by name, so renaming playAni silently stops the repeat; delay 0
        // plays at once, then every 20 s.
        InvokeRepeating("playAni", 0f, 20f);
    }

    void playAni()
    {
        // Skips the call when no legacy Animation component is attached.
        if (animation != null)
        {
            animation.Play();
        }
    }

    void onHit()
    {
    }

    void OnDestroy()
    {
        if (m_lastFx != null)
        {
            m_lastFx = null;
        }
        m_onHitPoint = null;
    }
}
