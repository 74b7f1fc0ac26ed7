/*
 * Fades a model's skinned mesh out after a delay, then destroys the model. Init switches every
 * material to the transparent character shader and records the first material's colour and alpha.
 * Update counts Delay down, then lowers alpha at deltaAlpha per second across all materials, using
 * the first material's RGB. deltaAlpha is computed in Init, so SetTimeArg must be called before
 * Start or SetEnable(true) for a new duration to take effect.
 */
using UnityEngine;
/// <summary>
/// 模型,淡出效果
/// </summary>
public class FadeOutObject : MonoBehaviour
{
    [SerializeField] private float Delay = 2f;
    [SerializeField] private float FadeOutDuration = 2f;

    private float deltaAlpha;
    private Material[] materials;
    private Color originalColor;
    private float curAlpha;

    private bool autoDestroy;
    private ModelData parentModel;

    public void Init()
    {
        SkinnedMeshRenderer skinnedMeshRenderer = transform.GetComponentInChildren<SkinnedMeshRenderer>();
        if (skinnedMeshRenderer != null)
        {
            // Durations below 1 second are raised to 1. For example, 2 seconds lowers alpha by 0.5
            // a second.
            FadeOutDuration = Mathf.Max(1f,FadeOutDuration);
            deltaAlpha = 1f / FadeOutDuration;
            // Renderer.materials hands back per-renderer material instances, so the shader and
            // colour changes below affect only this model.
            materials = skinnedMeshRenderer.materials;
            //修改材质球shader为透明
            for (int i = 0; i < materials.Length; i++)
            {
                if (materials[i].shader != ShaderManager.GetInstance().CharacterEtcTranspartShader)
                {
                    materials[i].shader = ShaderManager.GetInstance().CharacterEtcTranspartShader;
                }
            }

            // Turning the component off when there is no _Color keeps Update from running with
            // materials it cannot fade.
            if (materials != null && materials.Length > 0 && materials[0].HasProperty("_Color"))
            {
                //记录原始颜色值
                originalColor = materials[0].color;
                curAlpha = originalColor.a;
            }
            else
            { 
                enabled = false;
            }
        }
        else
        {
            enabled = false;
        }
    }

    public void Awake()
    {
        autoDestroy = true;
        parentModel = null;
    }

    public void Start()
    {
        Init();
    }
    public void SetEnable(bool flag)
    {
        enabled = flag;
        if (enabled)
            Init();
    }
    public void SetTimeArg(float _delay,float _duration)
    {
        Delay = _delay;
        FadeOutDuration = _duration;
    }
    public void SetAutoDestroy(bool flag, ModelData parent)
    {
        autoDestroy = flag;
        parentModel = parent;
    }

    public void Update()
    {
        // With Delay 2, a duration of 2 and a start alpha of 1, the fade begins after about 2
        // seconds and alpha drops below 0 about 2 seconds later.
        if (Delay >= 0f)
        {
            Delay -= Time.deltaTime;
        }
        else
        {
            curAlpha -= deltaAlpha * Time.deltaTime;
            if (curAlpha >= 0f)
            {
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i].color = new Color(originalColor.r, originalColor.g, originalColor.b, curAlpha);
                }
            }
            else
            {
                // When SetAutoDestroy has supplied a ModelData, that model handles destruction.
                // Otherwise this component's own GameObject is destroyed.
                if (autoDestroy)
                {
                    if (parentModel != null)
                    {
                        parentModel.Destroy();
                        parentModel = null;
                    }
                    else
                        Destroy(this.gameObject);
                }
                // The component turns itself off whether or not it destroyed anything, so a
                // finished fade never repeats.
                enabled = false;
            }
        }
    }
}
