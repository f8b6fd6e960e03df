-- MyMusic 数据库结构 (SQL Server)
CREATE TABLE [Manager] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[ManagerName] nvarchar(50) NOT NULL,
	[PassWord] nvarchar(50) NOT NULL,
	[LastLogin] datetime NULL,
	[LastIP] nvarchar(50) NULL,
	[CreateDate] datetime NULL DEFAULT GETDATE()
)
GO
CREATE TABLE [SingerType] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[SingerTypeID] int NULL,
	[SingerTypeName] nvarchar(50) NULL,
	[SortNum] int NULL DEFAULT 0
)
GO
CREATE TABLE [Singer] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[SingerID] int NULL,
	[SingerName] nvarchar(50) NULL,
	[SingerEnName] nvarchar(50) NULL,
	[SingerPhoto] nvarchar(200) NULL,
	[DefaultCode] nvarchar(10) NULL,
	[SingerTypeID] int NULL,
	[ShowNum] int NULL DEFAULT 0,
	[Buck] int NULL DEFAULT 0,
	[Hold] int NULL DEFAULT 0,
	[Remark] ntext NULL,
	[CreateDate] datetime NULL DEFAULT GETDATE()
)
GO
CREATE TABLE [Special] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[SpecialID] int NULL,
	[SpecialName] nvarchar(100) NULL,
	[SpecialPhoto] nvarchar(200) NULL,
	[SpecialStyle] nvarchar(50) NULL,
	[SingerID] int NULL,
	[SingerTypeID] int NULL,
	[IssuingDate] datetime NULL,
	[Issue] nvarchar(100) NULL,
	[ShowNum] int NULL DEFAULT 0,
	[Remark] ntext NULL,
	[Language] int NULL DEFAULT 0,
	[CreateDate] datetime NULL DEFAULT GETDATE()
)
GO
CREATE TABLE [Music] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[MusicID] int NULL,
	[MusicName] nvarchar(100) NULL,
	[PinYinName] nvarchar(100) NULL,
	[DefaultCode] nvarchar(10) NULL,
	[HostID] int NULL,
	[CodeType] nvarchar(20) NULL,
	[FileName] nvarchar(200) NULL,
	[SingerID] int NULL,
	[SingerTypeID] int NULL,
	[SpecialID] int NULL,
	[Language] int NULL DEFAULT 0,
	[ShowNum] int NULL DEFAULT 0,
	[PlayUrl] nvarchar(500) NULL,
	[LrcContent] ntext NULL,
	[TextContent] ntext NULL,
	[IsLocal] bit NULL DEFAULT 0,
	[CreateDate] datetime NULL DEFAULT GETDATE()
)
GO
CREATE TABLE [BangList] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[BangListID] int NULL,
	[BangListName] nvarchar(50) NULL,
	[InTop] bit NULL DEFAULT 0,
	[CreateDate] datetime NULL DEFAULT GETDATE()
)
GO
CREATE TABLE [MusicForBang] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[MfbID] int NULL,
	[MusicID] int NULL,
	[BangListID] int NULL,
	[CreateDate] datetime NULL DEFAULT GETDATE()
)
GO
CREATE TABLE [Comment] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[CommentID] int NULL,
	[CommentContent] ntext NULL,
	[ObjID] int NULL,
	[ObjType] int NULL,
	[IPAdress] nvarchar(50) NULL,
	[CreateDate] datetime NULL DEFAULT GETDATE()
)
GO
CREATE TABLE [Vote] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[ObjID] int NULL,
	[ObjType] int NULL,
	[IPAdress] nvarchar(50) NULL,
	[Action] int NULL,
	[CreateDate] datetime NULL DEFAULT GETDATE()
)
GO
CREATE TABLE [Host] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[HostID] int NULL,
	[HostIP] nvarchar(50) NULL,
	[Domain] nvarchar(200) NULL,
	[IsUse] bit NULL DEFAULT 0,
	[CreateDate] datetime NULL DEFAULT GETDATE()
)
GO
CREATE TABLE [SiteLink] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[LinkID] int NULL,
	[SiteName] nvarchar(100) NULL,
	[SiteDomian] nvarchar(200) NULL,
	[CreateDate] datetime NULL DEFAULT GETDATE()
)
GO
CREATE TABLE [CommendObj] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[ObjID] int NULL,
	[ObjType] int NULL,
	[Language] int NULL DEFAULT 0,
	[CreateDate] datetime NULL DEFAULT GETDATE()
)
GO
CREATE TABLE [Log] (
	[ID] int IDENTITY(1,1) PRIMARY KEY,
	[Action] nvarchar(100) NULL,
	[Result] nvarchar(50) NULL,
	[UserName] nvarchar(50) NULL,
	[Remark] nvarchar(500) NULL,
	[CreateDate] datetime NULL DEFAULT GETDATE()
)
GO
-- 分页存储过程: 返回 @tbname 中满足 @Where 的第 @PageCurrent 页 (@PageSize 条), 列为 @FieldShow, 按 @FieldOrder 排序
CREATE PROCEDURE sp_PageView
	@tbname nvarchar(100),
	@FieldKey nvarchar(100),
	@PageCurrent int,
	@PageSize int,
	@FieldShow nvarchar(2000),
	@FieldOrder nvarchar(200),
	@Where nvarchar(2000),
	@RecordCount int = 0
AS
BEGIN
	SET NOCOUNT ON;
	EXEC('SELECT ' + @FieldShow + ' FROM ' + @tbname + ' WHERE ' + @Where + ' ORDER BY ' + @FieldOrder
		+ ' OFFSET ' + CAST(CASE WHEN @PageCurrent > 1 THEN (@PageCurrent - 1) * @PageSize ELSE 0 END AS nvarchar(20))
		+ ' ROWS FETCH NEXT ' + CAST(@PageSize AS nvarchar(20)) + ' ROWS ONLY');
END
GO
