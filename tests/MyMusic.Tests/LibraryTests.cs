/*
 * Calls DbHelperSQL, the DAL and the BLL classes directly against the database held by DbFixture,
 * with no web request. The only web part used is HttpRuntime.Cache, which backs the ByCache
 * methods. Sql binds its arguments by position as @p0, @p1, and so on. AddSinger inserts through
 * DAL.Singer. Each test uses its own block of IDs and names (301, 401, 501, 701, 801, 1001) so
 * that one test's filters do not pick up another test's rows.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using MyMusic.AppClass;
using MyMusic.DBUtility;
using Xunit;

namespace MyMusic.Tests
{
    /// <summary>Database backup and restore, Base64 conversion and the library rules the site rests on, through DbHelperSQL, DAL and BLL on the stand-in.</summary>
    public class LibraryTests : IClassFixture<DbFixture>
    {
        readonly DbFixture db;
        public LibraryTests(DbFixture db) { this.db = db; }

        static int Sql(string sql, params object[] args)
        {
            return DbHelperSQL.ExecuteSql(sql, args.Select((a, i) => new SqlParameter("@p" + i, a)).ToArray());
        }

        static int AddSinger(int singerID, string name, int typeID)
        {
            return new DAL.Singer().Add(new Model.Singer { SingerID = singerID, SingerName = name, SingerTypeID = typeID, CreateDate = DateTime.Now });
        }

        [Fact]
        public void BackUpDb_RestoreUndoesChangesMadeAfterBackup()
        {
            // The value Add returns is used below as the row's ID, both in the update and in
            // GetModel.
            int id = new BLL.SingerType().Add(new Model.SingerType { SingerTypeID = 301, SingerTypeName = "Before backup" });
            DAL.BackUpDb b = new DAL.BackUpDb();
            // DoBackUp writes into db.Dir and returns only the file name, music_ followed by
            // today's date as yyyy-MM-dd and .bak. DoRest later needs the full path.
            string file = b.DoBackUp(db.Dir);
            Assert.Equal("music_" + DateTime.Now.ToString("yyyy-MM-dd") + ".bak", file);
            // A change made after the backup; the restore must undo it.
            Sql("update SingerType set SingerTypeName=@p0 where ID=@p1", "After backup", id);
            using (SqlDataReader r = DbHelperSQL.ExecuteReader("select 1"))   // two requests at once: two connections stay in the pool
                Assert.Equal("After backup", new BLL.SingerType().GetModel(id).SingerTypeName);

            // The path is joined with a backslash. After the restore, the name read back is the
            // one saved before the backup.
            b.DoRest(db.Dir + "\\" + file);
            Assert.Equal("Before backup", new BLL.SingerType().GetModel(id).SingerTypeName);
        }

        [Fact]
        public void Base64Convert_RoundTripsText()
        {
            const string text = "MyMusic 我的音乐：周杰伦《七里香》";
            string code = Base64Convert.Base64Encode(text);
            Assert.NotEqual(text, code);
            Assert.Equal(text, Base64Convert.Base64Decode(code));
        }

        [Fact]
        public void BangListAndSingerTypeAdd_ReturnZeroForAnExistingName()
        {
            BLL.BangList charts = new BLL.BangList();
            // The first Add returns a positive result. A second chart with a new ID but the same
            // name must get 0 and leave only one row with that name.
            int chart = charts.Add(new Model.BangList { BangListID = 401, BangListName = "新歌榜", CreateDate = DateTime.Now });
            Assert.True(chart > 0);
            Assert.Equal(0, charts.Add(new Model.BangList { BangListID = 402, BangListName = "新歌榜", CreateDate = DateTime.Now }));
            Assert.Single(charts.GetModelList("BangListName='新歌榜'"));

            BLL.SingerType types = new BLL.SingerType();
            Assert.True(types.Add(new Model.SingerType { SingerTypeID = 402, SingerTypeName = "港台男歌手" }) > 0);
            Assert.Equal(0, types.Add(new Model.SingerType { SingerTypeID = 403, SingerTypeName = "港台男歌手" }));
            Assert.Single(types.GetModelList("SingerTypeName='港台男歌手'"));
        }

        [Fact]
        public void SpecialAdd_ReplacesAnUnsetIssuingDateAndKeepsASetOne()
        {
            BLL.Special bll = new BLL.Special();
            // With no IssuingDate set, Add must store the current time (checked within two minutes
            // either way). A date that is given must come back unchanged.
            int unset = bll.Add(new Model.Special { SpecialID = 501, SpecialName = "No date", CreateDate = DateTime.Now });
            DateTime given = new DateTime(2004, 8, 3);
            int set = bll.Add(new Model.Special { SpecialID = 502, SpecialName = "Dated", IssuingDate = given, CreateDate = DateTime.Now });
            Assert.InRange(bll.GetModel(unset).IssuingDate, DateTime.Now.AddMinutes(-2), DateTime.Now.AddMinutes(2));
            Assert.Equal(given, bll.GetModel(set).IssuingDate);
        }

        [Fact]
        public void GetModelListByCache_KeepsEachListUnderItsKeyUntilExpiry()
        {
            // One row of each kind under type, language or chart 70/701, so each filter below
            // matches exactly one row.
            AddSinger(701, "Cached singer", 70);
            Sql("insert into Music(MusicID,MusicName,SingerID,Language,CreateDate) values (701,'Cached song',701,70,GETDATE())");
            new BLL.Special().Add(new Model.Special { SpecialID = 701, SpecialName = "Cached album", SingerID = 701, Language = 70, CreateDate = DateTime.Now });
            int chart = new BLL.BangList().Add(new Model.BangList { BangListID = 701, BangListName = "Cached chart", InTop = true, CreateDate = DateTime.Now });
            new BLL.SingerType().Add(new Model.SingerType { SingerTypeID = 70, SingerTypeName = "Cached type", SortNum = 70 });

            Func<IList>[] lists = {
                () => new BLL.SingerType().GetModelListByCache(0, " SortNum=70 Order By SortNum"),
                () => new BLL.BangList().GetModelListByCache(5, " BangListID=701 AND InTop=1"),
                () => new BLL.Singer().GetModelListByCache(3, " SingerTypeID=70 Order By ShowNum Desc"),
                () => new BLL.Special().GetModelListByCache(4, " a.Language=70 Order By a.ID Desc"),
                () => new BLL.Music().GetModelListByCache(2, " Language=70 Order By ID Desc") };
            // Each cache key is the list name, "-", the top number and the filter exactly as
            // passed. For example, top 0 and " SortNum=70 Order By SortNum" give
            // "SingerTypeModelList-0 SortNum=70 Order By SortNum". The filter's leading space is
            // part of the key.
            string[] keys = {
                "SingerTypeModelList-0 SortNum=70 Order By SortNum", "BangListModelList-5 BangListID=701 AND InTop=1",
                "SingerModelList-3 SingerTypeID=70 Order By ShowNum Desc", "SpecialModelList-4 a.Language=70 Order By a.ID Desc",
                "MusicModelList-2 Language=70 Order By ID Desc" };
            IList[] first = lists.Select(f => f()).ToArray();

            // Rows added later are not seen while the entry lives: the same list comes back.
            AddSinger(702, "Later singer", 70);
            Sql("insert into Music(MusicID,MusicName,SingerID,Language,CreateDate) values (702,'Later song',702,70,GETDATE())");
            new BLL.Special().Add(new Model.Special { SpecialID = 702, SpecialName = "Later album", SingerID = 702, Language = 70, CreateDate = DateTime.Now });
            // The chart no longer matches InTop=1, yet the cached list must still hold it.
            Sql("update BangList set InTop=0 where BangListID=701");
            new BLL.SingerType().Add(new Model.SingerType { SingerTypeID = 71, SingerTypeName = "Later type", SortNum = 70 });
            // Each list must still have its single first row. Assert.Same checks that both the
            // cache entry and a fresh call return the very same list object, not an equal copy.
            for (int i = 0; i < lists.Length; i++)
            {
                Assert.Equal(1, first[i].Count);
                Assert.Same(first[i], HttpRuntime.Cache[keys[i]]);
                Assert.Same(first[i], lists[i]());
            }

            // A filter or a top that differs asks the database again.
            Assert.Equal(2, new BLL.Music().GetModelListByCache(0, "Language=70").Count);
            // Top 6 makes a new key, and the chart now has InTop=0, so the fresh list is empty.
            Assert.Empty(new BLL.BangList().GetModelListByCache(6, " BangListID=701 AND InTop=1"));
            // A chart cached by its ID and a list of as many charts keep apart.
            Assert.Equal("Cached chart", new BLL.BangList().GetModelByCache(chart).BangListName);
            // The chart ID is also passed as the top of a list. That list must come from its own
            // key, not from the single chart cached under the same number.
            Assert.NotEmpty(new BLL.BangList().GetModelListByCache(chart, ""));
        }

        [Fact]
        public void MusicAndSpecialLists_FillTheirSingerBySingerID()
        {
            new BLL.SingerType().Add(new Model.SingerType { SingerTypeID = 80, SingerTypeName = "内地女歌手" });
            AddSinger(801, "王菲", 80);
            Sql("insert into Music(MusicID,MusicName,SingerID,SpecialID,CreateDate) values (801,'红豆',801,80,GETDATE())");
            // Song 802 has SingerID 0, which matches no singer, so its Singer must stay null.
            Sql("insert into Music(MusicID,MusicName,SingerID,SpecialID,CreateDate) values (802,'Unknown',0,80,GETDATE())");
            new BLL.Special().Add(new Model.Special { SpecialID = 801, SpecialName = "唱游", SingerID = 801, Language = 80, CreateDate = DateTime.Now });

            // Ordering by MusicID puts 801 first, with its singer and that singer's type, and 802
            // second.
            var songs = new BLL.Music().GetModelList(0, "SpecialID=80 Order By MusicID");
            Assert.Equal("王菲", songs[0].Singer.SingerName);
            Assert.Equal("内地女歌手", songs[0].Singer.SingerType.SingerTypeName);
            Assert.Null(songs[1].Singer);
            // The Special list query uses the alias a, so its filter names a.Language.
            Assert.Equal("王菲", new BLL.Special().GetModelList(0, "a.Language=80").Single().Singer.SingerName);
        }

        [Fact]
        public void DalSinger_GetMaxIdIsOneOnAnEmptyTableElseMaxPlusOne()
        {
            DAL.Singer dal = new DAL.Singer();
            // Empties the Singer table: GetMaxId then gives 1. After one insert it gives Add's
            // return value plus one.
            Sql("delete Singer");
            Assert.Equal(1, dal.GetMaxId());
            int id = AddSinger(1001, "张学友", 10);
            Assert.Equal(id + 1, dal.GetMaxId());
        }
    }
}
