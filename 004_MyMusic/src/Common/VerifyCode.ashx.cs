/*
 * Serves a 60×22 PNG captcha. It picks a four-character code, keeps it in the session under
 * "SSVC", and draws it in dark blue over six random silver lines.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.SessionState;

namespace MyMusic
{
    /// <summary>
    /// 后台登录验证码图片，验证码存入 Session["SSVC"]
    /// </summary>
    public class VerifyCode : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            string chars = "23456789ABCDEFGHJKLMNPQRSTUVWXYZ";
            Random ran = new Random();
            string code = "";
            for (int i = 0; i < 4; i++)
            {
                code += chars[ran.Next(chars.Length)];
            }
            // IRequiresSessionState is what makes context.Session usable here. Each request
            // replaces the stored code, so only the most recently served image matches.
            context.Session["SSVC"] = code;

            using (Bitmap bmp = new Bitmap(60, 22))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.White);
                for (int i = 0; i < 6; i++)
                {
                    g.DrawLine(Pens.Silver, ran.Next(bmp.Width), ran.Next(bmp.Height), ran.Next(bmp.Width), ran.Next(bmp.Height));
                }
                g.DrawString(code, font, Brushes.DarkBlue, 3, 2);
                bmp.Save(ms, ImageFormat.Png);
                // NoCache makes the browser fetch a fresh image, and with it a fresh code, every
                // time.
                context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                context.Response.ContentType = "image/png";
                context.Response.BinaryWrite(ms.ToArray());
            }
        }
    }
}
