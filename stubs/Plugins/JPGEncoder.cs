// Replacement of the JPEG encoder script: encodes the texture's pixels as JPEG at the given
// quality, handing the work to SkiaSharp.
using SkiaSharp;
using UnityEngine;

public class JPGEncoder
{
    readonly Texture2D texture;
    readonly float quality;
    byte[] bytes;

    public JPGEncoder(Texture2D texture, float quality)
    {
        this.texture = texture;
        this.quality = quality;
    }

    public void doEncoding()
    {
        using (SKBitmap bitmap = texture.ToBitmap())
        using (SKData data = bitmap.Encode(SKEncodedImageFormat.Jpeg, (int)quality))
            bytes = data.ToArray();
    }

    public byte[] GetBytes() => bytes;
}
