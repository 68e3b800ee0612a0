/*
 * Scene changes store the target name, and for the shop an extra parameter, in static
 * LoadingScreen fields and then load the Loading scene; ExitGame quits the application.
 */
using UnityEngine;


public class MenuController : MonoBehaviour {


    public void LoadScene (string sceneName)
    {

        LoadingScreen.SceneName = sceneName;
        Application.LoadLevel("Loading");
    }

    public void LoadShopScene(string param)
    {

        LoadingScreen.SceneName = "Shop";
        LoadingScreen.param  = param;
        Application.LoadLevel("Loading");
    }
    public void ExitGame()
    {

        Application.Quit();

    }


}
