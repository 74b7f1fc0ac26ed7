/*
 * Raises the shader's "_Amount" from 0 up to 1, then removes only this component.
 */
using UnityEngine;

public class DissolveTime_Decease : MonoBehaviour 
{
    Material m_Mat;
    private float m_fTime = 0.0f;
    private float m_fDestruktionSpeed = 1f;

	// Use this for initialization
	void Start () 
    {
        SkinnedMeshRenderer render = transform.GetComponentInChildren<SkinnedMeshRenderer>();
        if (render != null)
        {
            // Reading material gives this renderer its own material instance, so other renderers
            // sharing it are unaffected.
            m_Mat = render.material;
        }
        else
        {
            enabled = false;
        }

	}
	
	// Update is called once per frame
	void Update () 
    {
        // Rising 0.75 per second at speed 1, the value reaches 1 after about 1.33 seconds and is
        // clamped there.
        if((m_fTime += Time.deltaTime*m_fDestruktionSpeed*0.75f ) >= 1.0f)
        {
            m_fTime = 1.0f;

            Destroy(this);   
        }
        m_Mat.SetFloat("_Amount", m_fTime);
	}
}
