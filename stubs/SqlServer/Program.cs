namespace SqlServer { static class Program { static void Main() {} } }
