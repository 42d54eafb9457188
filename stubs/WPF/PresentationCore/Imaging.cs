// Run-time stand-in for WPF's PresentationCore bitmaps (WPF is a renderer that Mono lacks): a bitmap has its size
// and format, and its pixels stay blank (transparent black) because nothing is rendered.
using System.Runtime.InteropServices;

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource
    {
        public int PixelWidth { get; protected set; }

        public int PixelHeight { get; protected set; }

        public PixelFormat Format { get; protected set; }

        public void CopyPixels(Array pixels, int stride, int offset)
        {
            Array.Clear(pixels, offset, Math.Min(pixels.Length - offset, PixelHeight * stride));
        }

        public void CopyPixels(Int32Rect sourceRect, IntPtr buffer, int bufferSize, int stride)
        {
            int rows = sourceRect.IsEmpty ? PixelHeight : sourceRect.Height;
            byte[] blank = new byte[Math.Min(bufferSize, rows * stride)];
            Marshal.Copy(blank, 0, buffer, blank.Length);
        }
    }

    public sealed class BitmapImage : BitmapSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }

    public sealed class RenderTargetBitmap : BitmapSource
    {
        public RenderTargetBitmap(int pixelWidth, int pixelHeight, double dpiX, double dpiY, PixelFormat pixelFormat)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
            Format = pixelFormat;
        }

        public void Render(Visual visual)
        {
        }
    }
}
