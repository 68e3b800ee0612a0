/*
 * Fills each listed object's Text with the localized string keyed by the object's name. It uses a
 * Text on the object itself, or else the first one among its children; generateKeys forwards to
 * Local.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationUI : MonoBehaviour {

    public GameObject[] goArray;

    void Start()
    {
        foreach (GameObject go in goArray)
        {
            if(go.GetComponent<Text>() != null)
            {
                go.GetComponent<Text>().text = Local.getInstance().getText(go.name);
            }
            else
            {
                go.GetComponentInChildren<Text>().text = Local.getInstance().getText(go.name);
            }
        }
    }
    public void generateKeys()
    {
        Local.getInstance().generateKeys();
    }



}
