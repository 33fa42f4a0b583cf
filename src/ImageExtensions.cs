/*
 * Adds SetOpacity to UI images, changing only the alpha of their color.
 */
using UnityEngine.UI;

public static class ImageExtensions
{
    public static void SetOpacity(this Image image, float opacity)
    {
        // The color is copied, changed and written back because it is a struct; setting
        // image.color.a directly would change only a copy. Opacity 0.5 keeps red, green and blue
        // and halves nothing but alpha.
        var color = image.color;
        color.a = opacity;
        image.color = color;
    }
}
