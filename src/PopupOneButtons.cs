/*
 * Show sets the message and raises the CanvasGroup alpha at 2 per second, taking about half a
 * second to reach full view. Hide lowers alpha at 4 per second, then deactivates and destroys the
 * popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopupOneButtons : MonoBehaviour
{
	public Text contentText;

	public Button okBtn;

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
		while (targetIn.alpha > 0f)
		{
			targetIn.alpha -= speed * Time.deltaTime;
			yield return null;
		}
		// Destroying the object also stops any fade coroutine still running on it.
		targetIn.gameObject.SetActive(false);
		Destroy(gameObject);
	}
}
