/*
 * Holds one Facebook user's id, name, level and picture, filled from a server record, a Facebook
 * score entry or the Graph API through GetProfile. LoadImage uses a cached texture when one exists
 * and otherwise downloads and caches it. Each completion handler sets imgIsLoaded, runs the
 * accumulated onImageLoaded callbacks and raises the logged-in event when the user is the current
 * token holder.
 */
using System;
using UnityEngine;
using Facebook.Unity;

public class FacebookUser
{
		public int index;
		public enum EFBSource { fb, server }
		public Texture2D fb_image;
		public string fb_id = string.Empty;
		public string fb_name = string.Empty;
		public int level = 1;
		public string image_url = string.Empty;
		public Action onImageLoaded;
		public bool imgIsLoaded;
		private bool is_blank_image;

		public FacebookUser(string id)
		{
				fb_id = id;
		}

		/// <summary>
		/// Server records supply index, id, name and level and at once request the picture URL;
		/// score entries keep the level under "score" and the id and name under "user", and request
		/// nothing.
		/// </summary>
		public FacebookUser(JSON json, EFBSource source = EFBSource.fb)
		{
				if(source == EFBSource.server)
				{
						index = json.ToInt("index");
						fb_id = json.ToString("facebook_id");
						fb_name = json.ToString("name");
						level = json.ToInt("level");
						GetUserPicture();
				}
				else
				{
						level = json.ToInt("score");
						fb_name = json.ToJSON("user").ToString("name");
						fb_id = json.ToJSON("user").ToString("id");
				}
		}

		public void GetProfile()
		{
				FB.API("me?fields=id,name,picture", HttpMethod.GET, onGetProfile);
		}

		public void GetUserPicture()
		{
				FB.API(fb_id + "/picture?redirect=false", HttpMethod.GET, OnGetUserPicture);
		}

		void onGetProfile(IResult result)
		{
				if(Game.debug)
						Debug.LogWarning(" ERROR load fb user image = " + result.Error);

				if(result.Error != null) return;

				JSON res = new JSON(result.RawResult);

				if(res.fields.ContainsKey("id")) fb_id = res.ToString("id");
				if(res.fields.ContainsKey("name")) fb_name = res.ToString("name");

				// This must follow the field updates so the image is fetched for the id just read;
				// null adds no handler.
				LoadImage(null);
		}

		public void LoadImage(Action onLoaded)
		{
				// Callbacks accumulate; each call adds its handler, and a cache hit invokes them
				// at once.
				onImageLoaded += onLoaded;
				if(GameCache.isCached(fb_id + ".jpg"))
				{
						fb_image = GameCache.LoadTexture(fb_id + ".jpg");
						imgIsLoaded = true;

						if(onImageLoaded != null)
						{
								onImageLoaded();
						}

						if(fb_id == AccessToken.CurrentAccessToken.UserId)
								EventAggregator.CallEvent(ESlotEvent.SlotEventFBLoggedIn);
				}
				else
						FB.API(fb_id + "/picture?redirect=true", HttpMethod.GET, OnLoadImage);
		}

		/// <summary>
		/// On error nothing is cached and fb_image is left unchanged, yet imgIsLoaded is still set
		/// and callbacks still run.
		/// </summary>
		void OnLoadImage(IGraphResult res)
		{
				if(string.IsNullOrEmpty(res.Error))
				{
						fb_image = res.Texture;
						GameCache.SaveTexture(fb_image, fb_id + ".jpg");
				}
				imgIsLoaded = true;

				if(onImageLoaded != null)
				{
						onImageLoaded();
				}

				if(fb_id == AccessToken.CurrentAccessToken.UserId)
						EventAggregator.CallEvent(ESlotEvent.SlotEventFBLoggedIn);
		}

		/// <summary>
		/// Only stores data.url from the JSON reply; no texture is loaded, but imgIsLoaded is still
		/// set.
		/// </summary>
		void OnGetUserPicture(IResult res)
		{
				if(string.IsNullOrEmpty(res.Error))
				{
						JSON response = new JSON(res.RawResult);
						image_url = response.ToJSON("data").ToString("url");
				}

				imgIsLoaded = true;

				if(onImageLoaded != null)
				{
						onImageLoaded();
				}

				if(fb_id == AccessToken.CurrentAccessToken.UserId)
						EventAggregator.CallEvent(ESlotEvent.SlotEventFBLoggedIn);
		}
}
