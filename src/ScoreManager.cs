/*
 * Shows the static score in this object's Text, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

    public static int score;


    Text text;


    void Awake ()
    {
        
        text = GetComponent <Text> ();

    }


    void Update ()
    {
        
        text.text = score.ToString();
    }
}
