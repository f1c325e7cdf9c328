// Stand-in for SQL Server: the database server that the site reaches through System.Data.SqlClient.
// It listens on 127.0.0.1:<port>, speaks enough of SQL Server's wire protocol (TDS 7.x: pre-login
// without encryption, login, SQL batches, sp_executesql RPCs) for the project's statements,
// and runs every statement on SQLite (Microsoft.Data.Sqlite). The login's AttachDbFilename names the
// SQLite file; a missing file is made from the T-SQL script beside it (same name, extension .sql).
// Only the T-SQL that the project uses and SQLite lacks is translated (see Translate).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
	public static class Program
	{
		// Every statement (and the making of a database) runs under this lock.
		public static readonly object Gate = new object();

		public static void Main(string[] args)
		{
			int port = int.Parse(args[0]);
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
			for (int id = 51; ; id++)
			{
				TcpClient client = listener.AcceptTcpClient();
				Session session = new Session(client, id);
				new Thread(session.Run) { IsBackground = true }.Start();
			}
		}

		// Opens the SQLite file, making it from the .sql script beside it when it doesn't exist yet.
		public static SqliteConnection OpenDatabase(string file)
		{
			lock (Gate)
			{
				bool isNew = !File.Exists(file);
				SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";Pooling=False");
				connection.Open();
				try
				{
					Run(connection, "PRAGMA foreign_keys=ON");
					string script = Path.ChangeExtension(file, ".sql");
					if (isNew && File.Exists(script))
					{
						Run(connection, "BEGIN");
						foreach (string batch in Regex.Split(File.ReadAllText(script), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
						{
							if (batch.Trim().Length > 0)
								Run(connection, Translate(batch));
						}
						Run(connection, "COMMIT");
					}
				}
				catch
				{
					connection.Dispose();
					if (isNew)
						File.Delete(file);
					throw;
				}
				return connection;
			}
		}

		static void Run(SqliteConnection connection, string sql)
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = sql;
				command.ExecuteNonQuery();
			}
		}

		static readonly Regex Tokens = new Regex(
			@"(?<str>(?:\bN)?'(?:[^']|'')*')|(?<now>\bGetDate\s*\(\s*\))|(?<insert>\bINSERT\s+(?!INTO\b))|(?<max>\(\s*max\s*\))",
			RegexOptions.IgnoreCase);
		static readonly Regex Top = new Regex(@"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

		// T-SQL to SQLite: N'..' -> '..', GetDate() -> local time with ms, INSERT X -> INSERT INTO X,
		// (max) -> (-1), SELECT TOP n ... -> SELECT ... LIMIT n. String literals are left as they are.
		public static string Translate(string sql)
		{
			sql = Tokens.Replace(sql, m =>
			{
				if (m.Groups["str"].Success)
					return m.Value[0] == '\'' ? m.Value : m.Value.Substring(1);
				if (m.Groups["now"].Success)
					return "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
				if (m.Groups["insert"].Success)
					return "INSERT INTO ";
				return "(-1)";
			});
			return Top.Replace(sql, "SELECT $2 LIMIT $1");
		}
	}
}
