using UnityEngine;
using System;

/// <summary>
/// Classifies the screen by its aspect ratio and tells the listeners, with the new width and
/// height, when the screen size changes.
/// </summary>
public class ResolutionDetector : Singleton<ResolutionDetector>
{
	public static event Action<Vector2> OnResolutionChangedEvent;

	int lastWidth;
	int lastHeight;

	/// <summary>
	/// Screen width over height, read live.
	/// </summary>
	public float AspectRatio
	{
		get { return (float)Screen.width / (float)Screen.height; }
	}

	/// <summary>
	/// Tall above 1.8 (18:9 phones and longer), Wide below 1.5 (4:3 tablets), Normal between
	/// (16:10, 16:9).
	/// </summary>
	public ScreenType screenType
	{
		get
		{
			if (AspectRatio > 1.8f)
			{
				return ScreenType.Tall;
			}
			else if (AspectRatio < 1.5f)
			{
				return ScreenType.Wide;
			}
			return ScreenType.Normal;
		}
	}

	// Singleton keeps Awake for itself, so the starting size is taken here.
	void OnEnable()
	{
		lastWidth = Screen.width;
		lastHeight = Screen.height;
	}

	void Update()
	{
		if (Screen.width != lastWidth || Screen.height != lastHeight)
		{
			lastWidth = Screen.width;
			lastHeight = Screen.height;
			if (OnResolutionChangedEvent != null)
			{
				OnResolutionChangedEvent(new Vector2(lastWidth, lastHeight));
			}
		}
	}
}
