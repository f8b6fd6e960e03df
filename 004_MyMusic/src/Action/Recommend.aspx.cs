/*
 * Answers a request with a JavaScript-style object that describes a list of songs. Page_Load reads
 * the count n and an optional music ID t. When t is given, it takes the language of that music;
 * when t is absent or 0, it uses language 1. It passes both values to
 * PublicData.GetMusicList_ByLang, and WriteJson writes the returned list straight to the response
 * as five parallel arrays.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Text;
using System.IO.Compression;
using MyMusic.AppClass;
using MyMusic.Model;

namespace MyMusic.Action
{
    public class Recommend : System.Web.UI.Page
    {
        /// <summary>
        /// Passed to the list query as its count; it stays 0 when n is missing.
        /// </summary>
        private int nTop = 0;
        private int nMusicID = 0;

        private MyMusic.BLL.Music mBll = new MyMusic.BLL.Music();
        private Model.Music mModel = new Model.Music();

        private PublicData pubdt = new PublicData();
        private List<MyMusic.Model.Music> mList = new List<MyMusic.Model.Music>();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (AppClass.Utility.GetRequest("n") != "") nTop = int.Parse(AppClass.Utility.GetRequest("n"));
            if (AppClass.Utility.GetRequest("t") != "") nMusicID = int.Parse(AppClass.Utility.GetRequest("t"));
            
            // When t is absent or 0, the fresh Music model serves only to carry language 1 into
            // the query.
            if (nMusicID != 0)
                mModel = mBll.GetModelByMusicID(nMusicID);
            else
                mModel.Language = 1;

            // Language.Value needs the model's language to be set, so a looked-up music must have
            // one.
            mList = pubdt.GetMusicList_ByLang(nTop, mModel.Language.Value);

            WriteJson();
        }

        /// <summary>
        /// Every array walks mList in the same order, so index i in aid, rid, trackname, artist and
        /// singertypeid describes one song. A comma follows every element but the last: singer IDs
        /// 5 and 9 give aid:[5,9], and an empty list gives aid:[].
        /// </summary>
        private void WriteJson()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("{\n");

            sb.Append("   aid:[");
            for (int i = 0; i < mList.Count; i++)
            {
                sb.Append(mList[i].SingerID);

                if (i != mList.Count - 1)
                    sb.Append(",");
            }
            sb.Append("],\n   rid:[");
            for (int i = 0; i < mList.Count; i++)
            {
                sb.Append(mList[i].MusicID);

                if (i != mList.Count - 1)
                    sb.Append(",");
            }
            sb.Append("],\n   trackname:[");
            for (int i = 0; i < mList.Count; i++)
            {
                // The name is escaped with JavaScriptStringEncode before it is wrapped in double
                // quotes, so quotes or backslashes in a title stay inside the string.
                sb.Append("\"" + HttpUtility.JavaScriptStringEncode(mList[i].MusicName) + "\"");

                if (i != mList.Count - 1)
                    sb.Append(",");
            }
            sb.Append("],\n   artist:[");
            for (int i = 0; i < mList.Count; i++)
            {
                sb.Append("\"" + HttpUtility.JavaScriptStringEncode(mList[i].Singer.SingerName) + "\"");

                if (i != mList.Count - 1)
                    sb.Append(",");
            }
            sb.Append("],\n   singertypeid:[");
            for (int i = 0; i < mList.Count; i++)
            {
                sb.Append(mList[i].Singer.SingerTypeID);

                if (i != mList.Count - 1)
                    sb.Append(",");
            }

            sb.Append("]\n");

            sb.Append("}");
            
            Response.Write(sb.ToString());
        }
    }
}
