/*
 * A bundle description per language. Url holds a format string whose {0} is filled with
 * CurrentLanguage, and the bundle path is placed in a folder named after that language. With
 * CurrentLanguage "en" and Name "ui" the path is "en/ui.unity3d". Before SetLanguage,
 * CurrentLanguage is null and the path becomes "/ui.unity3d".
 */
using System;

namespace Assets.Scripts.Controllers.AssetBundles
{
	public class LocalizationAssetBundleData : AssetBundleData
	{
		private string url;

		public string[] Languages { get; set; }

		public string CurrentLanguage { get; private set; }

		public override string Url {
			// An unset Url stays null instead of being formatted.
			get { return url != null ? string.Format (url, CurrentLanguage) : null; }
			set { url = value; }
		}

		public void SetLanguage (string language)
		{
			CurrentLanguage = language;
		}

		public bool IsSupportLanguage (string language)
		{
			// False when no Languages are listed.
			return Languages != null && Array.IndexOf (Languages, language) >= 0;
		}

		public override string GetBundlePath ()
		{
			return string.Format ("{0}/{1}", CurrentLanguage, base.GetBundlePath ());
		}
	}
}
