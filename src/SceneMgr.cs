/*
 * Switches scenes either at once or asynchronously. The async path reports progress from 0 to 100
 * through ProgressValueNotify and holds scene activation until the reported value reaches 95.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

public class SceneMgr : Singleton<SceneMgr>
{
    public Action<int> ProgressValueNotify;
    AsyncOperation AsyncOperation;
    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void LoadSceneAsync(string sceneName, bool active = true)
    {
        StartCoroutine(loadScene(sceneName, active));
        Tools.Notify<int>(ProgressValueNotify, 0);
    }
    IEnumerator loadScene(string name, bool active)
    {
        AsyncOperation = SceneManager.LoadSceneAsync(name);
        //最好不要马上进入下个场景
        AsyncOperation.allowSceneActivation = false;
        var t = new WaitForSeconds(0.01f);
        var curValue = 0;
        var notifyValue = 0;
        while (!AsyncOperation.isDone) //判断是否加载完成
        {
            // Unity holds progress at 0.9 while activation is off, so dividing by 0.9 maps that
            // point to 100; a progress of 0.45 gives 50.
            curValue = (int)(Mathf.Clamp01(AsyncOperation.progress / 0.9f) * 100);
            // The value climbs one step per 0.01 s wait, so a full run from 0 to 100 takes at
            // least about one second even when loading is faster.
            while (notifyValue < curValue)
            {
                Tools.Notify(ProgressValueNotify, ++notifyValue);
                yield return t;
            }
            // From 95 on, activation follows the active flag; when it is false, isDone stays false
            // until ComeInScene sets activation.
            if (notifyValue >= 95)
            {
                Tools.Notify(ProgressValueNotify, notifyValue);
                AsyncOperation.allowSceneActivation = active;
            }
            yield return null;
        }
    }

    /// <summary>
    /// This only works after LoadSceneAsync has created the operation.
    /// </summary>
    public void ComeInScene()
    {
        AsyncOperation.allowSceneActivation = true;
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    protected override void OnDestroy()
    {
        ProgressValueNotify = null;
        base.OnDestroy();
    }
}
