/*
 * Loads Unity AssetBundles by name and resource type, with reference counting, dependency loading
 * and delayed unloading, through a singleton MonoBehaviour that survives scene loads. Callers poll
 * GetLoadedAssetbundle: the first call goes through RequestRes, which marks the key in
 * loadingAssetMap and starts RequestAssetBundle to fetch the dependencies and then the main bundle
 * into loadedAssetMap. Once the bundle is loaded, each poll returns State_Exist and adds a
 * reference. ReleaseAssetBundle removes references; a bundle at zero with no pending requests is
 * either unloaded at once (static objects) or parked in delayReleaseAssetMap, where a new request
 * can revive it before ReleaseLogic unloads it. Dependency lists and a scene table are read from
 * JSON files in Awake, and RequestSingleAssetBundle/RequestArrayAssetBundle report results through
 * static fields instead of reference counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// AssetBundle资源加载管理
/// </summary>
public class AssetBundleLoadManage : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake after LoadFile has run; any later instance of this component destroys its own
    /// GameObject instead.
    /// </summary>
    public static AssetBundleLoadManage instance = null;

    /// <summary>
    /// Gates every Debug.Log below except the unconditional ones in RequestSingleAssetBundle and
    /// the error logs.
    /// </summary>
    private bool outputLog = false;

    #region 字段
    /// <summary>
    /// Value is the number of outstanding requests for a key: RequestRes starts it at 1, repeat
    /// polls while loading add 1, and each State_Exist answer subtracts 1, removing the key when it
    /// would drop from 1.
    /// </summary>
    private Dictionary<Key, int> loadingAssetMap = new Dictionary<Key, int>();        //正在加载资源字典
    /// <summary>
    /// Holds both successfully loaded bundles and error entries; an error entry stays here, so
    /// later polls keep returning State_Error and RequestRes does not retry that key.
    /// </summary>
    private Dictionary<Key, LoadedAsset> loadedAssetMap = new Dictionary<Key, LoadedAsset>();     //已经加载完资源的字典
    /// <summary>
    /// Entries whose refCount reached zero wait here with their bundle still loaded;
    /// RequestAssetBundle moves them back to loadedAssetMap if they are requested again before
    /// ReleaseLogic unloads them.
    /// </summary>
    private Dictionary<Key, LoadedAsset> delayReleaseAssetMap = new Dictionary<Key, LoadedAsset>();//延迟卸载队列中的资源字典
    /// <summary>
    /// Seconds, compared against Time.time; because ReleaseLogic only checks every 5 seconds, an
    /// entry actually lingers between 10 and about 15 seconds.
    /// </summary>
    private float delayReleaseTime = 10;                           //资源可以在延迟卸载队列中批机的时间    
    /// <summary>
    /// Parsed from ObjectDepend.txt by LoadFile; stays null if reading or parsing fails, and
    /// GetDependList then logs an error for every lookup.
    /// </summary>
    private ObjectDepend objDepend;                                //依赖关系
    /// <summary>
    /// Parsed from Scene.txt by LoadFile.
    /// </summary>
    private SceneNodeMap sceneNodeMap;                             //场景结点
    /// <summary>
    /// Collects exception messages from the two LoadFile steps, which are swallowed rather than
    /// rethrown.
    /// </summary>
    private string msg = "";

    /// <summary>
    /// Result of the latest RequestSingleAssetBundle; static and shared, so only one such request's
    /// result is held at a time.
    /// </summary>
    public static AssetBundle singleAsset = null;
    /// <summary>
    /// Reset to false when RequestSingleAssetBundle starts and set to true when it has a result
    /// (including a null bundle on error); RequestArrayAssetBundle polls it.
    /// </summary>
    public static bool singleOK = false;

    /// <summary>
    /// Only the bundle of the last name passed to RequestArrayAssetBundle is kept here.
    /// </summary>
    public static AssetBundle assetArray = null;
    /// <summary>
    /// Becomes true only after the last element has finished loading.
    /// </summary>
    public static bool assetArrayOK = false;
    #endregion

    #region 属性

    /// <summary>
    /// 场景加载进度
    /// </summary>
    public float SceneLoadProgress { get; private set; }
    #endregion

    #region 资源加载已加载资源管理析构类

    /// <summary>
    /// One entry per key: either a loaded bundle (first constructor) or an error message (second
    /// constructor, with no bundle).
    /// </summary>
    public class LoadedAsset
    {
        #region 字段

        private AssetBundle assetBundle;
        private AssetBundleRequest req;
        /// <summary>
        /// References handed out by GetLoadedAssetbundle minus those returned by
        /// ReleaseAssetBundle; release happens only when it is back to 0.
        /// </summary>
        public int refCount;
        public string error;

        /// <summary>
        /// Time.time stamped when the entry enters the delayed-release queue; ReleaseLogic measures
        /// the delay from it.
        /// </summary>
        public float releaseTime = 0.0f;

        #endregion
        #region 属性
        public AssetBundle GetAssetBundle
        {
            get
            {
                return this.assetBundle;
            }
        }

        public AssetBundleRequest GetAssetBundleRequest
        {
            get
            {
                return this.req;
            }
        }

        #endregion 属性

        #region 方法
        public LoadedAsset(AssetBundle assetBundle)
        {
            this.assetBundle = assetBundle;
            refCount = 0;
        }

        public LoadedAsset(string error)
        {
            this.error = error;
        }

        /// <summary>
        /// Only dynamic objects with a bundle load an asset (the one named key.name) into req,
        /// polling once per frame until done; every other case finishes immediately and leaves req
        /// unset.
        /// </summary>
        public IEnumerator LoadAsync(Key key)
        {
            if (key.type == LoadResType.Type_DynamicObj && assetBundle != null)
            {
                this.req = assetBundle.LoadAsync(key.name, typeof(UnityEngine.Object));

                while (!req.isDone)
                {
                    yield return null;
                }
            }

            yield break;
        }
        #endregion 方法
    }
    #endregion

    #region 存储依赖关系类
 
    /// <summary>
    /// Shape expected from ObjectDepend.txt: dependDict maps an asset name to a sub whose list
    /// holds dependency bundle names, each turned into a key with ToString.
    /// </summary>
    public class ObjectDepend
    {
        //用于反序列数据
        public Dictionary<string, sub> dependDict = new Dictionary<string, sub>();

        public class sub
        {
            public ArrayList list;
        }
    }
    #endregion   

    #region 公共方法
    /// <summary>
    /// Singleton setup: a duplicate is destroyed before doing any work, and the dependency data is
    /// loaded before instance is published.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            DestroyObject(this.gameObject);
            return ;
        }

        DontDestroyOnLoad(this.gameObject);

        LoadFile();
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The release loop runs for the lifetime of this object, which is kept across scenes by
        // DontDestroyOnLoad.
        StartCoroutine(ReleaseLogic());
    }

    /// <summary>
    /// 判断资源加载状态
    /// </summary>
    public UnityEngine.Object GetLoadedAssetbundle(string name, LoadResType type, out LoadResState state)
    {
        // Meant to be polled: every call that returns State_Exist adds one reference to the bundle
        // and to each loaded dependency, which a matching ReleaseAssetBundle call must remove.
        // Example trace: first call runs RequestRes (loading count 1) and returns Loading; a
        // second call while loading sets the count to 2; the first call after loading returns
        // Exist with refCount 1 and the count back to 1.
        try
        {
            //取key值
            Key myKey = new Key(name, type);

            //在已经加载的字典中获取资源
            LoadedAsset loadedAsset;
            if (loadedAssetMap.TryGetValue(myKey, out loadedAsset))
            {
                if (outputLog)
                {
                    Debug.Log(name + "资源已经加载");
                }

                // Error entries return without touching refCount or the loading count.
                if (loadedAsset.error != null)
                {
                    if (outputLog)
                    {
                        Debug.Log("对象" + name + "加载错误：错误消息" + loadedAsset.error);
                    }
                    state = LoadResState.State_Error;
                    return null;
                }



                //获取加载资源的依赖关系链表
                state = LoadResState.State_Exist;
                // Dependencies use the same LoadResType as the requested asset when forming their
                // keys.
                ArrayList dependList = GetDependList(myKey);
                if (dependList != null)
                {
                    for (int i = 0; i < dependList.Count; i++)
                    {
                        Key dependKey = new Key(dependList[i].ToString(), type);
                        LoadedAsset dependLoadedAsset;
                        if (loadedAssetMap.TryGetValue(dependKey, out dependLoadedAsset))
                        {
                            // Dependencies that failed to load are skipped, so the main asset is
                            // still returned without them.
                            if (dependLoadedAsset.error == null)
                            {
                                //更改引用数目
                                loadedAssetMap[dependKey].refCount++;
                                //减少正在加载的请求计数
                                int loadingCount = 0;
                                if (loadingAssetMap.TryGetValue(dependKey, out loadingCount))
                                {
                                    if (loadingCount == 1)
                                    {
                                        loadingAssetMap.Remove(dependKey);
                                    }
                                    else
                                    {
                                        loadingAssetMap[dependKey] = loadingCount - 1;
                                    }
                                }
                                if (outputLog)
                                {
                                    Debug.Log("对象" + dependKey.name + "增加引用数量+1:" + loadedAssetMap[dependKey].refCount);
                                }
                            }
                            else
                            {
                                if (outputLog)
                                {
                                    Debug.Log("对象" + name + "的依赖对象" + dependKey.name + "加载错误：错误消息" + dependLoadedAsset.error);
                                }
                            }
                        }
                    }
                }

                //调整已经加载资源的AssetBundle引用，调整以后则可以直接加载资源实体
                //更改引用数目
                loadedAssetMap[myKey].refCount++;
                //减少正在加载的请求计数
                int mainLoadingCount = 0;
                // The loading count is reduced only here and in the dependency loop, so a key
                // leaves loadingAssetMap only after as many Exist answers as requests counted for
                // it.
                if (loadingAssetMap.TryGetValue(myKey, out mainLoadingCount))
                {
                    if (mainLoadingCount == 1)
                    {
                        loadingAssetMap.Remove(myKey);
                    }
                    else
                    {
                        loadingAssetMap[myKey] = mainLoadingCount - 1;
                    }
                }
                if (outputLog)
                {
                    Debug.Log("对象" + myKey.name + "增加引用数量+1:" + loadedAssetMap[myKey].refCount);
                }
                // Scenes get State_Exist and a counted reference but no object.
                if (type == LoadResType.Type_Scene)
                {
                    return null;
                }
                else if(type==LoadResType.Type_DynamicObj)
                {
                    // The null checks cover a missing bundle; state has already been set to
                    // State_Exist.
                    if (loadedAssetMap[myKey] == null || loadedAssetMap[myKey].GetAssetBundle == null)
                    {
                        return null;
                    }
                    else
                    {
                        // req is filled only by LoadedAsset.LoadAsync, which FinishLoadRes runs,
                        // so the caller needs FinishLoadRes for this key to have completed before
                        // reading this.
                        return loadedAssetMap[myKey].GetAssetBundleRequest.asset;
                    }
                }
                else
                {
                    //获取Assetbundle中的资源实体
                    if (loadedAssetMap[myKey] == null || loadedAssetMap[myKey].GetAssetBundle == null)
                    {
                        return null;
                    }
                    else
                    {
                        // Other types return the bundle's main asset directly, with no separate
                        // load step.
                        return loadedAssetMap[myKey].GetAssetBundle.mainAsset;
                    }
                }
            }


            //资源正在加载中返回加载状态
            int count;
            // Reached only while the key is not yet in loadedAssetMap, because the loaded check
            // above returns first.
            if (loadingAssetMap.TryGetValue(myKey, out count))
            {
                if (outputLog)
                {
                    Debug.Log(myKey.name + count);
                }
                loadingAssetMap[myKey] = count + 1;
                if (outputLog)
                {
                    Debug.Log(myKey.name + loadingAssetMap[myKey]);
                }

                state = LoadResState.State_Loading;
                return null;
            }

            //资源还没有被请求进行请求
            RequestRes(name, type);
            state = LoadResState.State_Loading;
            return null;

        }
        catch (Exception e)
        {
            // Any exception, including a missing key in the maps, is logged and reported as
            // State_Error.
            Debug.LogException(e);
            state = LoadResState.State_Error;

            return null;
        }
    }

    /// <summary>
    /// 释放AssetBundle
    /// </summary>
    public void ReleaseAssetBundle(string name, LoadResType type)
    {
        // Mirror of GetLoadedAssetbundle: one reference is removed from the asset and from each of
        // its dependencies still in loadedAssetMap; unknown keys are ignored.
        Key myKey = new Key(name, type);
        LoadedAsset loadedAsset;
        if (loadedAssetMap.TryGetValue(myKey, out loadedAsset))
        {
            // Dependencies are released before the main asset, each into the delayed queue
            // regardless of type.
            ArrayList dependList = GetDependList(myKey);
            if (dependList != null)
            {
                for (int i = 0; i < dependList.Count; i++)
                {
                    Key dependKey = new Key(dependList[i].ToString(), type);
                    LoadedAsset dependLoadedAsset;
                    if (loadedAssetMap.TryGetValue(dependKey, out dependLoadedAsset))
                    {
                        //更改引用数目
                        loadedAssetMap[dependKey].refCount--;
                        if (outputLog)
                        {
                            Debug.Log("对象" + dependKey.name + "增加引用数量-1:" + loadedAssetMap[dependKey].refCount);
                        }
                        //判断释放条件
                        if (loadedAssetMap[dependKey].refCount == 0 && loadingAssetMap.ContainsKey(dependKey) == false)
                        {
                            if (outputLog)
                            {
                                Debug.Log("对象" + dependKey.name + "加入延迟卸载队列");
                            }
                            // Stamped before moving so ReleaseLogic counts the delay from this
                            // release.
                            dependLoadedAsset.releaseTime = Time.time;
                            //加入延迟卸载队列
                            this.delayReleaseAssetMap.Add(dependKey, dependLoadedAsset);
                            // Removing it here keeps each entry in only one of loadedAssetMap and
                            // delayReleaseAssetMap.
                            loadedAssetMap.Remove(dependKey);
                        }
                    }
                }
            }

            //更改资源引用数目
            loadedAssetMap[myKey].refCount--;
            if (outputLog)
            {
                Debug.Log("对象" + myKey.name + "增加引用数量-1:" + loadedAssetMap[myKey].refCount);
            }
            //判断释放条件
            if (loadedAssetMap[myKey].refCount == 0 && loadingAssetMap.ContainsKey(myKey) == false)
            {
                //如果是静态对象，则直接卸载
                if (myKey.type == LoadResType.Type_StaticObj)
                {

                    // Unload(false) frees the bundle data but keeps objects already loaded from
                    // it, so static objects go immediately with no delay.
                    loadedAssetMap[myKey].GetAssetBundle.Unload(false);
                    if (outputLog)
                    {
                        Debug.Log("对象" + myKey.name + "直接卸载");
                    }
                }
                else
                {
                    if (outputLog)
                    {
                        Debug.Log("对象" + myKey.name + "加入延迟卸载队列");
                    }
                    // Non-static assets keep their bundle loaded in the delayed queue so a quick
                    // re-request can reuse it.
                    loadedAsset.releaseTime = Time.time;
                    //否则加入延迟卸载队列
                    this.delayReleaseAssetMap.Add(myKey, loadedAsset);
                }
                // Done for both branches, so the next request for this key goes back through
                // RequestRes.
                loadedAssetMap.Remove(myKey);
            }
        }
    }

    /// <summary>
    /// 加载指定文件名的依赖关系
    /// </summary>
    public void LoadFile()
    {
        //加载依赖关系
        try
        {
            // Both recognised platform groups read ObjectDepend.txt from the persistent data path;
            // on other platforms jsonstring is left null before parsing.
            String jsonstring = null;

            if (Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.WindowsEditor)
            {
                byte[] bytes = File.ReadAllBytes(GetPersistentDataPathTools.GetPersistentDataPath() + "/ObjectDepend.txt");
                jsonstring = System.Text.Encoding.UTF8.GetString(bytes);
            }
            else if (Application.platform == RuntimePlatform.Android ||
                     Application.platform == RuntimePlatform.IPhonePlayer ||
                     Application.platform == RuntimePlatform.OSXEditor ||
                     Application.platform == RuntimePlatform.OSXPlayer)
            {
                byte[] bytes = File.ReadAllBytes(GetPersistentDataPathTools.GetPersistentDataPath() + "/ObjectDepend.txt");
                jsonstring = System.Text.Encoding.UTF8.GetString(bytes);
            }
            
            // Any read or parse exception is caught below, leaving objDepend as it was (null on
            // first load).
            this.objDepend = JsonReader.Deserialize<ObjectDepend>(jsonstring);
        }
        catch (Exception e)
        {
            // Errors only accumulate in msg, so loading continues with the scene table.
            msg += e.Message.ToString();
        }

        //加载场景结点缓冲表
        try
        {
            String jsonstring = null;

            if (Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.WindowsEditor)
            {
                // On Windows the scene table comes from VersionFilePath.ClientTableSourcePath; the
                // other listed platforms use the persistent data path.
                byte[] bytes = File.ReadAllBytes(VersionFilePath.ClientTableSourcePath + "/Scene.txt");
                jsonstring = System.Text.Encoding.UTF8.GetString(bytes);
            }
            else if (Application.platform == RuntimePlatform.Android ||
                     Application.platform == RuntimePlatform.IPhonePlayer ||
                     Application.platform == RuntimePlatform.OSXEditor ||
                     Application.platform == RuntimePlatform.OSXPlayer)
            {
                byte[] bytes = File.ReadAllBytes(GetPersistentDataPathTools.GetPersistentDataPath() + "/Scene.txt");
                jsonstring = System.Text.Encoding.UTF8.GetString(bytes);
            }

            this.sceneNodeMap = JsonReader.Deserialize<SceneNodeMap>(jsonstring);
        }
        catch (Exception e)
        {
            msg += e.Message.ToString();
        }
    }

    /// <summary>
    /// 资源请求
    /// </summary>
    public void RequestRes(string name, LoadResType type)
    {
        // Entry point for a new load: a key that is loaded or already loading is left alone,
        // otherwise it is counted as one pending request and RequestAssetBundle starts.
        Key myKey = new Key(name, type);

        //如果loadedAsset中已经被加载过，不用再次请求
        if (loadedAssetMap.ContainsKey(myKey) == true)
        {
            return;
        }
        //如果loadingAsset中已经被加载过，不用再次请求
        if (loadingAssetMap.ContainsKey(myKey) == true)
        {
            return;
        }
        //记录资源请求列表
        if (outputLog)
        {
            Debug.Log("加载资源" + name);
        }
        //标记资源为正在加载
        this.loadingAssetMap.Add(myKey, 1);
        //请求资源
        StartCoroutine(RequestAssetBundle(myKey));
    }

    /// <summary>
    /// 完成资源加载
    /// </summary>
    public IEnumerator FinishLoadRes(string name, LoadResType type)
    {
        // Public wrapper that builds the key and waits on the private FinishLoadRes, so callers
        // can yield on it until a dynamic object's asset request has completed.
        if (outputLog)
        {
            Debug.Log("begin " + name);
        }
        yield return StartCoroutine(FinishLoadRes(new Key(name, type)));
        if (outputLog)
        {
            Debug.Log("end" + name);
        }
    }

    /// <summary>
    /// 请求AssetBundle
    /// </summary>
    public IEnumerator RequestStaticAssetBundle(Key key)
    {
        //主AssetBundle路径
        string mainpath = GetAssetbundlePath(key.type, key.name + ".unity3d") + key.name + ".unity3d";
        //加载主AssetBundle
        WWW mainwww = new WWW(mainpath);
        // Loads only the main bundle, without dependencies or a loadingAssetMap entry; the key
        // must not already be in loadedAssetMap, since Dictionary.Add throws on a duplicate key.
        yield return mainwww;
        //主AssetBundle加载失败
        if (mainwww.error != null )
        {
            //保存错误信息
            Debug.LogError(mainwww.error);
            loadedAssetMap.Add(key, new LoadedAsset(mainwww.error));
        }
        //主AssetBundle加载成功
        else
        {
            //保存已经加载的AssetBundle
            loadedAssetMap.Add(key, new LoadedAsset(mainwww.assetBundle));
            mainwww = null;
        }
    }

    public IEnumerator RequestSingleAssetBundle(Key key)
    {
        // Cleared first so a poller sees false until this run has a result.
        singleOK=false;
        //等待同一资源的其他加载请求完成
        while (loadingAssetMap.ContainsKey(key) && !loadedAssetMap.ContainsKey(key))
        {
            yield return null;
        }
        // By this point any other load of the same key has finished or was never running; an
        // already-stored entry is reused without changing its refCount.
        LoadedAsset tempAsset;
        if (!loadedAssetMap.TryGetValue(key, out tempAsset))
        {
            //主AssetBundle路径
            string mainpath = GetAssetbundlePath(key.type, key.name + ".unity3d") + key.name + ".unity3d";
            //记录正在加载的AssetBundle
            loadingAssetMap.Add(key, 1);
            //加载主AssetBundle
            WWW mainwww = new WWW(mainpath);
            yield return mainwww;
            Debug.Log("RequestSingleAssetBundle:" + mainpath);
            //主AssetBundle加载失败
            if (mainwww.error != null)
            {
                //保存错误信息
                Debug.LogError(mainwww.error);
                singleAsset = null;
                Debug.Log("加载错误" + mainwww.error + " Path: " + mainpath);
                loadedAssetMap.Add(key, new LoadedAsset(mainwww.error));
                mainwww = null;
                loadingAssetMap.Remove(key);
                singleOK = true;
            }
            //主AssetBundle加载成功
            else
            {
                //保存已经加载的AssetBundle
                singleAsset = mainwww.assetBundle;
                //除去正在加载的AssetBundle
                loadedAssetMap.Add(key, new LoadedAsset(mainwww.assetBundle));
                loadingAssetMap.Remove(key);
                mainwww = null;
                singleOK = true;
            }

        }
        else
        {
            // For an error entry GetAssetBundle is null, so singleAsset becomes null while
            // singleOK still turns true.
            singleAsset = tempAsset.GetAssetBundle;
            singleOK = true;
        }

    }

    public IEnumerator RequestArrayAssetBundle(string[] assets ,LoadResType type)
    {
        // Loads the names one after another: StartCoroutine runs RequestSingleAssetBundle up to
        // its first yield, which has already reset singleOK, so the wait below sees this request's
        // flag. With an empty array the loop never runs and assetArrayOK stays false.
        assetArrayOK = false;
        for (int i = 0; i < assets.Length; i++)
        {
            Key myKey = new Key(assets[i], type);            
            StartCoroutine(instance.RequestSingleAssetBundle(myKey));
            while (singleOK==false)
            {
                yield return null;
            }
            // Results of earlier elements are not kept; only the last bundle reaches assetArray.
            if (i == assets.Length - 1)
            {
                assetArray = singleAsset;                
                assetArrayOK = true;
            }
        }
    }

    /// <summary>
    /// 预加载assetbundle资源
    /// </summary>
    public IEnumerator RequestSceneAllAssetBundle(string name)
    {
        // Logs once and finishes after one yield; no bundle is requested here.
        Debug.Log("预加载assetbundle资源");
        yield return true;
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// 资源类型加载队列逻辑
    /// </summary>
    private IEnumerator FinishLoadRes(Key key)
    {
        // Polls at the end of each frame until the key appears in loadedAssetMap, then runs its
        // LoadAsync once; it keeps polling for as long as the key is absent.
        while (true)
        {
            LoadedAsset loadedAsset = null;
            if (loadedAssetMap.TryGetValue(key, out loadedAsset))
            {
                yield return StartCoroutine(loadedAsset.LoadAsync(key));
                break;
            }
            yield return new WaitForEndOfFrame();
        }

    }

    /// <summary>
    /// 资源加载逻辑：请求AssetBundle，如果存在依赖对象也会加载依赖对象
    /// </summary>
    private IEnumerator RequestAssetBundle(Key key)
    {

        //如果有依赖对象，则先加载依赖对象
         ArrayList dependList = GetDependList(key);
         // Dependencies are processed one at a time and all before the main bundle, so the main
         // bundle is stored only after each dependency is loaded, revived or recorded as an error.
         if (dependList != null)
         {
             for (int i = 0; i < dependList.Count; i++)
             {
                 Key dependKey = new Key(dependList[i].ToString(), key.type);
                 //如果已经加载则不用加载
                 if (loadedAssetMap.ContainsKey(dependKey))
                 {
                     continue;
                 }
                 //如果依赖对象已经被请求过就直接增加依赖对象加载的计数
                 int count;
                 if (loadingAssetMap.TryGetValue(dependKey, out count))
                 {

                     // The extra count is later taken back by a State_Exist answer for the asset
                     // that depends on it.
                     loadingAssetMap[dependKey] = count + 1;
                     //等待依赖对象加载完成
                     while (!loadedAssetMap.ContainsKey(dependKey))
                     {
                         yield return null;
                     }
                 } 
                 //如果依赖对象第一次被加载
                 else
                 {
                     //记录已经正在加载中的依赖对象
                     this.loadingAssetMap.Add(dependKey, 1);
                     //如果依赖对象在延迟卸载队列中存在而没有被真正卸载
                     if (delayReleaseAssetMap.ContainsKey(dependKey) == true)
                     {
                         // A dependency still in the delayed queue is reused without downloading;
                         // its refCount is whatever it was when released.
                         if (outputLog)
                         {
                             Debug.Log("请求的依赖资源在延迟卸载队列" + dependKey.name);
                         }
                         //直接将满足条件的依赖对象从延迟卸载队列中重新加载到主要加载队列中
                         this.loadedAssetMap.Add(dependKey, this.delayReleaseAssetMap[dependKey]);
                         this.delayReleaseAssetMap.Remove(dependKey);
                     }
                     //如果依赖对象不存在于延迟卸载队列中，则重新加载
                     else
                     {
                         if (outputLog)
                         {
                             Debug.Log("开始加载依赖资源" + dependKey.name);
                         }
                         // The dependency path is resolved with the main asset's type, so
                         // dependencies are looked up in the same folder as the main bundle.
                         string path = GetAssetbundlePath(key.type, dependList[i].ToString() + ".unity3d") +  dependList[i].ToString() + ".unity3d";
                         WWW www = new WWW(path);
                         yield return www;
                         //依赖对象资源加载失败，保存错误信息
                         if (www.error != null)
                         {
                             Debug.Log("加载错误" + www.error + path);
                             // Failures are stored as error entries so the waits on loadedAssetMap
                             // above and in other coroutines can finish.
                             loadedAssetMap.Add(dependKey, new LoadedAsset(www.error));
                         }
                         else
                         {
                             //依赖对象资源加载成功，保存已经加载的头AssetBundle
                             loadedAssetMap.Add(dependKey, new LoadedAsset(www.assetBundle));
                             www = null;
                         }
                     }
                 }
             }

        }

        //如果请求的资源对象存在于延迟卸载队列中，则直接将主资源对象加入请求队列中
        if (delayReleaseAssetMap.ContainsKey(key) == true)
        {
            if (outputLog)
            {
                Debug.Log("请求的资源在延迟卸载队列" + key.name);
            }
            // Reviving the main asset from the delayed queue skips the download entirely.
            this.loadedAssetMap.Add(key, this.delayReleaseAssetMap[key]);
            delayReleaseAssetMap.Remove(key);
        }
        //请求的资源对象不存在于延迟卸载队列中，所以需要重新加载
        else
        {
            if (outputLog)
            {
                Debug.Log("开始加载主资源" + key.name);
            }
            //主AssetBundle路径
            string mainpath = GetAssetbundlePath(key.type, key.name + ".unity3d") + key.name + ".unity3d";
            //加载主AssetBundle
            WWW mainwww = new WWW(mainpath);
            yield return mainwww;
            //主AssetBundle加载失败
            if (mainwww.error != null)
            {
                if (outputLog)
                {
                    Debug.Log("加载错误" + mainwww.error + mainpath);
                }
                //保存错误信息
                loadedAssetMap.Add(key, new LoadedAsset(mainwww.error));
            }
            //主AssetBundle加载成功
            else
            {

                // If storing the bundle throws, the exception is logged and an error entry is
                // stored under the key instead.
                try
                {
                    //保存已经加载的AssetBundle
                    loadedAssetMap.Add(key, new LoadedAsset(mainwww.assetBundle));
                    mainwww = null;
                }
                catch (Exception e)
                {
                    Exception err = e;
                    Debug.LogException(err);

                    loadedAssetMap.Add(key, new LoadedAsset(err.ToString()));
                    mainwww = null;
                } 
            }
        }

    }

    /// <summary>
    /// 获取资源路径
    /// </summary>
    public static string GetAssetbundlePath(LoadResType type, string filename)
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            string DataPath = string.Format("{0}{1}{2}", GetPersistentDataPathTools.GetPersistentDataPath(), "/", filename);
            if (File.Exists(DataPath))
            {
                return "file:///" + GetPersistentDataPathTools.GetPersistentDataPath() + "/";
            }
            if (type == LoadResType.Type_UI)
            {
                return "file:///" + Application.streamingAssetsPath + "/UI/";
            }
            if (type == LoadResType.Type_Scene)
            {
                return "file:///" + Application.streamingAssetsPath + "/Scene/";
            }
            if (type == LoadResType.Type_Icon)
            {
                return "file:///" + Application.streamingAssetsPath + "/Icon/";
            }
            if (type == LoadResType.Type_StaticObj)
            {
                return "file:///" + Application.streamingAssetsPath + "/StaticObj/";
            }
            if (type == LoadResType.Type_Trigger)
            {
                return "file:///" + Application.streamingAssetsPath + "/Trigger/";
            }
            if (type == LoadResType.Type_SceneMaps)
            {
                return "file:///" + Application.streamingAssetsPath + "/SceneMaps/";
            }
            return "file:///" + Application.streamingAssetsPath + "/DynamicObj/";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS follows the same rules as the desktop branch.
            string DataPath = string.Format("{0}{1}{2}", GetPersistentDataPathTools.GetPersistentDataPath(), "/", filename);
            if (File.Exists(DataPath))
            {
                return "file:///" + GetPersistentDataPathTools.GetPersistentDataPath() + "/";
            }
            if (type == LoadResType.Type_UI)
            {
                return "file:///" + Application.streamingAssetsPath + "/UI/";
            }
            if (type == LoadResType.Type_Scene)
            {
                return "file:///" + Application.streamingAssetsPath + "/Scene/";
            }
            if (type == LoadResType.Type_Icon)
            {
                return "file:///" + Application.streamingAssetsPath + "/Icon/";
            }
            if (type == LoadResType.Type_StaticObj)
            {
                return "file:///" + Application.streamingAssetsPath + "/StaticObj/";
            }
            if (type == LoadResType.Type_Trigger)
            {
                return "file:///" + Application.streamingAssetsPath + "/Trigger/";
            }
            if (type == LoadResType.Type_SceneMaps)
            {
                return "file:///" + Application.streamingAssetsPath + "/SceneMaps/";
            }
            return "file:///" + Application.streamingAssetsPath + "/DynamicObj/";
        }

        else if (Application.platform == RuntimePlatform.Android)
        {
            string DataPath = string.Format("{0}{1}{2}", GetPersistentDataPathTools.GetPersistentDataPath(), "/", filename);
            if (File.Exists(DataPath))
            {
                return "file:///" + GetPersistentDataPathTools.GetPersistentDataPath() + "/";
            }
            if (type == LoadResType.Type_UI)
            {
                return Application.streamingAssetsPath + "/UI/";
            }
            if (type == LoadResType.Type_Scene)
            {
                return Application.streamingAssetsPath + "/Scene/";
            }
            if (type == LoadResType.Type_Icon)
            {
                return Application.streamingAssetsPath + "/Icon/";
            }
            if (type == LoadResType.Type_StaticObj)
            {
                return Application.streamingAssetsPath + "/StaticObj/";
            }
            if (type == LoadResType.Type_Trigger)
            {
                return Application.streamingAssetsPath + "/Trigger/";
            }
            if (type == LoadResType.Type_SceneMaps)
            {
                return Application.streamingAssetsPath + "/SceneMaps/";
            }
            return Application.streamingAssetsPath + "/DynamicObj/";
        }
        // Any other platform only looks in the persistent data path, without a URL scheme.
        return GetPersistentDataPathTools.GetPersistentDataPath() + "/";
    }

    /// <summary>
    /// 根据资源类型的枚举查找依赖对象的资源包
    /// </summary>
    private ArrayList GetDependList(Key key)
    {
        //只有UI类型、动态对象和触发器类型的资源存在依赖对象
        if (key.type == LoadResType.Type_UI || key.type == LoadResType.Type_DynamicObj || key.type == LoadResType.Type_Trigger)
        {
            ObjectDepend.sub sub;
            // Only UI, dynamic-object and trigger keys are looked up; other types return null
            // silently, and a missing entry is logged and also returns null, so the asset then
            // loads without dependencies.
            if (objDepend != null && objDepend.dependDict.TryGetValue(key.name, out sub))
            {
                return objDepend.dependDict[key.name].list;
            }
            else
            {
                Debug.LogError("Can't load this Res, name-" + key.name + "-Type:" + key.type);
            }
        }

        return null;
    }
    #endregion

    /// <summary>
    /// 释放延迟队列中的资源
    /// </summary>
    public void ChangeRoomReleaseAsset()
    {
        // Unloads everything in the delayed queue at once, ignoring how long each entry has
        // waited.
        List<Key> ReleaseAssetKeyList = new List<Key>();
        foreach (var releaseAsset in delayReleaseAssetMap)
        {
            if (releaseAsset.Value != null && releaseAsset.Value.GetAssetBundle != null)
            {
                releaseAsset.Value.GetAssetBundle.Unload(false);
            }
            else
            {
                Debug.LogError("释放资源出错！！ChangeRoomReleaseAsset" + releaseAsset.Key.name);
            }
            // Keys are gathered and removed after the loop because a Dictionary cannot be modified
            // while it is being enumerated; entries without a bundle are removed as well.
            ReleaseAssetKeyList.Add(releaseAsset.Key);
        }

        for (int i = 0; i < ReleaseAssetKeyList.Count; i++)
        {
            if (outputLog)
            {
                Debug.Log("True Release Res" + ReleaseAssetKeyList[i].name);
            }
            delayReleaseAssetMap.Remove(ReleaseAssetKeyList[i]);
        }
    }

    /// <summary>
    /// 定时释放延迟队列中的资源
    /// </summary>
    private IEnumerator ReleaseLogic()
    {

        // Every 5 seconds, unloads delayed entries older than delayReleaseTime. Example: an entry
        // queued at Time.time 100 is unloaded at the first check where Time.time exceeds 110, so
        // somewhere between 110 and about 115.
        while (true)
        {
            List<Key> ReleaseAssetKeyList = new List<Key>();
            foreach (var releaseAsset in delayReleaseAssetMap)
            {
                if (Time.time - releaseAsset.Value.releaseTime > delayReleaseTime)
                {
                    if (releaseAsset.Value != null && releaseAsset.Value.GetAssetBundle != null)
                    {
                        releaseAsset.Value.GetAssetBundle.Unload(false);
                    }
                    else
                    {
                        Debug.LogError("释放资源出错！！ChangeRoomReleaseAsset" + releaseAsset.Key.name);
                    }
                    ReleaseAssetKeyList.Add(releaseAsset.Key);
                }

            }

            for (int i = 0; i < ReleaseAssetKeyList.Count; i++)
            {
                if (outputLog)
                {
                    Debug.Log("True Release Res" + ReleaseAssetKeyList[i].name);
                }
                delayReleaseAssetMap.Remove(ReleaseAssetKeyList[i]);
            }
            // WaitForSeconds uses scaled time, like Time.time above, so the release timing follows
            // Time.timeScale.
            yield return new WaitForSeconds(5);
        }
    }
}
