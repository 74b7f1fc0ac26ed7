/*
 * Drives the shader's "_Amount" from 1 down to 0, then removes only this component and leaves the
 * object as is.
 */
using UnityEngine;

public class DissolveTime_Birth : MonoBehaviour 
{

    Material m_Mat;
    private float m_fDestruktionSpeed = 1f;

    private float m_fTime = 1f;

	// Use this for initialization
	void Start () 
    {

        SkinnedMeshRenderer render = transform.GetComponentInChildren<SkinnedMeshRenderer>();
        if (render != null)
        {
            m_Mat = render.material;
            m_Mat.SetFloat("_Amount", m_fTime);
        }
        else
        {
            // Disabling stops Update from calling SetFloat on a null material.
            enabled = false;
        }


	}
	
	// Update is called once per frame
	void Update () 
    {
	    // With speed 1 and factor 0.5 the value drops 0.5 per second, so the fade lasts about two
	    // seconds.
	    if((m_fTime -= Time.deltaTime*m_fDestruktionSpeed* 0.5f ) <= 0.0f)
        {
            m_fTime = 0.0f;             
            // Destroy is deferred, so the SetFloat below still writes the clamped 0 this frame.
            Destroy(this);   
        }

        m_Mat.SetFloat("_Amount", m_fTime);


	}
}
