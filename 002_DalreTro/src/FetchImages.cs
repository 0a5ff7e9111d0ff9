/*
 * Fetches player pictures through a Facebook API call, then loads the returned picture URL in a
 * coroutine and caches the sprite by player id. onFetched is called after each successful store.
 * Empty URLs, API errors and failed loads are dropped without any callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using com.zalrenix.dalretro.fb;

public class FetchImages : MonoBehaviour
{
    public Dictionary<string, Sprite> imgCache = new Dictionary<string, Sprite>();
    public int totalImages;

    public void FetchImage(string playerId, string imageURL, UnityAction onFetched)
    {
        if (string.IsNullOrEmpty(imageURL))
            return;
        FB.API(imageURL, Facebook.HttpMethod.GET, result =>
        {
            if (result.Error != null)
                return;
            // The API response text is deserialized into the actual picture URL before loading
            // begins.
            StartCoroutine(FbUtil.LoadPictureUrl(FbUtil.DeserializePictureURLString(result.Text), delegate(Texture texture)
            {
                if (texture != null)
                {
                    // A later fetch for the same player id overwrites the cached sprite.
                    imgCache[playerId] = Sprite.Create((Texture2D)texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    onFetched();
                }
            }));
        });
    }

    public void remove(string key)
    {
        imgCache.Remove(key);
    }
}
