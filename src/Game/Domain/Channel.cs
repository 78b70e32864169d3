/*
 * Returns "ios" on iPhone; otherwise returns the trimmed text of the "channel" resource, or "test"
 * if that resource is missing or empty.
 */
using Game.Util;
using UnityEngine;

namespace Game.Domain
{
	public class Channel
	{
		public static string GetChannel()
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return "ios";
			}
			TextAsset textAsset = Resources.Load<TextAsset>("channel");
			if (textAsset == null || textAsset.text.Length == 0)
			{
				return "test";
			}
			return textAsset.text.Replace("\n", "").Trim();
		}
	}
}
