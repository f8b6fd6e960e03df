using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace MyMusic.Tests
{
    /// <summary>
    /// Acts as a browser on one site: keeps cookies, follows redirects (unless FollowRedirects is false),
    /// remembers the last page, and posts its form back as a browser does.
    /// </summary>
    public class Browser
    {
        public readonly CookieContainer Cookies = new CookieContainer();
        public readonly Uri BaseUrl;
        public bool FollowRedirects = true;
        public int Timeout = 120000;
        /// <summary>The last response: status, final address, Location header (when not followed), text and bytes.</summary>
        public HttpStatusCode Status;
        public Uri Url;
        public string Location, Html, ContentType;
        public byte[] Body;

        public Browser(string baseUrl) { BaseUrl = new Uri(baseUrl); }

        public string Get(string path) { return Send(path, null); }

        /// <summary>Posts name, value, name, value… as a form.</summary>
        public string Post(string path, params string[] nameValues) { return Send(path, Pairs(nameValues)); }

        /// <summary>
        /// Posts the last page's form back to its action: every field it holds with its current value
        /// (hidden __VIEWSTATE, __EVENTVALIDATION… included), then nameValues over them, then the button.
        /// A button that is no submit input (LinkButton, AutoPostBack control) goes as __EVENTTARGET.
        /// </summary>
        public string PostBack(string button, params string[] nameValues) { return PostBackFile(button, null, null, null, nameValues); }

        /// <summary>PostBack with a file in the FileUpload named fileField (multipart form).</summary>
        public string PostBackFile(string button, string fileField, string fileName, byte[] file, params string[] nameValues)
        {
            Match form = Regex.Match(Html, @"<form[^>]*>", RegexOptions.IgnoreCase);
            string action = Attr(form.Value, "action");
            var fields = FormFields(Html);
            foreach (var p in Pairs(nameValues)) fields[p.Key] = p.Value;
            if (button != null)
            {
                Match b = Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(button) + "\"[^>]*>", RegexOptions.IgnoreCase);
                if (b.Success && Regex.IsMatch(Attr(b.Value, "type") ?? "", "^(submit|image)$", RegexOptions.IgnoreCase))
                    fields[button] = Attr(b.Value, "value") ?? "";
                else
                    fields["__EVENTTARGET"] = button;
            }
            return Send(new Uri(Url, action == null ? Url.PathAndQuery : HttpUtility.HtmlDecode(action)).ToString(), fields.ToList(), fileField, fileName, file);
        }

        /// <summary>GET (fields null), form POST, or multipart POST (file given) relative to the base address.</summary>
        public string Send(string path, List<KeyValuePair<string, string>> fields, string fileField = null, string fileName = null, byte[] file = null)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(new Uri(BaseUrl, path));
            req.CookieContainer = Cookies;
            if (Url != null) req.Referer = Url.ToString();   // as a browser does: the page the link or form was on
            req.AllowAutoRedirect = FollowRedirects;
            req.Timeout = req.ReadWriteTimeout = Timeout;
            if (fields != null)
            {
                req.Method = "POST";
                byte[] data;
                if (file == null)
                {
                    req.ContentType = "application/x-www-form-urlencoded";
                    data = Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value))));
                }
                else
                {
                    string bound = "----mymusic" + Guid.NewGuid().ToString("N");
                    req.ContentType = "multipart/form-data; boundary=" + bound;
                    MemoryStream ms = new MemoryStream();
                    Action<string> w = s => { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
                    foreach (var f in fields)
                        w("--" + bound + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                    w("--" + bound + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                    ms.Write(file, 0, file.Length);
                    w("\r\n--" + bound + "--\r\n");
                    data = ms.ToArray();
                }
                using (Stream s = req.GetRequestStream()) s.Write(data, 0, data.Length);
            }
            HttpWebResponse res;
            try { res = (HttpWebResponse)req.GetResponse(); }
            catch (WebException e) when (e.Response != null) { res = (HttpWebResponse)e.Response; }
            using (res)
            {
                Status = res.StatusCode;
                Url = res.ResponseUri;
                Location = res.Headers["Location"];
                ContentType = res.ContentType;
                MemoryStream ms = new MemoryStream();
                res.GetResponseStream().CopyTo(ms);
                Body = ms.ToArray();
                Encoding enc = Encoding.UTF8;
                Match cs = Regex.Match(ContentType ?? "", "charset=([^;]+)");
                try { if (cs.Success) enc = Encoding.GetEncoding(cs.Groups[1].Value.Trim()); } catch (ArgumentException) { }
                return Html = enc.GetString(Body);
            }
        }

        /// <summary>The fields a browser sends with the page's form: inputs (checked boxes only), selects, textareas.</summary>
        public static Dictionary<string, string> FormFields(string html)
        {
            var fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, @"<input[^>]*>", RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Value, "name"), type = (Attr(m.Value, "type") ?? "text").ToLower();
                if (name == null || type == "submit" || type == "image" || type == "button" || type == "file" || type == "reset") continue;
                if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(m.Value, @"\schecked", RegexOptions.IgnoreCase)) continue;
                fields[name] = Attr(m.Value, "value") ?? (type == "checkbox" || type == "radio" ? "on" : "");
            }
            foreach (Match m in Regex.Matches(html, @"<select([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attr(m.Groups[1].Value, "name");
                var opts = Regex.Matches(m.Groups[2].Value, @"<option([^>]*)>(.*?)(?=<option|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline).Cast<Match>().ToList();
                Match sel = opts.FirstOrDefault(o => Regex.IsMatch(o.Groups[1].Value, @"\sselected", RegexOptions.IgnoreCase)) ?? opts.FirstOrDefault();
                if (name != null && sel != null)
                    fields[name] = Attr(sel.Groups[1].Value, "value") ?? HttpUtility.HtmlDecode(Regex.Replace(sel.Groups[2].Value, "<[^>]*>", "").Trim());
            }
            foreach (Match m in Regex.Matches(html, @"<textarea([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attr(m.Groups[1].Value, "name");
                if (name != null) fields[name] = HttpUtility.HtmlDecode(m.Groups[2].Value.StartsWith("\r\n") ? m.Groups[2].Value.Substring(2) : m.Groups[2].Value.TrimStart('\n'));
            }
            return fields;
        }

        /// <summary>An attribute's decoded value in a tag, or null.</summary>
        public static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, @"\s" + name + @"\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value) : null;
        }

        static List<KeyValuePair<string, string>> Pairs(string[] nv)
        {
            var list = new List<KeyValuePair<string, string>>();
            for (int i = 0; i + 1 < nv.Length; i += 2) list.Add(new KeyValuePair<string, string>(nv[i], nv[i + 1]));
            return list;
        }
    }
}
