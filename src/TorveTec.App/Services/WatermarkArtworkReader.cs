using TorveTec.Core.Tools.Watermark;

namespace TorveTec.App.Services;

/// <summary>
/// Una marca leída de disco: la imagen para el motor y la misma transformada
/// en un <see cref="Avalonia.Media.Imaging.Bitmap"/> para poder mostrarla.
/// </summary>
public sealed record WatermarkArtwork(
    WatermarkImage Image,
    Avalonia.Media.Imaging.Bitmap Preview);

/// <summary>
/// Lee la imagen de la marca de agua.
/// </summary>
/// <remarks>
/// <para>
/// Se salta el contenido <i>vacío</i>, porque
/// <see cref="Avalonia.Media.Imaging.Bitmap"/> no sabe decodificar algo sin
/// contenido y la excepción resultante no diría nada útil.
/// </para>
/// </remarks>
public static class WatermarkImageReader
{
    /// <summary>Tope de ancho que se guarda en cada marca.</summary>
    /// <remarks>
    /// Una foto de móvil de 4000 píxeles son 64 MB sólo de bytes, y por encima
    /// de este ancho no se gana calidad apreciable en la página ni en pantalla.
    /// </remarks>
    const int MaximumWidth = 1400;

    /// <summary>
    /// Abre y decodifica una imagen. Devuelve <c>null</c> si no hay contenido o
    /// ninguno de los formatos admitidos lo entiende.
    /// </summary>
    /// <remarks>
    /// Recibe una apertura y no un <see cref="System.IO.Stream"/> ya abierto
    /// porque el origen puede tener que pedirse de forma asíncrona antes de
    /// poder copiarlo a memoria.
    /// </remarks>
    public static async System.Threading.Tasks.Task<WatermarkArtwork?> ReadAsync(
        Func<System.Threading.Tasks.Task<Stream>> open,
        string? fileName)
    {
        // The whole source is copied to memory so it can be rewound and decoded a second time at a
        // smaller width.
        using var buffer = new MemoryStream();
        await using (var source = await open())
        {
            await source.CopyToAsync(buffer);
        }
        if (buffer.Length == 0)
        {
            return null;
        }

        buffer.Position = 0;
        Avalonia.Media.Imaging.Bitmap bitmap;
        try
        {
            // The first decode only reveals the size. Wider images are decoded again at 1400
            // pixels, and their height follows the aspect ratio.
            bitmap = new Avalonia.Media.Imaging.Bitmap(buffer);
            if (bitmap.PixelSize.Width > MaximumWidth)
            {
                bitmap.Dispose();
                buffer.Position = 0;
                bitmap = Avalonia.Media.Imaging.Bitmap.DecodeToWidth(
                    buffer, MaximumWidth, Avalonia.Media.Imaging.BitmapInterpolationMode.HighQuality);
            }
        }
        catch (Exception)
        {
            return null;
        }

        var pixels = Extract(bitmap);
        if (pixels is null)
        {
            // The bitmap is disposed here because it won't be returned.
            bitmap.Dispose();
            return null;
        }

        var image = new WatermarkImage
        {
            Width = bitmap.PixelSize.Width,
            Height = bitmap.PixelSize.Height,
            Rgba = pixels,
            FileName = fileName,
        };
        // The same bitmap becomes the preview, so its size always matches the pixel buffer.
        return image.IsValid ? new WatermarkArtwork(image, bitmap) : null;
    }

    /// <summary>
    /// Copia los píxeles a un búfer en el formato que espera
    /// <see cref="WatermarkImage"/>: RGBA de 8 bits, por filas, fila de arriba
    /// primero, sin premultiplicar.
    /// </summary>
    /// <remarks>
    /// El orden de bytes depende del <c>PixelFormat</c> que haya elegido
    /// Avalonia en cada plataforma —BGRA8888 en Windows y Linux con Skia— y no
    /// está documentado como estable, así que se deduce del formato declarado
    /// en vez de fiarse de una suposición.
    /// </remarks>
    static byte[]? Extract(Avalonia.Media.Imaging.Bitmap bitmap)
    {
        var size = bitmap.PixelSize;
        if (size.Width <= 0 || size.Height <= 0)
        {
            return null;
        }

        // Rows are tightly packed with no padding: a width of 1400 gives 5600 bytes per row.
        var stride = size.Width * 4;
        var pixels = new byte[stride * size.Height];
        // Pinning keeps the GC from moving the array during the native copy. The finally block
        // frees it even when the copy fails.
        var handle = System.Runtime.InteropServices.GCHandle.Alloc(pixels, System.Runtime.InteropServices.GCHandleType.Pinned);
        try
        {
            bitmap.CopyPixels(
                new Avalonia.PixelRect(0, 0, size.Width, size.Height),
                handle.AddrOfPinnedObject(),
                pixels.Length,
                stride);
        }
        catch (Exception)
        {
            return null;
        }
        finally
        {
            handle.Free();
        }

        if (bitmap.Format != Avalonia.Platform.PixelFormat.Rgba8888)
        {
            // Cualquier otro formato se trata como BGRA, así que basta con
            // intercambiar el rojo y el azul.
            for (var i = 0; i < pixels.Length; i += 4)
            {
                (pixels[i], pixels[i + 2]) = (pixels[i + 2], pixels[i]);
            }
        }

        // This runs after the swap. The check compares each colour channel with alpha, so channel
        // order doesn't affect it.
        Unpremultiply(pixels);
        return pixels;
    }

    /// <summary>
    /// Deshace el premultiplicado si el búfer lo lleva aplicado.
    /// </summary>
    /// <remarks>
    /// No hay forma de saberlo con certeza leyendo el búfer, así que se
    /// comprueba una propiedad: un búfer premultiplicado no puede tener ningún
    /// canal de color por encima del alfa. Si algún píxel la incumple, el búfer
    /// se guarda tal cual.
    /// </remarks>
    static void Unpremultiply(byte[] buffer)
    {
        for (var i = 0; i < buffer.Length; i += 4)
        {
            var alpha = buffer[i + 3];
            if (buffer[i] > alpha || buffer[i + 1] > alpha || buffer[i + 2] > alpha)
            {
                return;
            }
        }

        for (var i = 0; i < buffer.Length; i += 4)
        {
            var alpha = buffer[i + 3];
            // Alpha 0 is skipped to avoid dividing by zero. Alpha 255 would give the same value
            // back.
            if (alpha == 0 || alpha == 255)
            {
                continue;
            }
            // A channel of 64 at alpha 128 becomes 64*255/128 = 127. At most 255*255 = 65025, so
            // int can't overflow.
            buffer[i + 0] = (byte)Math.Min(255, buffer[i + 0] * 255 / alpha);
            buffer[i + 1] = (byte)Math.Min(255, buffer[i + 1] * 255 / alpha);
            buffer[i + 2] = (byte)Math.Min(255, buffer[i + 2] * 255 / alpha);
        }
    }
}
