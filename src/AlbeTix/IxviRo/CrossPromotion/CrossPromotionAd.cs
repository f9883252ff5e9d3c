/*
 * Holds an ad's link and image address, and downloads the image into a sprite in a coroutine. The
 * ad counts as available only after a sprite is built from a download without error. The callback
 * runs after every attempt, whether or not it succeeded.
 */
using UnityEngine;
using System.Collections;

namespace AlbeTix.IxviRo.CrossPromotion
{
	public class CrossPromotionAd
	{
		public delegate void ImageDownloadDelegate();

		private string _url;
		private string _imageUrl;
		private bool _available;
		private Sprite _image;

		public CrossPromotionAd(string url, string imageUrl)
		{
			_image = null;
			_url = url;
			_imageUrl = imageUrl;
			_available = false;
		}

		public Sprite sprite
		{
			get
			{
				return _image;
			}
			set
			{
				_image = value;
			}
		}

		public string url
		{
			get
			{
				return _url;
			}
			set 
			{
				_url = value;
			}
		}



		public IEnumerator DownloadImage(ImageDownloadDelegate callback)
		{
			Debug.Log ("IxviRo image download starting from "+_imageUrl+" ...");

			WWW www = new WWW (_imageUrl);
			yield return www;

			if (www.error == null) 
			{
				Debug.Log ("IxviRo image download finished");


				try
				{
					Texture2D texture = www.texture;
					// The pivot is centred, and 56 pixels make one world unit, so a 112-pixel-wide
					// image spans 2 units.
					_image = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), Vector2.one*0.5f, 56.0f);
					Debug.Log ("IxviRo image creation");
					if(_image != null)
					{
						_available = true;
					}
				}
				catch(System.Exception e)
				{
					Debug.Log ("IxviRo image download error: "+e);
				}

				if(_available)
				{
					Debug.Log("IxviRo image download correctly done");
				}


			} 
			else 

			{
				Debug.Log ("IxviRo image download error");
			}
			www.Dispose();

			// Callers must check IsAvailable afterwards, because the callback carries no success
			// flag.
			if(callback != null)
			{
				callback.Invoke();
			}
		}

		/// <summary>
		/// Gives the link only once the image is ready; assigning sprite directly does not make the
		/// ad available.
		/// </summary>
		public string OnTouched()
		{
			if (IsAvailable ()) 
			{
				return _url;
			}
			return string.Empty;
		}

		public bool IsAvailable()
		{
			return _available;
		}
	}
}
