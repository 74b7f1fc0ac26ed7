/*
 * Makes a top-down orthographic snapshot of a point in a scene and hands it to Lua. If the
 * requested scene is the one being loaded, it renders at once. Otherwise it loads that scene
 * through SceneLoadForCut, renders in OnLoadSceneSuccess, and then destroys the temporary scene.
 * The request is kept in fields so the deferred path can reuse it. The result is put in shotcut
 * before the Lua callback runs.
 */
using UnityEngine;
using LuaInterface;

public class SceneShotcut :Singleton<SceneShotcut>{

    private string sceneKey=string.Empty;
    private Vector3 pos=new Vector3(0,0,0);
   
    public Texture2D shotcut;
    private int imageWidth;
    private int imageHeight;

    private static GameObject zudang01;
    private static GameObject CamGameObj;
    private bool isCurScene;

    LuaFunction loadSceneSuccess;

    public SceneShotcut()
    {
       
    }

    public static SceneShotcut GetInstance()
    {
        return Singleton<SceneShotcut>.GetInstance();
    }

    /// <param name="sceneKey">场景的key</param>
    /// <param name="pos">第所在场景的的坐标</param>
    /// <param name="imageWidth">截图宽</param>
    /// <param name="imageHeight">截图高</param>
    /// <param name="loadSceneSuccess">截图成功的回调</param>
    public void ShowShotCut(string sceneKey,Vector3 pos, int imageWidth, int imageHeight,LuaFunction loadSceneSuccess)
    {
        this.sceneKey = sceneKey;
        this.pos = pos;
        this.imageWidth = imageWidth;
        this.imageHeight = imageHeight;
        this.loadSceneSuccess = loadSceneSuccess;


        string curSceneKey=SceneLoadManager.GetInstance().LoadingSceneName;//玩家当前场景
        
        //如果是就副本   就从当前场景去进行截图
        if(sceneKey.Equals(curSceneKey))
        {
            isCurScene = true;
            CutTheSceneByPoint(pos, imageWidth, imageHeight, loadSceneSuccess);
        }
        else//否则  暂时加载一个新旧副本的场景  从新场景去截图
        {
            isCurScene = false;
            SceneLoadForCut.GetInstance().LoadScene(sceneKey);
            SceneLoadForCut.GetInstance().OnSceneLoad = OnLoadSceneSuccess;
        }
    }

    //在第二个场景已经成功加载的情况下  从第二场景坐标传进去
    public void OnLoadSceneSuccess()
    {
        // The point is shifted by 200 on x and z, so (10, 0, 20) becomes (210, 0, 220).
        CutTheSceneByPoint(new Vector3(pos.x + 200, pos.y, pos.z + 200), imageWidth, imageHeight, loadSceneSuccess);
    }

    private void CutTheSceneByPoint(Vector3 pos, int imageWidth, int imageHeight, LuaFunction loadSceneSuccess)
    {
        //添加平台偏离量
        int distanceX = UnityEngine.Random.Range(-5, 5);
        int distanceZ = UnityEngine.Random.Range(-5, 5);

        if (CamGameObj == null)
        {
            CamGameObj = new GameObject("ShotCuntCamera");
        }

        // The camera sits at height 100 and looks straight down.
        CamGameObj.transform.position = new Vector3(pos.x + distanceX, 100, pos.z + distanceZ);
        CamGameObj.transform.eulerAngles = new Vector3(90, -90, 0);
        // The camera object is destroyed at the end of every shot, so a fresh object and camera
        // are created on each call.
        CamGameObj.AddComponent<Camera>();
        CamGameObj.camera.enabled = true;
        CamGameObj.camera.orthographic = true;
        // An orthographic size of 5 frames a view 10 units tall.
        CamGameObj.camera.orthographicSize = 5.0f;

        Rect rect = new Rect(0, 0, imageWidth, imageHeight);
        //注意参数perDepthBuffer这里要大于0的数否则有可能会造成图片显示错贻
        RenderTexture rt = new RenderTexture(imageWidth, imageHeight, 1);
        CamGameObj.camera.targetTexture = rt;
        CamGameObj.camera.Render();
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D(imageWidth, imageHeight, TextureFormat.RGB24, false);
        // ReadPixels copies from RenderTexture.active, so rt has to be made active before this
        // call.
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        //设置成空  为了被销毁  释放内存
        RenderTexture.active = null;
        Object.DestroyImmediate(rt);

        if (CamGameObj != null)
        {
            GameObject.DestroyImmediate(CamGameObj);
        }

        // Only a scene loaded for the shot is torn down. The player's current scene is left alone.
        if (!isCurScene)
        {
            SceneLoadForCut.GetInstance().DestroyScene();
        }


        shotcut = screenShot;
        // The callback gets no arguments; the image is read from shotcut.
        loadSceneSuccess.Call();
    }

   
}
