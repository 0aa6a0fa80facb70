// Stand-in for the native share plugin's Twitter.Post (not available here): prints what would be posted.
using UnityEngine;

public static class Twitter
{
	public static void Post(string text, string url, string imagePath) => Debug.Log("[Twitter] " + text + " | " + url + " | " + imagePath);
}
