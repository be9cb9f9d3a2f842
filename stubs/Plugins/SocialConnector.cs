// Stand-in for the SocialConnector plug-in (native share sheet): prints what would be shared.
namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string imagePath)
        {
            UnityEngine.Debug.Log("[SocialConnector] share text: " + text + " url: " + url + " image: " + imagePath);
        }
    }
}
