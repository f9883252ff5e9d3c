/*
 * Fades a background Image in and out using unscaled time, so fades still run when Time.timeScale
 * is zero. The image's raycast target and both colliders are switched together with the fade, so
 * the background catches input only while it is fading in or shown. FadeIn and FadeOut each stop
 * any running fade before starting their own, so the most recent call wins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace AlbeTix.CrossPromotion
{
	public class BackgroundController : MonoBehaviour
	{
		public UnityEngine.UI.Image image{
			get{ return m_Image; }
		}
	
		public bool isActive = false;
		Coroutine fadeInCoroutine;
		Coroutine fadeOutCoroutine;
	
		[SerializeField]
		private Collider m_collider;
		[SerializeField]
		private Collider2D m_collider2D;
		[SerializeField]
		private Image m_Image;
		
		void Start ()
		{
			SetMaskActive (false);
		}
	
		public void FadeOut (float fadeTime)
		{
			// StopAllCoroutines stops every coroutine on this component, including a fade-in still
			// running.
			StopAllCoroutines ();
			fadeOutCoroutine = StartCoroutine (FadeOutRoutine (fadeTime));
			isActive = false;
			// Input is released right away, not when the fade ends, so touches pass through while
			// the image is still fading out.
			SetMaskActive (false);
		}
	
		private IEnumerator FadeOutRoutine (float fadeTime)
		{
			float elapsed = 0f;
			float perc = 0f;
		
			Image sprite = GetComponent<Image> ();
		
			float startAlpha = sprite.color.a;
		
			while (perc < 1f)
			{
				Color color = sprite.color;
				color.a = Mathf.Lerp (startAlpha, 0, perc);
				sprite.color = color;
				
				elapsed += Time.unscaledDeltaTime;
				// perc is the fraction of fadeTime that has passed, clamped to 0..1. For example,
				// fadeTime 0.5 at 60 fps reaches 1 after about 30 frames, which ends the loop.
				perc = Mathf.Clamp01 (elapsed / fadeTime);
		
				yield return null;
			}
			
			// When the loop exits, perc is 1, so this Lerp writes the target alpha of exactly 0.
			// This covers the final step that the loop body skipped.
			Color color2 = sprite.color;
			color2.a = Mathf.Lerp (color2.a, 0, perc);
			sprite.color = color2;
		}
	
		public void FadeIn (float fadeTime, float alpha)
		{
			StopAllCoroutines ();
			fadeInCoroutine = StartCoroutine (FadeInRoutine (fadeTime, alpha));
			isActive = true;
			SetMaskActive (true);
		}
	
		private IEnumerator FadeInRoutine (float fadeTime, float alpha)
		{
			float elapsed = 0f;
			float perc = 0f;
		
			Image sprite = GetComponent<Image> ();
			
			float startAlpha = sprite.color.a;
		
			// Only FadeIn turns the Image on; FadeOut leaves it enabled at alpha 0.
			sprite.enabled = true;
			
			while (perc < 1f)
			{
				Color color = sprite.color;
				color.a = Mathf.Lerp (startAlpha, alpha, perc);
				sprite.color = color;
				
				elapsed += Time.unscaledDeltaTime;
				perc = Mathf.Clamp01 (elapsed / fadeTime);
		
				yield return null;
			}
			
			Color color2 = sprite.color;
			color2.a = Mathf.Lerp (color2.a, alpha, perc);
			sprite.color = color2;
		}
	
		public void SetMaskActive (bool active)
		{
			// The serialized m_Image is used here, while the fade routines use
			// GetComponent<Image>. Both colliders must be assigned, because they are switched
			// without a null check.
			image.raycastTarget = active;
			m_collider.enabled = active;
			m_collider2D.enabled = active;
		}
	}
}
