/*
 * Exposes whether a UI button is currently held: the flag is set on press and cleared on release,
 * for other code to poll.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FistButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public bool isFistAttack;
    

  

    public void OnPointerDown(PointerEventData eventData) //called when pressed
    {
        isFistAttack = true;
    }

    public void OnPointerUp(PointerEventData eventData)  //called when up
    {
        isFistAttack = false;
    }

}
