/*
 * Runs its check every frame. Off Android, or with no external storage, it shows a message. When
 * the main expansion file is missing, it shows the download notice and reveals okBtn. Once the
 * file is found, it loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreLoader : MonoBehaviour
{
	public Text message;
	public CanvasGroup okBtn;

	void Start () 
	{

	}
	void Update () 
	{
		ObbDownloader();
	}

	void ObbDownloader()
	{
		if (!GooglePlayDownloader.RunningOnAndroid())
		{
			message.text = "Use GooglePlayDownloader only on Android device!";
			return;
		}

		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null)
		{
			message.text = "External storage is not available!";
		}
		else
		{
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			if (mainPath == null)
			{
				message.text = "The game needs to download 150MB of game content. It's recommanded to use WIFI connexion.";
				// Revealing okBtn lets the player press it to call OnClickObbDownload.
				okBtn.alpha = 1;
			}
			else
			{
				Application.LoadLevel(1);
			}
		}
	}

	public void OnClickObbDownload()
	{
		// Fetching only starts the download; the per-frame check in Update loads the scene once
		// the file appears.
		GooglePlayDownloader.FetchOBB();
	}

}
