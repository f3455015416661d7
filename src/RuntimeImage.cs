using UnityEngine;
using UnityEngine.UI;
using BestHTTP;
using RuntimeAtlas;

/// <summary>
/// Shows a downloaded image on this object's Image from the scene's runtime atlas. Holds one
/// view of its sprite and gives it back when replaced or destroyed.
/// </summary>
public class RuntimeImage : MonoBehaviour
{
    Sprite sprite;

    public void Download(string url, string sceneName)
    {
        Sprite cached = AtlasManager.GetByUrl(sceneName, url);
        if (cached != null)
        {
            Show(cached);
            return;
        }
        HTTPRequest request = new HTTPRequest(new System.Uri(url), (req, resp) =>
        {
            if (resp == null || !resp.IsSuccess || !this)
                return;
            Show(AtlasManager.Add(resp.Data, sceneName, url));
        });
        request.Send();
    }

    void Show(Sprite s)
    {
        if (sprite != null)
            AtlasManager.Remove(sprite);
        sprite = s;
        GetComponent<Image>().sprite = s;
    }

    void OnDestroy()
    {
        if (sprite != null)
            AtlasManager.Remove(sprite);
    }
}
