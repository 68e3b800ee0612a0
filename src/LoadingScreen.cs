/*
 * On Start, loads the scene whose name is stored in SceneName.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public static string SceneName;
    public static string param;

    void Start ()
    {
        Application.LoadLevel(SceneName);
    }
}
