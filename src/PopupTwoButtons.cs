/*
 * Show writes the prompt and raises CanvasGroup alpha toward 1 at 2 per second. Hide lowers it at
 * 4 per second, then deactivates and destroys the popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopupTwoButtons : MonoBehaviour
{
	public Text contentText;

	public Button yesBtn;
	public Button noBtn;

	public void Show(string text)
	{
		contentText.text = text;

		StartCoroutine(FadeOut(GetComponent<CanvasGroup>(), 2));
	}
	public void Hide()
	{
		StartCoroutine(FadeIn(GetComponent<CanvasGroup>(), 4));
	}
	IEnumerator FadeOut (CanvasGroup targetOut, float speed) 
	{
		while (targetOut.alpha < 1)
		{
			targetOut.alpha += speed * Time.deltaTime;
			yield return null; 
		}
	}
	IEnumerator FadeIn (CanvasGroup targetIn, float speed) 
	{
		// If Hide starts before the rise ends, both coroutines run together with a net fall of 2
		// per second, so alpha still reaches 0.
		while (targetIn.alpha > 0f)
		{
			targetIn.alpha -= speed * Time.deltaTime;
			yield return null;
		}
		targetIn.gameObject.SetActive(false);
		Destroy(gameObject);
	}
}
