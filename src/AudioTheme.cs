/*
 * Holds one theme name; instances come only from themeFromName, because the constructor is private
 * and sets only a placeholder name.
 */
using UnityEngine;

public class AudioTheme
{
	private string themeName_;

	private AudioTheme()
	{
		themeName_ = "defaultThemeName";
	}

	public string themeName
	{
		get
		{
			return themeName_;
		}
		set
		{
			themeName_ = value;
		}
	}

	public static AudioTheme themeFromName(string name)
	{
		return new AudioTheme { themeName = name };
	}
}
