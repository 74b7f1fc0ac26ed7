/*
 * Static helpers that turn full-screen effects on the main camera on and off by adding, enabling,
 * disabling or destroying components on its GameObject. Each method first checks
 * IsCameraMainValid, so with no main camera every call does nothing. The on/off methods reuse a
 * component of the wanted type if one is already there and only add one when it is missing.
 */
using UnityEngine;

public class ImageEffectManager {
    /// <summary>
    /// Every public method here checks this first and returns quietly when it is false.
    /// </summary>
    public static bool IsCameraMainValid() {
        return Camera.main != null && Camera.main.gameObject != null;
    }
    //清除屏幕特效
    public static void clearEffect() {
        if (IsCameraMainValid()) {
            // Gets every component that derives from ImageEffectBase, so all such effects are
            // removed together, whatever their concrete type.
            var comps = Camera.main.gameObject.GetComponents<ImageEffectBase>();
            for (var i = 0; i < comps.Length; ++i) {
                // Unity's Destroy takes effect at the end of the current frame, so the components
                // are still attached for the rest of this frame.
                Object.Destroy(comps[i]);
            }
        }
    }
    //水波特效
    public static void waterWaveEffect() {
        if (IsCameraMainValid()) {
            // Each call adds a new component, so calling this method again stacks three more
            // twirls on top of the earlier ones.
            Camera.main.gameObject.AddComponent(typeof(TwirlEffect));
            Camera.main.gameObject.AddComponent(typeof(TwirlEffect));
            Camera.main.gameObject.AddComponent(typeof(TwirlEffect));

            // The three twirls share radius.y 0.8 and sit at center.x 0.25, 0.5 and 0.75, across
            // the screen's width.
            var comp1 = (TwirlEffect)Camera.main.gameObject.GetComponents(typeof(TwirlEffect))[0];
            comp1.radius.y = 0.8f;
            comp1.factor = 0.5f;
            comp1.center.x = 0.25f;

            var comp2 = (TwirlEffect)Camera.main.gameObject.GetComponents(typeof(TwirlEffect))[1];
            comp2.radius.y = 0.8f;
            comp2.factor = 0.5f;
            comp2.center.x = 0.5f;

            var comp3 = (TwirlEffect)Camera.main.gameObject.GetComponents(typeof(TwirlEffect))[2];
            comp3.radius.y = 0.8f;
            // The rightmost twirl uses factor 0.7, where the other two use 0.5.
            comp3.factor = 0.7f;
            comp3.center.x = 0.75f;
        }
    }
    //红屏效果
    public static void RedScreenEffect(bool open) {
        if (IsCameraMainValid()) {
            var comp = (RedScreenEffect) Camera.main.gameObject.GetComponent(typeof(RedScreenEffect));

            if (open) {
                if (comp == null) {
                    comp = Camera.main.gameObject.AddComponent(typeof(RedScreenEffect)) as RedScreenEffect;
                }
                // Enabling on every open also turns back on a component that an earlier close had
                // only disabled.
                comp.enabled = true;
            }
            else {
                // Closing never adds a component, and it keeps an existing one so that a later
                // open can reuse it.
                if (comp != null) {
                    comp.enabled = false;
                }
            }
        }
    }
    //灰屏效果
    public static void GrayScreenEffect(bool open) {
        if (IsCameraMainValid()) {
            var comp = (GrayScreenEffect) Camera.main.gameObject.GetComponent(typeof(GrayScreenEffect));

            if (open) {
                if (comp == null) {
                    comp = Camera.main.gameObject.AddComponent(typeof(GrayScreenEffect)) as GrayScreenEffect;
                }
                comp.enabled = true;
            } else {
                if (comp != null) {
                    comp.enabled = false;
                }
            }
        }   
    }

    public static void FadeInGrayScreenEffect(float deltaTime, float intensity, bool flashTwice = false) {
        if (IsCameraMainValid()) {
            // This reuses the component that GrayScreenEffect(bool) toggles, so the two methods
            // act on the same instance.
            var comp = (GrayScreenEffect)Camera.main.gameObject.GetComponent(typeof(GrayScreenEffect));

            if (comp == null) {
                comp = Camera.main.gameObject.AddComponent(typeof(GrayScreenEffect)) as GrayScreenEffect;
            }

            // The fade is handed to the component, and its enabled flag is left unchanged here.
            comp.FadeGrayScreen(deltaTime, intensity, flashTwice);
        }
    }

    //模糊效果
    public static void BlurScreenEffect(bool open) {
        if (IsCameraMainValid()) {
            var comp = (BlurScreenEffect) Camera.main.gameObject.GetComponent(typeof(BlurScreenEffect));

            if (open) {
                if (comp == null) {
                    comp = Camera.main.gameObject.AddComponent(typeof(BlurScreenEffect)) as BlurScreenEffect;
                }
                comp.enabled = true;
            } else {
                if (comp != null) {
                    comp.enabled = false;
                }
            }
        }
    }
    //模糊效果
    public static void MotionBlurScreenEffect(bool open, int downSampleCount, float SampleDist, float SampleStrength) {
        if (IsCameraMainValid()) {
            var comp = (MotionBlurScreenEffect) Camera.main.gameObject.GetComponent(typeof(MotionBlurScreenEffect));

            if (open) {
                if (comp == null) {
                    comp = Camera.main.gameObject.AddComponent(typeof(MotionBlurScreenEffect)) as MotionBlurScreenEffect;
                }

                // init runs on every open, before enabling, so new sample settings also reach a
                // component that is already attached.
                comp.init(downSampleCount, SampleDist, SampleStrength);
                comp.enabled = true;
            } else {
                if (comp != null) {
                    comp.enabled = false;
                }
            }
        }
    }
}
