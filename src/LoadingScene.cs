/*
 * Loads the next scene in build order asynchronously as soon as this scene starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScene : MonoBehaviour
{
    IEnumerator Start()
    {
        AsyncOperation async = Application.LoadLevelAsync(Application.loadedLevel + 1);
        yield return async;
    }
}
