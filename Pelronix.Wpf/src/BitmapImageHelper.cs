using System.IO;
using System.Windows.Media.Imaging;

namespace Pelronix.Wpf
{
  /// <summary>
  /// Преобразование изображений в массив байт (JPEG) и обратно
  /// </summary>
  public static class BitmapImageHelper
  {
    /// <summary>
    /// Кодирует изображение в JPEG
    /// </summary>
    public static byte[] GetBytes( BitmapImage image )
    {
      var encoder = new JpegBitmapEncoder();
      encoder.Frames.Add(BitmapFrame.Create(image));

      using(var stream = new MemoryStream()) {
        encoder.Save(stream);
        return stream.ToArray();
      }
    }

    /// <summary>
    /// Создаёт изображение из байт файла изображения
    /// </summary>
    public static BitmapImage CreateImage( byte[] data )
    {
      var image = new BitmapImage();

      using(var stream = new MemoryStream(data)) {
        image.BeginInit();
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.StreamSource = stream;
        image.EndInit();
      }

      image.Freeze();
      return image;
    }
  }
}
