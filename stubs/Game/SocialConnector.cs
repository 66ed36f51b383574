// Stand-in for the SocialConnector share plugin (the OS share sheet): prints the text, url and image path.
using UnityEngine;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl)
        {
            Debug.Log("[share] text: " + text.TrimEnd() + "\n[share] url: " + url.TrimEnd() + "\n[share] image: " + textureUrl);
        }
    }
}
