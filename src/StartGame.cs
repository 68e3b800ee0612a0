/*
 * Handles the main menu's new-game and continue buttons through PlayerInfo and MenuController on
 * the same object. Start disables Continue when no save exists. StartNewGame creates fresh data
 * and loads StartLevel at once when there is no save; when a save exists, it asks first through a
 * two-button popup, whose yes button runs AcceptNewGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartGame : MonoBehaviour
{

    public Button continueBtn;
	public GameObject popupPrefab;
	public RectTransform popupParent;
	[TextArea(3, 10)]
	public string popuptext;


    // Use this for initialization
    void Start()
    {
		// The Inspector value is replaced by the localized confirmation text.
		popuptext =Local.getInstance().getText("StartNewGameException");
        if (GetComponent<PlayerInfo>().isSaveExist() == false)
        {
            continueBtn.interactable = false;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartNewGame()
    {
        if (GetComponent<PlayerInfo>().isSaveExist())
        {
			//Popup
			GameObject popup = (GameObject)Instantiate(popupPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			popup.transform.SetParent(popupParent, false);
			Debug.Log ("Parent:"+popup.transform.parent.name);

			// Only the yes button overwrites the save; no just closes the popup.
			popup.GetComponent<PopupTwoButtons>().yesBtn.onClick.AddListener(
				() => AcceptNewGame()
			);

			popup.GetComponent<PopupTwoButtons>().noBtn.onClick.AddListener(
				() => { popup.GetComponent<PopupTwoButtons>().Hide();}
			);


			popup.GetComponent<PopupTwoButtons>().Show(
				popuptext
			);
        }
        else
        {
            GetComponent<PlayerInfo>().CreatePlayerData();

            GetComponent<MenuController>().LoadScene("StartLevel");
        }
    }

    public void AcceptNewGame()
    {
        GetComponent<PlayerInfo>().CreatePlayerData();
        GetComponent<MenuController>().LoadScene("StartLevel");
    }

}
