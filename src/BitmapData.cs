/*
 * Reads a texture's size and pixel colors once at construction, then answers pixel lookups from
 * that stored array with coordinates clamped to the edges.
 */
using UnityEngine;

public class BitmapData {
    public int width;
    public int height;
    private Color[] pixels;

    public BitmapData(Texture2D texture) {
        width = texture.width;
        height = texture.height;
        pixels = texture.GetPixels();
    }

    public Color getPixelColor(int x, int y) {
        if (x >= width) {
            x = width - 1;
        }
        if (y >= height) {
            y = height - 1;
        }
        if (x < 0) {
            x = 0;
        }
        if (y < 0) {
            y = 0;
        }
        // Row-major index. With width 4, (1, 2) reads element 9, and (-3, 99) is first clamped to
        // the first column of the last row.
        return pixels[y * width + x];
    }
}
