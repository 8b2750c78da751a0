/*
 * Loads a scene by name, replacing the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingMgr : MonoBehaviour
{
    void StartMoveScene(string _sceneName)
    {
        SceneManager.LoadScene(_sceneName);
    }
}
