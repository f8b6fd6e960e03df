/*
 * Writes a JPEG thumbnail of exactly the requested width and height. In "Cut" mode it first picks
 * a centered source rectangle with the target's aspect ratio, trimming either the sides or the top
 * and bottom. In any other mode the whole image is stretched to fit, so its proportions may
 * change. Drawing uses high-quality bicubic interpolation onto a white background, and the output
 * file is written through a stream.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Common
{
    /// <summary>
    /// 图片处理类
    /// </summary>
    public class ImageConvert
    {
        /// <summary>
        /// 生成缩略图(JPEG)
        /// </summary>
        /// <param name="originalImagePath">源图路径</param>
        /// <param name="thumbnailPath">缩略图路径</param>
        /// <param name="width">缩略图宽度</param>
        /// <param name="height">缩略图高度</param>
        /// <param name="mode">"Cut"：按缩略图的宽高比从中间裁剪后缩放；其他：整图缩放</param>
        public static void MakeThumbnail(string originalImagePath, string thumbnailPath, int width, int height, string mode)
        {
            // 经由文件流读写：路径中的反斜杠由运行时映射，GDI+ 直接打开文件时不映射
            using (FileStream source = File.OpenRead(originalImagePath))
            using (Image originalImage = Image.FromStream(source))
            {
                int x = 0;
                int y = 0;
                int ow = originalImage.Width;
                int oh = originalImage.Height;
                if (mode == "Cut")
                {
                    // Comparing ratios as doubles keeps integer division from hiding the
                    // difference between shapes.
                    if ((double)ow / oh > (double)width / height)
                    {
                        // 源图较宽：裁去左右
                        int cw = (int)Math.Round((double)oh * width / height);
                        x = (ow - cw) / 2;
                        ow = cw;
                    }
                    else
                    {
                        // 源图较高：裁去上下
                        int ch = (int)Math.Round((double)ow * height / width);
                        y = (oh - ch) / 2;
                        oh = ch;
                    }
                }
                using (Bitmap bitmap = new Bitmap(width, height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        // The white fill shows through wherever the drawn image is transparent.
                        g.Clear(Color.White);
                        g.DrawImage(originalImage, new Rectangle(0, 0, width, height), new Rectangle(x, y, ow, oh), GraphicsUnit.Pixel);
                    }
                    // File.Create replaces any existing file at the thumbnail path.
                    using (FileStream target = File.Create(thumbnailPath))
                    {
                        bitmap.Save(target, ImageFormat.Jpeg);
                    }
                }
            }
        }
    }
}
