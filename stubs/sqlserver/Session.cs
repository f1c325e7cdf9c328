// SQL Server stand-in: one client connection, TDS messages in, responses out, statements run on SQLite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
	public class Session
	{
		const int Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
		const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, SelectCommand = 0xC1;
		const int PacketSize = 4096; // TDS's default: the login announces no other

		readonly TcpClient client;
		readonly NetworkStream stream;
		readonly int spid;
		byte packetId;
		SqliteConnection database;

		public Session(TcpClient client, int spid)
		{
			this.client = client;
			this.spid = spid;
			client.NoDelay = true;
			stream = client.GetStream();
		}

		public void Run()
		{
			try
			{
				byte type, status;
				for (byte[] data = Receive(out type, out status); ; data = Receive(out type, out status))
				{
					TdsWriter response = new TdsWriter();
					// A pooled connection's next request asks for a reset: acknowledge it (no session state is kept).
					if ((status & 0x18) != 0)
						response.Bytes(new byte[] { 0xE3, 3, 0, 18, 0, 0 });
					if (type == 0x12)
						PreLogin(response);
					else if (type == 0x10)
						Login(data, response);
					else if (database == null || (type != 0x01 && type != 0x03))
					{
						// Once logged in, this stub takes only SQL batches and RPCs and answers
						// any other message type with an error, unlike SQL Server, which also
						// takes attention signals.
						response.Error("The SQL Server stand-in does not take TDS messages of type " + type + " here.", 16);
						response.Done(Done, DoneError, 0, 0);
					}
					else if (type == 0x01)
						Batch(data, response);
					else
						Rpc(data, response);
					Send(response.Stream.ToArray());
				}
			}
			catch (Exception e) when (e is IOException || e is SocketException)
			{
			}
			finally
			{
				if (database != null)
					database.Dispose();
				client.Close();
			}
		}

		// A message: its packets up to the one marked end-of-message.
		byte[] Receive(out byte type, out byte status)
		{
			MemoryStream message = new MemoryStream();
			byte[] header = new byte[8];
			stream.ReadExactly(header);
			type = header[0];
			status = header[1];
			while (true)
			{
				byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
				stream.ReadExactly(body);
				message.Write(body, 0, body.Length);
				if ((header[1] & 1) != 0)
					return message.ToArray();
				stream.ReadExactly(header);
			}
		}

		void Send(byte[] payload)
		{
			MemoryStream packets = new MemoryStream();
			int offset = 0;
			do
			{
				int length = Math.Min(PacketSize - 8, payload.Length - offset);
				bool last = offset + length == payload.Length;
				packets.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), (byte)(spid >> 8), (byte)spid, ++packetId, 0 });
				packets.Write(payload, offset, length);
				offset += length;
			}
			while (offset < payload.Length);
			packets.WriteTo(stream);
		}

		static void PreLogin(TdsWriter response)
		{
			// Options (token, offset, length): VERSION, ENCRYPTION, INSTOPT, MARS; then their data.
			response.Bytes(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF });
			response.Bytes(new byte[] { 11, 0, 0, 0, 0, 0 });
			response.U8(2); // ENCRYPT_NOT_SUP
			response.U8(0);
			response.U8(0);
		}

		// LOGIN7: any user and password; AttachDbFilename names the SQLite file.
		void Login(byte[] data, TdsWriter response)
		{
			// Neither login name nor password is read, so every login succeeds once the file
			// opens, whereas SQL Server authenticates them.
			TdsReader login = new TdsReader(data, 4);
			uint version = login.U32();
			login.Position = 82;
			string file = Encoding.Unicode.GetString(data, login.U16(), 2 * login.U16());
			try
			{
				if (file.Length == 0)
					throw new InvalidOperationException("AttachDbFilename is missing from the connection string.");
				database = Program.OpenDatabase(file);
			}
			catch (Exception e)
			{
				response.Error("Cannot open the database file '" + file + "': " + e.Message, 14);
				response.Done(Done, DoneError, 0, 0);
				return;
			}
			response.Bytes(new byte[] { 0xE3, 8, 0, 7, 5 });
			response.Bytes(TdsType.Collation);
			response.U8(0);
			const string program = "Microsoft SQL Server";
			response.U8(0xAD);
			response.U16(1 + 4 + 1 + 2 * program.Length + 4);
			response.U8(1);
			// LOGINACK echoes the TDS version the client asked for, where SQL Server answers with
			// the version it settles on.
			response.Bytes(new byte[] { (byte)(version >> 24), (byte)(version >> 16), (byte)(version >> 8), (byte)version });
			response.BVarChar(program);
			response.Bytes(new byte[] { 11, 0, 0, 0 });
			response.Done(Done, 0, 0, 0);
		}

		static TdsReader AfterHeaders(byte[] data)
		{
			TdsReader reader = new TdsReader(data, 0);
			reader.Position = (int)reader.U32();
			return reader;
		}

		void Batch(byte[] data, TdsWriter response)
		{
			TdsReader reader = AfterHeaders(data);
			string sql = Encoding.Unicode.GetString(data, reader.Position, data.Length - reader.Position);
			Execute(sql, new List<SqliteParameter>(), response, false);
		}

		// An RPC: SqlCommand sends its parameterized commands as sp_executesql (statement, declarations, parameters).
		void Rpc(byte[] data, TdsWriter response)
		{
			string sql = null;
			List<SqliteParameter> parameters = new List<SqliteParameter>();
			try
			{
				TdsReader reader = AfterHeaders(data);
				if (reader.U16() != 0xFFFF || reader.U16() != 10)
					throw new NotSupportedException("The SQL Server stand-in runs no procedure but sp_executesql (procedure ID 10).");
				reader.U16();
				for (int i = 0; !reader.AtEnd; i++)
				{
					string name = reader.Chars(reader.U8());
					reader.U8();
					object value = reader.Value();
					if (i == 0)
						sql = (string)value;
					else if (i > 1)
						parameters.Add(new SqliteParameter(name, value ?? DBNull.Value));
				}
			}
			catch (Exception e) when (!(e is IOException))
			{
				response.Error(e.Message, 16);
				response.Done(DoneProc, DoneError, 0, 0);
				return;
			}
			Execute(sql, parameters, response, true);
		}

		// Runs the statements on SQLite: each result set as COLMETADATA, ROWs and a DONE; the row count of
		// INSERT, UPDATE and DELETE in the final DONE; an error as an ERROR token (SqlException on the client).
		void Execute(string sql, List<SqliteParameter> parameters, TdsWriter response, bool rpc)
		{
			long mark = response.Stream.Length;
			int affected = -1;
			string error = null;
			lock (Program.Gate)
			{
				try
				{
					using (SqliteCommand command = database.CreateCommand())
					{
						command.CommandText = Program.Translate(sql);
						command.Parameters.AddRange(parameters);
						using (SqliteDataReader reader = command.ExecuteReader())
						{
							do
							{
								if (reader.FieldCount == 0)
									continue;
								mark = response.Stream.Length;
								Column[] columns = new Column[reader.FieldCount];
								for (int i = 0; i < columns.Length; i++)
									columns[i] = Column.From(reader, i);
								response.ColumnMetadata(columns);
								long rows = 0;
								for (; reader.Read(); rows++)
									response.Row(columns, reader);
								response.Done(rpc ? DoneInProc : Done, DoneMore | DoneCount, SelectCommand, rows);
							}
							while (reader.NextResult());
							affected = reader.RecordsAffected;
						}
					}
				}
				catch (Exception e)
				{
					response.Stream.SetLength(mark);
					error = e.Message;
				}
			}
			if (error != null)
				response.Error(error, 16);
			int status = (error != null ? DoneError : 0) | (affected >= 0 ? DoneCount : 0);
			if (!rpc)
			{
				response.Done(Done, status, 0, Math.Max(affected, 0));
				return;
			}
			if (affected >= 0)
				response.Done(DoneInProc, DoneMore | DoneCount, 0, affected);
			response.U8(0x79);
			response.U32(0);
			response.Done(DoneProc, error != null ? DoneError : 0, 0, 0);
		}
	}
}
