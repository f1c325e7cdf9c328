// SQL Server stand-in: the TDS data formats, reading requests and parameter values, writing tokens and row values.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
	// Reads the little-endian fields of a request.
	public class TdsReader
	{
		readonly byte[] data;
		public int Position;

		public TdsReader(byte[] data, int position)
		{
			this.data = data;
			Position = position;
		}

		public bool AtEnd { get { return Position >= data.Length; } }
		public byte U8() { return data[Position++]; }
		public ushort U16() { ushort v = BitConverter.ToUInt16(data, Position); Position += 2; return v; }
		public uint U32() { uint v = BitConverter.ToUInt32(data, Position); Position += 4; return v; }
		public ulong U64() { ulong v = BitConverter.ToUInt64(data, Position); Position += 8; return v; }
		public string Chars(int count) { return Encoding.Unicode.GetString(Bytes(count * 2)); }

		public byte[] Bytes(int count)
		{
			byte[] v = new byte[count];
			Array.Copy(data, Position, v, 0, count);
			Position += count;
			return v;
		}

		// A partially length-prefixed value (the max types): total length, then chunks up to a zero chunk.
		public byte[] Plp()
		{
			if (U64() == ulong.MaxValue)
				return null;
			MemoryStream value = new MemoryStream();
			for (uint chunk = U32(); chunk != 0; chunk = U32())
				value.Write(Bytes((int)chunk), 0, (int)chunk);
			return value.ToArray();
		}

		// One RPC parameter value (TYPE_INFO and data), as the value stored in SQLite.
		public object Value()
		{
			byte type = U8();
			switch (type)
			{
				case TdsType.Guid:
					U8();
					if (U8() == 0)
						return null;
					return new Guid(Bytes(16)).ToString();
				case TdsType.NVarChar:
				case TdsType.VarChar:
					int max = U16();
					Position += 5;
					byte[] bytes;
					if (max == 0xFFFF)
						bytes = Plp();
					else
					{
						int size = U16();
						bytes = size == 0xFFFF ? null : Bytes(size);
					}
					return Decode(type, bytes);
				case TdsType.Image:
					U32();
					int count = (int)U32();
					return count == -1 ? null : Bytes(count);
				// Only uniqueidentifier, nvarchar, varchar and image parameters are read here; SQL
				// Server takes parameters of every TDS type.
				default:
					throw new NotSupportedException("The SQL Server stand-in does not take parameters of TDS type 0x" + type.ToString("X2") + ".");
			}
		}

		static object Decode(byte type, byte[] bytes)
		{
			if (bytes == null)
				return null;
			return type == TdsType.NVarChar ? Encoding.Unicode.GetString(bytes) : TdsType.Ansi.GetString(bytes);
		}
	}

	// Builds the tokens of a response.
	public class TdsWriter
	{
		public readonly MemoryStream Stream = new MemoryStream();

		public void U8(int v) { Stream.WriteByte((byte)v); }
		public void U16(int v) { Bytes(BitConverter.GetBytes((ushort)v)); }
		public void U32(long v) { Bytes(BitConverter.GetBytes((uint)v)); }
		public void U64(long v) { Bytes(BitConverter.GetBytes(v)); }
		public void Bytes(byte[] v) { Stream.Write(v, 0, v.Length); }
		public void BVarChar(string v) { U8(v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }
		public void UsVarChar(string v) { U16(v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }

		public void Done(int token, int status, int command, long count)
		{
			U8(token);
			U16(status);
			U16(command);
			U64(count);
		}

		public void Error(string message, int severity)
		{
			U8(0xAA);
			U16(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 1 + 4);
			U32(50000);
			U8(1);
			U8(severity);
			UsVarChar(message);
			BVarChar("");
			BVarChar("");
			U32(1);
		}

		// COLMETADATA: each column's type and name; strings are all sent as the max types.
		public void ColumnMetadata(Column[] columns)
		{
			U8(0x81);
			U16(columns.Length);
			foreach (Column column in columns)
			{
				U32(0);
				U16(1);
				U8(column.Type);
				if (column.Type == TdsType.NVarChar || column.Type == TdsType.VarChar)
				{
					U16(0xFFFF);
					Bytes(TdsType.Collation);
				}
				else if (column.Type == TdsType.Image)
				{
					U32(int.MaxValue);
					U8(0);
				}
				else
					U8(column.Type == TdsType.Guid ? 16 : 8);
				BVarChar(column.Name);
			}
		}

		// ROW: the current row of the reader in the columns' types.
		public void Row(Column[] columns, SqliteDataReader reader)
		{
			U8(0xD1);
			for (int i = 0; i < columns.Length; i++)
			{
				Column column = columns[i];
				object value = reader.IsDBNull(i) ? null : reader.GetValue(i);
				if (value == null)
				{
					if (column.Type == TdsType.NVarChar || column.Type == TdsType.VarChar)
						U64(-1);
					else
						U8(0);
					continue;
				}
				switch (column.Type)
				{
					case TdsType.Guid:
						U8(16);
						Bytes(Guid.Parse(value.ToString()).ToByteArray());
						break;
					case TdsType.DateTimeN:
						DateTime time = DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
						int days = (time.Date - TdsType.Epoch).Days;
						long ticks = (long)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3);
						if (ticks == 300L * 86400)
						{
							days++;
							ticks = 0;
						}
						U8(8);
						U32(days);
						U32(ticks);
						break;
					case TdsType.Image:
						byte[] blob = (byte[])value;
						U8(16);
						Bytes(new byte[16 + 8]);
						U32(blob.Length);
						Bytes(blob);
						break;
					default:
						string text = Convert.ToString(value, CultureInfo.InvariantCulture);
						byte[] bytes = column.Type == TdsType.NVarChar ? Encoding.Unicode.GetBytes(text) : TdsType.Ansi.GetBytes(text);
						U64(bytes.Length);
						if (bytes.Length > 0)
						{
							U32(bytes.Length);
							Bytes(bytes);
						}
						U32(0);
						break;
				}
			}
		}
	}

	// A result column: its name and TDS type.
	public class Column
	{
		public string Name;
		public byte Type;

		// From the column's declared type (Microsoft.Data.Sqlite gives it without a length).
		public static Column From(SqliteDataReader reader, int i)
		{
			Column column = new Column { Name = reader.GetName(i) };
			switch (reader.GetDataTypeName(i).ToLowerInvariant())
			{
				case "uniqueidentifier": column.Type = TdsType.Guid; break;
				case "datetime": column.Type = TdsType.DateTimeN; break;
				case "image": column.Type = TdsType.Image; break;
				case "varchar": column.Type = TdsType.VarChar; break;
				// Any other declared type, integers included, goes out as nvarchar text, where SQL
				// Server would send the column in its own type.
				default: column.Type = TdsType.NVarChar; break;
			}
			return column;
		}
	}

	public static class TdsType
	{
		public const byte Guid = 0x24, DateTimeN = 0x6F, NVarChar = 0xE7, VarChar = 0xA7, Image = 0x22;

		// Latin1_General, case-insensitive (LCID 0x409, sort id 52): code page 1252.
		public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
		public static readonly Encoding Ansi = CodePagesEncodingProvider.Instance.GetEncoding(1252);
		public static readonly DateTime Epoch = new DateTime(1900, 1, 1);
	}
}
