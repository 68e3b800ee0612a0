/*
 * Tracks whether the attack button is held and swaps its image between the on and off sprites on
 * press and release, so isAttack can be polled every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class MutantAttack : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {


    public bool isAttack;
    public PlayerController playerController;
    public Image shootBtn;
    public Sprite shootBtnOff;
    public Sprite shootBtnOn;


    public void OnPointerDown(PointerEventData eventData) //called when pressed
    {
        isAttack = true;
        shootBtn.sprite = shootBtnOn;
    }


    public void OnPointerUp(PointerEventData eventData)  //called when up
    {
        isAttack = false;
        shootBtn.sprite = shootBtnOff;
    }
}
