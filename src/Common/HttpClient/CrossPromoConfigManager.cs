/*
 * Keeps the cross-promotion button hidden until an advert sprite exists, then shows it. Start
 * waits for the remote config: while it is still loading, DownloadImage is queued on ConfigLoaded,
 * otherwise it runs at once with NewConfigDownloaded. A true flag fetches ImageUrl, builds the
 * sprite, writes a JPG copy to persistent storage and shows the button, while a false flag
 * rebuilds the sprite from that stored file. AdImageTexture is the public result of either path.
 */
using Zalvevex.Http;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.Common.HttpClient
{
  public class CrossPromoConfigManager : Manager<CrossPromoConfigManager>
  {
    [SerializeField]
    private GameObject CrossPromoButton;
    [SerializeField]
    private CrossPromoConfig CrossPromoConfig;
    private const string SAVED_IMAGE_KEY = "SavedImageKey";

    [HideInInspector]
    public Sprite AdImageTexture;

    protected override void Initialize()
    {
      base.Initialize();
    }

    protected void Start()
    {
      // Hidden first so the button never appears before a sprite is set; only AdReady turns it on.
      CrossPromoButton.SetActive(false);
      if (!ConfigDownloaderBase.ConfigLoadingDone)
        ConfigDownloaderBase.ConfigLoaded.Add(DownloadImage);
      else
        DownloadImage(ConfigDownloaderBase.NewConfigDownloaded);
    }

    public void DownloadImage(bool downloadFromUrl)
    {
      if (downloadFromUrl)
        StartCoroutine(DownloadImageFromUrl());
      else
        DeserializeImage();
    }

    private void DeserializeImage()
    {
      byte[] image = GetImageCache();
      if (image == null || image.Length <= 0)
        return;
      // LoadImage replaces the 1x1 size with the decoded image's dimensions.
      Texture2D tex = new Texture2D(1, 1);
      tex.LoadImage(image);
      tex.Apply();
      SetAdImageSprite(tex);
      AdReady();
    }

    public IEnumerator DownloadImageFromUrl()
    {
      if (string.IsNullOrEmpty(CrossPromoConfig.ImageUrl))
        yield break;
      WWW request = new WWW(CrossPromoConfig.ImageUrl);
      yield return request;
      Texture2D texture = request.texture;
      // A failed download (an error, even with the engine's placeholder texture) leaves the button
      // hidden and the cached file untouched; only a texture with positive width is stored.
      if (request.isDone && string.IsNullOrEmpty(request.error) && texture != null && texture.width > 0)
      {
        SetAdImageSprite(texture);
        SaveImageCache(texture.EncodeToJPG());
        AdReady();
      }
      request.Dispose();
    }

    private void AdReady()
    {
      CrossPromoButton.SetActive(true);
    }

    private void SetAdImageSprite(Texture2D texture)
    {
      // The rect covers the whole texture, so a 512x256 image gives Rect(0, 0, 512, 256), and a
      // pivot of (0.5, 0.5) centres it.
      AdImageTexture = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    private void SaveImageCache(byte[] image)
    {
      File.WriteAllBytes(GetImageFilename(), image);
    }

    private string GetImageFilename()
    {
      return Path.Combine(Application.persistentDataPath, "SavedImageKey.asset");
    }

    private byte[] GetImageCache()
    {
      string imageFilename = GetImageFilename();
      if (!File.Exists(imageFilename))
        return null;
      return File.ReadAllBytes(imageFilename);
    }
  }
}
