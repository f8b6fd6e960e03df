<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="MyMusic.Install.Default" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>MyMusic 安装</title>
</head>
<body>
<form id="form1" runat="server">
<% if (nStep == 0) { %>
<h3>第一步：欢迎使用 MyMusic 安装向导</h3>
<p><a href="Default.aspx?step=1">下一步</a></p>
<% } else if (nStep == 1) { %>
<h3>第二步：安装须知</h3>
<p>请先建好 SQL Server 数据库，并允许本站改写 web.config。</p>
<p><a href="Default.aspx?step=2">下一步</a></p>
<% } else if (nStep == 2) { %>
<h3>第三步：数据库与管理员</h3>
<input type="hidden" name="action" value="install" />
<table>
<tr><td>数据库服务器</td><td><input type="text" name="dbhost" value="127.0.0.1" /></td></tr>
<tr><td>数据库名</td><td><input type="text" name="dbname" value="MyMusic" /></td></tr>
<tr><td>数据库用户</td><td><input type="text" name="dbuser" value="sa" /></td></tr>
<tr><td>数据库密码</td><td><input type="password" name="dbpw" /></td></tr>
<tr><td>管理员帐号</td><td><input type="text" name="username" /></td></tr>
<tr><td>管理员密码</td><td><input type="password" name="password1" /></td></tr>
<tr><td>确认密码</td><td><input type="password" name="password2" /></td></tr>
</table>
<input type="submit" value="下一步" />
<% } else if (nStep == 3) { %>
<h3>第四步：写入初始数据</h3>
<p><%= nProssStr %></p>
<p><a href="Default.aspx?step=4">完成安装</a></p>
<% } else if (nStep == 4) { %>
<h3>安装完成</h3>
<p><a href="../Default.aspx">首页</a> <a href="../ManageMent/Login.html">管理登录</a></p>
<% } else { %>
<h3>系统已安装</h3>
<p><a href="../Default.aspx">首页</a></p>
<% } %>
</form>
</body>
</html>
