/*
 * Declares how an implementer gets, retextures, fades, shows or hides each ImageType slot as a
 * Unity Image.
 */
using UnityEngine;
using UnityEngine.UI;

public interface UIMoreGame_Interface
{
	Image GetImage(ImageType imageType);

	void SetImage(ImageType imageType, Texture2D texture);

	void SetAlpha(ImageType imageType, float value);

	void SetActiveImage(ImageType imageType, bool isActive);

	Image CheckImage(ImageType imageType);
}
