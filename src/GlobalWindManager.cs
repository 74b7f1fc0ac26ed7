/*
 * Drives animated wind through global shader values. A single persistent manager object is created
 * on demand, Start seeds the globals, and each Update while OpenWind is set rewrites
 * _Wind_VertexColor and _Wind_UV from real time. The parameter setters only change fields, except
 * SetVectorColorWindArg, which also pushes the two intensity globals at once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GlobalWindManager : MonoBehaviour {
    static GameObject GlobaWindManagerObject;

    public static GlobalWindManager CreateGlobalWindManager()
    {
        GlobalWindManager wind_manager;
        // The static field holds the one host object across scene loads, and later calls return
        // the component already on it.
        if (GlobaWindManagerObject == null)
        {
            GlobaWindManagerObject = new GameObject("GlobaWindManagerObject");
            DontDestroyOnLoad(GlobaWindManagerObject);

            wind_manager = GlobaWindManagerObject.AddComponent(typeof(GlobalWindManager)) as GlobalWindManager;
        }
        else
        {
            wind_manager = GlobaWindManagerObject.GetComponent("GlobalWindManager") as GlobalWindManager;
        }
        return wind_manager;
    }
    [DoNotToLua]
    public Vector4 BaseVeterxColorWind = new Vector4(0.85f, 0.1f, 0.8f, 0.1f);
    [DoNotToLua]
    public float VeterxColorWindFrequency = 0.75f;
    [DoNotToLua]
    public float VeterxColorDetailIntensity = 0.13f;
    [DoNotToLua]
    public float VeterxColorBranchIntensity = 0.3f;
    [DoNotToLua]
    public float UVWindFrequency = 4.0f;
    [DoNotToLua]
    public float UVWindAmplitude = 0.1f;
    [DoNotToLua]
    public bool OpenWind = true;

    //脚本第一次更新之前调用
    void Start()
    {
        Shader.SetGlobalVector("_Wind_VertexColor", this.BaseVeterxColorWind);
        Shader.SetGlobalVector("_Wind_UV", this.BaseVeterxColorWind);
        Shader.SetGlobalFloat("_Detail_Amp", this.VeterxColorDetailIntensity);
        Shader.SetGlobalFloat("_Branch_Amp", this.VeterxColorBranchIntensity);

        OpenWind = true;
    }

    // 每桢更新 该脚本的时候会被调用
    void Update()
    {
        // Time.realtimeSinceStartup ignores Time.timeScale, so the sway goes on when game time is
        // paused or slowed.
        if (OpenWind)
        {
            //顶点色影响主干摆动的动画风
            Vector4 VeterxColorWind = this.BaseVeterxColorWind * Mathf.Sin(Time.realtimeSinceStartup * this.VeterxColorWindFrequency);
            // Only x, y and z swing with the sine, and w keeps its base value: base (0.85, 0.1,
            // 0.8, 0.1) at sine 0.5 gives (0.425, 0.05, 0.4, 0.1).
            VeterxColorWind.w = BaseVeterxColorWind.w;

            //UV影响细节摆动的动画风
            Vector4 UVWind = new Vector4();

            UVWind.x += Mathf.Sin(Time.realtimeSinceStartup * this.UVWindFrequency) * this.UVWindAmplitude;
            UVWind.y = 0;
            // The z term is the x term shifted by a quarter period, so the pair traces a circle of
            // radius UVWindAmplitude; at amplitude 0.1, x is 0.1·sin and z is 0.1·cos.
            UVWind.z += Mathf.Sin(Time.realtimeSinceStartup * this.UVWindFrequency + Mathf.PI * 0.5f) * this.UVWindAmplitude;
            UVWind.w = 0;

            //将数据传给Shader
            Shader.SetGlobalVector("_Wind_VertexColor", VeterxColorWind);
            Shader.SetGlobalVector("_Wind_UV", UVWind);
        }
    }
    
    //开关风
    public void OpenGlobalWind(bool flag)
    {
        OpenWind = flag;
        // Disabling the component stops Update, so the shader globals keep whatever was last
        // written until the wind is turned back on.
        this.enabled = flag;
    }
    
    //调节风的参数
    public void SetArg(float VeterxColorWindFrequency,  float UVWindFrequency, float UVWindAmplitude, Vector4 BaseVeterxColorWind)
    {
        // These values are first read by the next Update, and nothing is sent to the shader here.
        this.VeterxColorWindFrequency = VeterxColorWindFrequency;
        this.UVWindFrequency = UVWindFrequency;
        this.UVWindAmplitude = UVWindAmplitude;
        this.BaseVeterxColorWind = BaseVeterxColorWind;
    }

    /// <summary>
    /// 调节风的参数
    /// </summary>
    public void SetVectorColorWindArg(float DetailIntensity, float BranchIntensity)
    {
        VeterxColorDetailIntensity = DetailIntensity;
        VeterxColorBranchIntensity = BranchIntensity;
        Shader.SetGlobalFloat("_Detail_Amp", DetailIntensity);
        Shader.SetGlobalFloat("_Branch_Amp", BranchIntensity);
    }

    /// <summary>
    /// While the component is enabled with OpenWind set, the next Update overwrites these values.
    /// </summary>
    public void SetShaderWindDirectly(Vector4 VertexColorWind, Vector4 UVWind)
    {
        Shader.SetGlobalVector("_Wind_VertexColor", VertexColorWind);
        Shader.SetGlobalVector("_Wind_UV", UVWind);
    }
}
