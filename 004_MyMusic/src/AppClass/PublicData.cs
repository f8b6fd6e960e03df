/*
 * Supplies lists of singer types, charts, singers, albums, songs and links to front-end pages.
 * Each method turns its integer or string arguments into a SQL condition or a full query. It then
 * does one of three things: hands the condition to a BLL GetModelListByCache call, passes it to
 * Utility.function_PageView for one page of rows, or runs it with DbHelperSQL.Query. Direct and
 * paged results come back as a DataSet that a BLL ToList or ToModelList turns into models. The
 * class holds no fields, and each call creates its own BLL object. Paged methods report totals
 * through the RecordCount and PageCount out arguments.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Common;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
using MyMusic.BLL;
using MyMusic.Model;
namespace MyMusic.AppClass
{
    /// <summary>
    /// 前台页面类
    /// </summary>
    public class PublicData
    {
        #region 歌星分类公共方法
        /// <summary>
        /// 得到明星分类
        /// </summary>
        public List<MyMusic.Model.SingerType> GetSingerTypeList(int nTop)
        {
            MyMusic.BLL.SingerType bll = new MyMusic.BLL.SingerType();
            // The condition string carries its own Order By, so the BLL gets both filter and sort
            // in one argument; 1=1 matches every row and only serves as a placeholder filter.
            List<MyMusic.Model.SingerType> listModel = bll.GetModelListByCache(nTop, " 1=1 Order By SortNum");
            return listModel;
        }
        #endregion
        #region 榜单公共方法
        /// <summary>
        /// 得到推荐榜单
        /// </summary>
        public List<MyMusic.Model.BangList> GetBangList(int nTop)
        {
            MyMusic.BLL.BangList bll = new MyMusic.BLL.BangList();
            // Only charts flagged InTop=1 are returned, at most nTop of them.
            List<MyMusic.Model.BangList> listModel = bll.GetModelListByCache(nTop, " InTop=1");
            return listModel;
        }
        /// <summary>
        /// 榜单分页显示
        /// </summary>
        public List<MyMusic.Model.BangList> GetBangList_Page(int nPageNo, int nBangListID, out int RecordCount, out int PageCount, int nPageSize, int nStartID, int nEndID)
        {
            MyMusic.BLL.BangList bll = new MyMusic.BLL.BangList();
            string TableName = "BangList";
            string PrimaryKey = "ID";
            int PageIndex = nPageNo;
            int PageSize = nPageSize;
            string FieldsName = " ID,BangListID,BangListName,InTop,CreateDate";
            string OrderType = "ID DESC";
            // InTop=1 is always part of the condition; each nonzero argument below appends one
            // more AND clause, and a zero leaves that filter off.
            string Terms = " 1=1 AND InTop=1";
            if (nBangListID != 0)
            {
                Terms += string.Format(" AND BangListID={0}",nBangListID);
            }
            if (nStartID != 0)
            {
                // nStartID sets the upper bound and nEndID the lower one, so start 50 and end 10
                // keep BangListID from 10 through 50 inclusive.
                Terms += string.Format(" AND BangListID<={0}", nStartID);
            }
            if (nEndID != 0)
            {
                Terms += string.Format(" AND BangListID>={0}", nEndID);
            }
            // function_PageView gets the table, key, page index and size, columns, order and
            // condition, and sets RecordCount and PageCount through its out arguments; the BLL
            // then maps the returned DataSet to models.
            DataSet ds = Utility.function_PageView(TableName, PrimaryKey, PageIndex, PageSize, FieldsName, OrderType, Terms, out RecordCount, out PageCount);
            List<MyMusic.Model.BangList> listModel = bll.ToList(ds);
            return listModel;
        }
        #endregion
        #region 歌星公共方法
        /// <summary>
        /// 得到热点歌星
        /// </summary>
        public List<MyMusic.Model.Singer> GetHotSingerList(int nTop, int nSingerTypeID)
        {
            MyMusic.BLL.Singer bll = new MyMusic.BLL.Singer();
            // Unlike the paged method, a type of 0 is not skipped here and filters for
            // SingerTypeID=0; singers come back ordered by ShowNum, highest first.
            List<MyMusic.Model.Singer> listModel = bll.GetModelListByCache(nTop, " SingerTypeID="+nSingerTypeID+" Order By ShowNum Desc");
            return listModel;
        }
        /// <summary>
        /// 歌星分页显示
        /// </summary>
        public List<MyMusic.Model.Singer> GetSingerList_Page(int nPageNo, int nSingerTypeID, out int RecordCount, out int PageCount, int nPageSize, int nStartID, int nEndID)
        {
            MyMusic.BLL.Singer bll = new MyMusic.BLL.Singer();
            string TableName = "Singer ";
            string PrimaryKey = "ID";
            int PageIndex = nPageNo;
            int PageSize = nPageSize;
            string FieldsName = " ID,SingerID,SingerName,SingerEnName,SingerPhoto,DefaultCode,SingerTypeID,ShowNum,Buck,Hold,Remark,CreateDate";
            string OrderType = "ID DESC";
            // The same scheme as chart paging: a zero leaves a filter off, nStartID caps SingerID
            // from above and nEndID from below.
            string Terms = " 1=1 ";
            if (nSingerTypeID != 0)
            {
                Terms += string.Format(" AND SingerTypeID={0}", nSingerTypeID);
            }
            if (nStartID != 0)
            {
                Terms += string.Format(" AND SingerID<={0}", nStartID);
            }
            if (nEndID != 0)
            {
                Terms += string.Format(" AND SingerID>={0}", nEndID);
            }
            DataSet ds = Utility.function_PageView(TableName, PrimaryKey, PageIndex, PageSize, FieldsName, OrderType, Terms, out RecordCount, out PageCount);
            List<MyMusic.Model.Singer> listModel = bll.ToModelList(ds);
            return listModel;
        }
        /// <summary>
        /// 得到热点歌星
        /// </summary>
        public List<MyMusic.Model.Singer> GetHotSingerList(int nTop, int nSingerTypeID, string nDefaultCode)
        {
            // The code passes through Common.Utils.ChkSQL before it is wrapped in single quotes,
            // because DefaultCode is compared as a string.
            nDefaultCode = Common.Utils.ChkSQL(nDefaultCode);
            MyMusic.BLL.Singer bll = new MyMusic.BLL.Singer();
            List<MyMusic.Model.Singer> listModel =
            bll.GetModelListByCache(
            nTop,
            " SingerTypeID=" + nSingerTypeID +
            " AND DefaultCode='" + nDefaultCode + "' Order By ShowNum Desc");
            return listModel;
        }
        #endregion
        #region 专辑公共方法
        /// <summary>
        /// 得到热点专辑
        /// </summary>
        public List<MyMusic.Model.Special> GetHotSpecialList(int nTop, int nLanguageID)
        {
            MyMusic.BLL.Special bll = new MyMusic.BLL.Special();
            // Columns are qualified with the alias a, so this condition only fits a query that
            // gives its table that alias; albums are ordered by ID, highest first.
            List<MyMusic.Model.Special> listModel = bll.GetModelListByCache(nTop, " a.Language=" + nLanguageID + " Order By a.ID Desc");
            return listModel;
        }
        /// <summary>
        /// 得到热点专辑(歌星)
        /// </summary>
        public List<MyMusic.Model.Special> GetHotSpecialList(int nTop, int nLanguageID, int nSingerID )
        {
            MyMusic.BLL.Special bll = new MyMusic.BLL.Special();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append(" a.SingerID=" + nSingerID);
            // Here a language of 0 drops the language test, whereas the two-argument overload
            // filters for Language=0.
            if (nLanguageID != 0)
            {
                strSql.Append(" AND a.Language=" + nLanguageID);
            }
            strSql.Append(" Order By a.ID Desc");

            List<MyMusic.Model.Special> listModel = bll.GetModelListByCache(nTop,strSql.ToString());
            return listModel;
        }

        /// <summary>
        /// 得到会员推荐的专辑
        /// </summary>
        public List<MyMusic.Model.Special> GetSpecial_ByCommend(int nTop,int Language)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // A top of zero becomes 10; any other value, negative included, is used as given.
            if (nTop == 0)
                nTop = 10;
            strSql.Append("Select TOP " + nTop);
            strSql.Append(" b.ID,b.SpecialID,b.SpecialName,b.SpecialPhoto,b.SpecialStyle,b.SingerID,b.IssuingDate,b.Issue,b.ShowNum,b.Remark,b.Language,b.CreateDate ");
            // Special is on the preserved side of the right join, but the WHERE test on a.ObjType
            // removes rows that have no CommendObj match, so only albums recommended with ObjType
            // 2 are returned.
            strSql.Append(" From [CommendObj] a Right Join [Special] b ON (b.SpecialID=a.ObjID)");
            strSql.Append(" Where a.ObjType=2");
            if (Language != 0)
                strSql.Append(" AND b.Language=" + Language);
            // Ordered by the CommendObj row's ID, highest first, not by the album's own ID.
            strSql.Append(" Order By a.ID Desc");
            DataSet ds = DbHelperSQL.Query(strSql.ToString());
            MyMusic.BLL.Special bll = new BLL.Special();
            List<MyMusic.Model.Special> listModel = bll.ToModelList(ds);
            // The DataSet is disposed after conversion; only the model list leaves the method.
            ds.Dispose();
            return listModel;
        }
        /// <summary>
        /// 专辑分页显示
        /// </summary>
        public List<MyMusic.Model.Special> GetSpecialList_Page(int nPageNo, int nSingerID, out int RecordCount, out int PageCount, int nPageSize, int nStartID, int nEndID)
        {
            MyMusic.BLL.Special bll = new MyMusic.BLL.Special();
            string TableName = "Special ";
            string PrimaryKey = "ID";
            int PageIndex = nPageNo;
            int PageSize = nPageSize;
            string FieldsName = " ID,SpecialID,SpecialName,SpecialPhoto,SpecialStyle,SingerID,IssuingDate,Issue,ShowNum,Remark,Language,CreateDate";
            string OrderType = "ID DESC";
            string Terms = " 1=1 ";
            // A zero singer leaves the singer filter off, and nStartID and nEndID bound SpecialID
            // from above and below, as in the other paged methods.
            if (nSingerID != 0)
            {
                Terms += string.Format(" AND SingerID={0}", nSingerID);
            }
            if (nStartID != 0)
            {
                Terms += string.Format(" AND SpecialID<={0}", nStartID);
            }
            if (nEndID != 0)
            {
                Terms += string.Format(" AND SpecialID>={0}", nEndID);
            }
            DataSet ds = Utility.function_PageView(TableName, PrimaryKey, PageIndex, PageSize, FieldsName, OrderType, Terms, out RecordCount, out PageCount);
            List<MyMusic.Model.Special> listModel = bll.ToModelList(ds);
            return listModel;
        }
        #endregion
        #region 歌曲公共方法
        /// <summary>
        /// 得到语言热点歌曲
        /// </summary>
        public List<MyMusic.Model.Music> GetMusicList_ByLang(int nTop, int nLanguageID)
        {
            MyMusic.BLL.Music bll = new MyMusic.BLL.Music();
            // A language of 0 is not skipped and matches Language=0; songs come back by ID,
            // highest first.
            List<MyMusic.Model.Music> listModel = bll.GetModelListByCache(nTop, " Language=" + nLanguageID + " Order By ID Desc");
            return listModel;
        }

        /// <summary>
        /// 得到语言热点歌曲
        /// </summary>
        public List<MyMusic.Model.Music> GetMusicList_ByLang(int nTop, int nLanguageID, int nSingerTypeID)
        {
            MyMusic.BLL.Music bll = new MyMusic.BLL.Music();

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("select TOP " + nTop);
            strSql.Append(" a.ID,a.MusicID,a.MusicName,a.PinYinName,a.DefaultCode,a.HostID,a.CodeType,a.FileName,a.SingerID,a.SpecialID,a.Language,a.ShowNum,a.PlayUrl,a.LrcContent,a.TextContent,a.IsLocal,a.CreateDate");
            strSql.Append(",b.SingerName");
            // The left join adds SingerName, but the required test on b.SingerTypeID drops songs
            // that have no matching Singer row.
            strSql.Append(" FROM Music a Left Join Singer b ON (b.SingerID=a.SingerID)");
            strSql.Append(" Where");
            if (nLanguageID != 0)
            {
                // The language clause ends with its own AND so that the required type test can
                // follow either way: language 1 and type 3 give Where a.Language=1 AND
                // b.SingerTypeID=3, while language 0 gives Where b.SingerTypeID=3.
                strSql.Append(" a.Language=" + nLanguageID + " AND");
            }
            strSql.Append(" b.SingerTypeID=" + nSingerTypeID);
            strSql.Append(" Order By a.ShowNum Desc");
            // The finished SQL goes straight to DbHelperSQL.Query; an nTop of 0 yields TOP 0 and
            // so an empty list.
            DataSet ds = DbHelperSQL.Query(strSql.ToString());
            List<MyMusic.Model.Music> listModel = bll.ToList(ds);
            ds.Dispose();
            return listModel;
        }

        /// <summary>
        /// 得到歌手热点歌曲
        /// </summary>
        public List<MyMusic.Model.Music> GetMusicList_BySinger(int nTop, int nLanguageID, int nSingerID)
        {
            MyMusic.BLL.Music bll = new MyMusic.BLL.Music();

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("select TOP " + nTop);
            strSql.Append(" a.ID,a.MusicID,a.MusicName,a.PinYinName,a.DefaultCode,a.HostID,a.CodeType,a.FileName,a.SingerID,a.SpecialID,a.Language,a.ShowNum,a.PlayUrl,a.LrcContent,a.TextContent,a.IsLocal,a.CreateDate");
            strSql.Append(",b.SingerName");
            strSql.Append(" FROM Music a Left Join Singer b ON (b.SingerID=a.SingerID)");
            strSql.Append(" Where");
            if (nLanguageID != 0)
            {
                strSql.Append(" a.Language=" + nLanguageID + " AND");
            }
            // The same layout as the language-and-type query, but the required test is on
            // a.SingerID; SingerName is still joined in for each row.
            strSql.Append(" a.SingerID=" + nSingerID);
            strSql.Append(" Order By a.ShowNum Desc");
            DataSet ds = DbHelperSQL.Query(strSql.ToString());
            List<MyMusic.Model.Music> listModel = bll.ToList(ds);
            ds.Dispose();
            return listModel;
        }
        
        /// <summary>
        /// 得到专辑内歌曲
        /// </summary>
        public List<MyMusic.Model.Music> GetMusicList_BySpecial(int nTop, int nSpecialID)
        {
            MyMusic.BLL.Music bll = new MyMusic.BLL.Music();
            // A SpecialID of 0 is not skipped and matches songs whose SpecialID is 0.
            List<MyMusic.Model.Music> listModel = bll.GetModelListByCache(nTop, " SpecialID=" + nSpecialID + " Order By ID Desc");
            return listModel;
        }
        /// <summary>
        /// 歌曲分页显示
        /// </summary>
        public List<MyMusic.Model.Music> GetMusicList_Page(int nPageNo,int nSingerID, out int RecordCount, out int PageCount, int nPageSize, int nStartID, int nEndID)
        {
            MyMusic.BLL.Music bll = new MyMusic.BLL.Music();
            string TableName = "Music";
            string PrimaryKey = "ID";
            int PageIndex = nPageNo;
            int PageSize = nPageSize;
            string FieldsName = " ID,MusicID,MusicName,PinYinName,DefaultCode,HostID,CodeType,FileName,SingerID,SpecialID,Language,ShowNum,PlayUrl,LrcContent,TextContent,IsLocal,CreateDate";
            string OrderType = "ID DESC";
            string Terms = " 1=1 ";
            if (nSingerID != 0)
            {
                Terms += string.Format(" AND SingerID={0}", nSingerID);
            }
            if (nStartID != 0)
            {
                // nStartID and nEndID bound MusicID here, while paging and ordering use the row
                // key ID.
                Terms += string.Format(" AND MusicID<={0}", nStartID);
            }
            if (nEndID != 0)
            {
                Terms += string.Format(" AND MusicID>={0}", nEndID);
            }
            DataSet ds = Utility.function_PageView(TableName, PrimaryKey, PageIndex, PageSize, FieldsName, OrderType, Terms, out RecordCount, out PageCount);
            List<MyMusic.Model.Music> listModel = bll.ToList(ds);
            return listModel;
        }

        /// <summary>
        /// 得到榜单歌曲
        /// </summary>
        public List<MyMusic.Model.Music> GetMusicList_ByBang(int nTop,int nBangListID)
        {
            MyMusic.BLL.Music bll = new MyMusic.BLL.Music();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("select TOP " + nTop);
            strSql.Append(" a.ID,a.MusicID,a.MusicName,a.PinYinName,a.DefaultCode,a.HostID,a.CodeType,a.FileName,a.SingerID,a.SpecialID,a.Language,a.ShowNum,a.PlayUrl,a.LrcContent,a.TextContent,a.IsLocal,a.CreateDate");
            // MusicForBang is the preserved side of the right join, so a chart entry whose MusicID
            // has no Music row still yields a row whose Music columns are null.
            strSql.Append(" FROM Music a Right Join MusicForBang b ON (b.MusicID=a.MusicID)");
            strSql.Append(" Where");
            // Results are ordered by ShowNum, highest first, and limited to nTop rows.
            strSql.Append(" b.BangListID=" + nBangListID);
            strSql.Append(" Order By a.ShowNum Desc");
            DataSet ds = DbHelperSQL.Query(strSql.ToString());
            List<MyMusic.Model.Music> listModel = bll.ToList(ds);
            ds.Dispose();
            return listModel;
        }
        /// <summary>
        /// 得到榜单歌曲
        /// </summary>
        public List<MyMusic.Model.Music> GetMusicList_ByBang(int nTop, int nBangListID,int Language)
        {
            MyMusic.BLL.Music bll = new MyMusic.BLL.Music();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("select TOP " + nTop);
            strSql.Append(" a.ID,a.MusicID,a.MusicName,a.PinYinName,a.DefaultCode,a.HostID,a.CodeType,a.FileName,a.SingerID,a.SpecialID,a.Language,a.ShowNum,a.PlayUrl,a.LrcContent,a.TextContent,a.IsLocal,a.CreateDate");
            strSql.Append(" FROM Music a Right Join MusicForBang b ON (b.MusicID=a.MusicID)");
            strSql.Append(" Where");
            strSql.Append(" b.BangListID=" + nBangListID);
            if (Language != 0)
                strSql.Append(" AND a.Language=" + Language);
            strSql.Append(" Order By a.ShowNum Desc");
            DataSet ds = DbHelperSQL.Query(strSql.ToString());
            List<MyMusic.Model.Music> listModel = bll.ToList(ds);
            ds.Dispose();
            return listModel;
        }
        #endregion

        #region 友情链接
        /// <summary>
        /// 得到链接
        /// </summary>
        public List<MyMusic.Model.SiteLink> GetLinks(int nTop)
        {
            MyMusic.BLL.SiteLink bll = new MyMusic.BLL.SiteLink();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("select TOP " + nTop);
            strSql.Append(" ID,LinkID,SiteName,SiteDomian,CreateDate");
            strSql.Append(" FROM SiteLink");
            strSql.Append(" Where");
            // 1=1 is the only condition, so this returns the nTop links with the highest ID.
            strSql.Append(" 1=1");
            strSql.Append(" Order By ID Desc");
            DataSet ds = DbHelperSQL.Query(strSql.ToString());
            List<MyMusic.Model.SiteLink> listModel = bll.ToList(ds);
            ds.Dispose();
            return listModel;
        }

        #endregion
        #region 通用方法
        /// <summary>
        /// 清除List指定数量的前数据
        /// </summary>
        public List<MyMusic.Model.Music> RemoveList(List<MyMusic.Model.Music> listObj,int count)
        {
            // RemoveRange changes the caller's list in place, and the same instance is returned.
            // For a list of 10 with count 3, 7 items remain and the former index 3 comes first. A
            // count of 0 changes nothing. A negative count, or one larger than the list's length,
            // makes RemoveRange throw.
            listObj.RemoveRange(0, count);
            return listObj;
        }
        #endregion
    }
}
