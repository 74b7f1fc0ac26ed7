/*
 * Turns its GameObject about its local Y axis by mRotateSpeed degrees each frame while mSwitch is
 * on, so the spin rate follows frame rate.
 */
using UnityEngine;

public class ModelRotateHelp : MonoBehaviour
{
    public float mRotateSpeed = 2.0f;
    public bool mSwitch = true;

    private void Update()
    {
        if (gameObject != null && mSwitch)
        {
            gameObject.transform.Rotate(new Vector3(0, mRotateSpeed, 0));
        }
    }

    public void SetRotateSpeed(float speed)
    {
        mRotateSpeed = speed;
    }

    public void EnableRotate(bool flag)
    {
        mSwitch = flag;
    }
}
