/*
 * Fills one friend-list row with a user's name, index and level, and shows the user's avatar. Init
 * applies the image already on the user, or else subscribes OnTextureLoaded to the user's
 * onImageLoaded. That handler uses the image if it is present, or else downloads image_url in
 * LoadAvatar, which stores the texture back on the user. OnDestroy removes the subscription.
 */
using UnityEngine;
using System.Collections;

public class FacebookFriendItem : MonoBehaviour {

    public UILabel labelName;
    public UILabel labelIndex;
    public UILabel labelLevel;
    public UITexture textureItem;

    private FacebookUser user;

    private void Start() {
    }

    /// <summary>
    /// If the avatar has not loaded yet, the item waits for the user's image event until it is
    /// destroyed.
    /// </summary>
    public void Init(FacebookUser user) {
        this.user = user;
        labelName.text = user.fb_name;
        labelIndex.text = user.index + ".";
        // The bracketed hex tag colours only the star, and [-] ends the colour.
        labelLevel.text = "[ffff99]★[-] Level " + user.level;

        if (user.fb_image == null) {
            user.onImageLoaded += OnTextureLoaded;
        } else {
            textureItem.mainTexture = user.fb_image;
        }
    }

    private void OnDestroy() {
        // user stays null if Init was never called, so there is nothing to unsubscribe.
        if (user != null) {
            user.onImageLoaded -= OnTextureLoaded;
        }
    }

    private void OnTextureLoaded() {
        // Unity's equality reports a destroyed component as null, so an event that arrives late
        // does nothing.
        if (this != null) {
            if (user.fb_image != null) {
                textureItem.mainTexture = user.fb_image;
            } else if (user.image_url != string.Empty) {
                StartCoroutine(LoadAvatar());
            }
        }
    }

    private IEnumerator LoadAvatar() {
        WWW www = new WWW(user.image_url);
        yield return www;
        // If the download fails, the texture and user.fb_image stay as they were; the request is
        // disposed either way.
        if (www.error == null) {
            textureItem.mainTexture = www.texture;
            user.fb_image = www.texture;
        }

        www.Dispose();
    }
}
