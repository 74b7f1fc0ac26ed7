/*
 * Runs a timed grayscale flash on the rendered image. FadeGrayScreen enables the component and
 * sets the timing, Update drives _GrayPercent along a half-sine pulse and sets _intensity, and
 * OnRenderImage blits through the material.
 */
using UnityEngine;

public class GrayScreenEffect : ImageEffectBase
{
    private float mSpeed;
    private float mPastTime;
    private float mDeltaTime;
    private bool  mOpenFadeInOut;
    private float mIntensity = 1.0f;

    private int mCount = 1;
    private int mCountIndex;
    private float mDoubleTimeDamp = 2.0f;
    private float mDoubleIntensityDamp = 1.3f;

    protected override void Start()
    {
        shader = ShaderManager.GetInstance().FindShader("T1/ScreenEffect/GrayScreen_Effect_Shader");
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, material);
    }

    public void FadeGrayScreen(float deltaTime, float intensity, bool flashTwice)
    {
        this.enabled = true;
        mOpenFadeInOut = true;
        mDeltaTime = deltaTime;
        // mSpeed is 1 divided by the duration, so sin(mSpeed·t·π) rises from 0 to 1 at
        // mid-duration and comes back to 0 at the end.
        mSpeed = 1.0f / deltaTime;
        mPastTime = 0;
        mIntensity = intensity;
        mCount = 1;
        mCountIndex = 0;
        // For two flashes, the first is shortened and weakened and the second restores the
        // original values: deltaTime 1 and intensity 1 give 0.5 s at about 0.77, then 1 s at 1.0.
        if (flashTwice)
        {
            mCount = 2;
            mDeltaTime /= mDoubleTimeDamp;
            mSpeed = 1.0f / mDeltaTime;
            mIntensity /= mDoubleIntensityDamp;
        }
    }

    void Update()
    {
        if (mOpenFadeInOut)
        {
            mPastTime += Time.deltaTime;
            if(mPastTime >= mDeltaTime)
            {
                float percent = 0.0f;
                // Each pulse ends with the gray amount reset to 0, and after the last pulse the
                // component disables itself, which also stops Update.
                material.SetFloat("_GrayPercent", percent);

                mPastTime = 0.0f;
                mCountIndex += 1;
                if (mCountIndex < mCount)
                {
                    mDeltaTime *= mDoubleTimeDamp;
                    mSpeed = 1.0f / mDeltaTime;
                    mIntensity *= mDoubleIntensityDamp;
                }
                else
                {
                    this.enabled = false;
                }                
            }
            else
            {                
                float percent = Mathf.Sin(mSpeed * mPastTime * Mathf.PI);
                material.SetFloat("_GrayPercent", percent);
            }
            material.SetFloat("_intensity", mIntensity);
        }       
    }
}
