/*
 * A coroutine requests a fixed web address and reports through the callback whether it finished
 * without error, as a rough online check; callers must run it with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class InternetConnection : MonoBehaviour
{
    public static InternetConnection instance;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    public IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }
}
