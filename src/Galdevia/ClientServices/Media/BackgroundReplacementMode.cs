/*
 * Selects background handling: none, blurred, or replaced with an image.
 */
namespace Galdevia.ClientServices.Media
{
	public enum BackgroundReplacementMode
	{
		Off,
		Blur,
		Image
	}
}
