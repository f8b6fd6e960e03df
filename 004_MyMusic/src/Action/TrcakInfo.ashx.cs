/*
 * Returns one track's details as a JavaScript object literal. The music id comes from "m", and the
 * track and its host record are loaded. Play URLs on one external domain are rewritten to go
 * through a converter page, and then the fields are written out. A missing host record is replaced
 * by an empty-domain host so that WriteJson can still read Domain. The keys are unquoted, so the
 * output is an object literal rather than strict JSON.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using NVelocity;
using MyMusic;
using Common;
using MyMusic.Model;
using MyMusic.BLL;
using MyMusic.AppClass;

namespace MyMusic.Action
{
    public partial class TrcakInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Stays 0 when "m" is absent, which leads straight to the "error" output.
        /// </summary>
        private int MusicID = 0;
        private MyMusic.BLL.Music mBll = new BLL.Music();
        private MyMusic.Model.Music mModel = new Model.Music();
        private MyMusic.BLL.Host hBll = new BLL.Host();
        private MyMusic.Model.Host hModel = new Model.Host();

        #region Page_Load

        protected void Page_Load(object sender, EventArgs e)
        {  
            
            if (Utility.GetRequest("m") != "")
            {
                MusicID = int.Parse(Utility.GetRequest("m"));
            }
            if (MusicID != 0)
            {
                mModel = mBll.GetModelByMusicID(MusicID);
                // HostID is nullable, and .Value throws when the track has no host.
                hModel = hBll.GetModelByHostID(mModel.HostID.Value);
                if (hModel == null)
                {
                    hModel = new Model.Host();
                    hModel.Domain = "";
                }
                // Such URLs are sent through PlayUrlConverter.aspx, with the original URL-encoded
                // as its "l" parameter.
                if (mModel.PlayUrl.IndexOf("haoting.com") != -1)
                    mModel.PlayUrl = "/Action/PlayUrlConverter.aspx?l=" + Server.UrlEncode(mModel.PlayUrl);

                   
                WriteJson();
                // Response.End stops the request here, so "error" is written only when no id was
                // given.
                Response.End();
            }
            Response.Write("error");
        }

        /// <summary>
        /// Builds the text by hand. String fields go through JavaScriptStringEncode, the two URL
        /// fields also get "/" escaped as "\/", and numbers are written raw. IsLocal is lower-cased
        /// so the bool prints as true or false.
        /// </summary>
        private void WriteJson()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("{\n");
            sb.Append("   MusicName:\"" + HttpUtility.JavaScriptStringEncode(mModel.MusicName) + "\",\n");
            sb.Append("   MusicID:" + mModel.MusicID + ",\n");
            sb.Append("   IsLocal:" + mModel.IsLocal.ToString().ToLower() + ",\n");
            sb.Append("   SingerID:" + mModel.SingerID + ",\n");
            sb.Append("   SingerName:\"" + HttpUtility.JavaScriptStringEncode(mModel.Singer.SingerName) + "\",\n");
            sb.Append("   SingerTypeID:" + mModel.Singer.SingerTypeID + ",\n");
            sb.Append("   SpecialID:" + mModel.SpecialID + ",\n");
            sb.Append("   Language:" + mModel.Language + ",\n");
            sb.Append("   HostID:" + mModel.HostID + ",\n");
            sb.Append("   HostDomain:\"" + HttpUtility.JavaScriptStringEncode(hModel.Domain).Replace("/", "\\/") + "\",\n");
            sb.Append("   PlayUrl:\"" + HttpUtility.JavaScriptStringEncode(mModel.PlayUrl).Replace("/", "\\/") + "\",\n");
            sb.Append("   FileName:\"" + HttpUtility.JavaScriptStringEncode(mModel.FileName) + "\",\n");
            // Set to true when the lyric text is non-empty.
            sb.Append("   LrcGeci:" + (mModel.LrcContent != "" ? "true" : "false") + ",\n");
            // Lyrics are not encoded. CRLF becomes "#" and each double quote becomes "|", so the
            // reader has to map them back.
            sb.Append("   LrcContent:\"" + mModel.LrcContent.Replace("\r\n", "#").Replace("\"", "|") + "\",\n");
            sb.Append("   TxtGeci:" + (mModel.TextContent != "" ? "true" : "false") + "\n");
            sb.Append("}");
            Response.Write(sb.ToString());
        }
    }
    #endregion
}
