/*
 * Holds a level id and its done-mark Image; no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNumber : MonoBehaviour
{
    public int id;
    public Image DoneMark;
}
