/*
 * Fades this object's SpriteRenderer alpha over unscaled time, so fades still run while
 * Time.timeScale is 0. Each call stops any running fade first, and the new fade starts from the
 * current alpha, so reversing mid-fade stays continuous.
 */
using UnityEngine;
using System.Collections;

public class BackgroundController : MonoBehaviour
{
	public bool isActive;
	Coroutine fadeInCoroutine;
	Coroutine fadeOutCoroutine;

	public void FadeOut(float fadeTime)
	{
		StopAllCoroutines ();
		fadeOutCoroutine = StartCoroutine (FadeOutRoutine (fadeTime));
		isActive = false;
	}

	IEnumerator FadeOutRoutine(float fadeTime)
	{
		float elapsed = 0.0f;
		float perc = 0.0f;
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		{
			float startAlpha = sprite.color.a;


			// The loop exits as soon as perc reaches 1 without drawing that frame, so the lines
			// after it apply the final alpha.
			while(perc < 1.0f)
			{
				Color color = sprite.color;
				color.a = Mathf.Lerp (startAlpha, 0.0f, perc);
				sprite.color = color;

				elapsed += Time.unscaledDeltaTime;
				// For example, with fadeTime 0.5 and 0.25 s elapsed, perc is 0.5 and alpha is
				// halfway to the target.
				perc = Mathf.Clamp01 (elapsed / fadeTime);
				yield return null;
			}
		}
		Color colorF = sprite.color;
		colorF.a = Mathf.Lerp (colorF.a, 0.0f, perc);
		sprite.color = colorF;
	}

	public void FadeIn(float fadeTime, float alpha)
	{
		StopAllCoroutines ();
		fadeInCoroutine = StartCoroutine (FadeInRoutine (fadeTime, alpha));
		isActive = true;
	}

	IEnumerator FadeInRoutine(float fadeTime, float alpha)
	{
		float elapsed = 0.0f;
		float perc = 0.0f;
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		{
			float startAlpha = sprite.color.a;

			// Requires a 3D Collider on this object; fading in turns it on.
			GetComponent<Collider>().enabled = true;

			while(perc < 1.0f)
			{
				Color color = sprite.color;
				color.a = Mathf.Lerp (startAlpha, alpha, perc);
				sprite.color = color;

				elapsed += Time.unscaledDeltaTime;
				perc = Mathf.Clamp01 (elapsed / fadeTime);
				yield return null;
			}
		}
		Color colorF = sprite.color;
		colorF.a = Mathf.Lerp (colorF.a, alpha, perc);
		sprite.color = colorF;
	}
}
