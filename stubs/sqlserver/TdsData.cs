// The TDS data formats of the stand-in: reading requests and parameter values, writing tokens and row values.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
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
				case TdsType.IntN:
				case TdsType.BitN:
				case TdsType.FloatN:
				case TdsType.DateTimeN:
					U8();
					int length = U8();
					if (length == 0)
						return null;
					if (type == TdsType.Guid)
						return new Guid(Bytes(16)).ToString();
					if (type == TdsType.FloatN)
						return length == 4 ? BitConverter.ToSingle(Bytes(4), 0) : BitConverter.ToDouble(Bytes(8), 0);
					if (type == TdsType.DateTimeN)
						return length == 4 ? TdsType.Text(TdsType.Epoch.AddDays(U16()).AddMinutes(U16()))
							: TdsType.Text(TdsType.Epoch.AddDays((int)U32()).AddMilliseconds(Math.Round(U32() / 0.3)));
					long integer = length == 1 ? U8() : length == 2 ? (short)U16() : length == 4 ? (int)U32() : (long)U64();
					return type == TdsType.BitN ? (integer != 0 ? 1L : 0L) : integer;
				case TdsType.NVarChar:
				case TdsType.NChar:
				case TdsType.VarChar:
				case TdsType.Char:
				case TdsType.VarBinary:
				case TdsType.Binary:
					int max = U16();
					if (type != TdsType.VarBinary && type != TdsType.Binary)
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
				case TdsType.NText:
				case TdsType.Text_:
				case TdsType.Image:
					U32();
					if (type != TdsType.Image)
						Position += 5;
					int count = (int)U32();
					return Decode(type, count == -1 ? null : Bytes(count));
				default:
					throw new NotSupportedException("The SQL Server stand-in does not take parameters of TDS type 0x" + type.ToString("X2") + ".");
			}
		}

		static object Decode(byte type, byte[] bytes)
		{
			if (bytes == null)
				return null;
			if (type == TdsType.NVarChar || type == TdsType.NChar || type == TdsType.NText)
				return Encoding.Unicode.GetString(bytes);
			if (type == TdsType.VarChar || type == TdsType.Char || type == TdsType.Text_)
				return TdsType.Ansi.GetString(bytes);
			return bytes;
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

		public void EnvChange(int type, string newValue, string oldValue)
		{
			U8(0xE3);
			U16(3 + 2 * (newValue.Length + oldValue.Length));
			U8(type);
			BVarChar(newValue);
			BVarChar(oldValue);
		}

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

		// COLMETADATA: each column's type and name.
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
					U16(column.Size);
					Bytes(TdsType.Collation);
				}
				else if (column.Type == TdsType.Image)
				{
					U32(int.MaxValue);
					U8(0);
				}
				else
					U8(column.Size);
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
				bool plp = column.Size == 0xFFFF;
				if (value == null)
				{
					if (plp)
						U64(-1);
					else if (column.Type == TdsType.NVarChar || column.Type == TdsType.VarChar)
						U16(0xFFFF);
					else
						U8(0);
					continue;
				}
				switch (column.Type)
				{
					case TdsType.Guid:
						U8(16);
						Bytes((value as byte[] ?? Guid.Parse(value.ToString()).ToByteArray()));
						break;
					case TdsType.IntN:
						U8(column.Size);
						Bytes(column.Size == 4 ? BitConverter.GetBytes(Convert.ToInt32(value)) : BitConverter.GetBytes(Convert.ToInt64(value)));
						break;
					case TdsType.BitN:
						U8(1);
						U8(Convert.ToBoolean(value) ? 1 : 0);
						break;
					case TdsType.FloatN:
						U8(8);
						Bytes(BitConverter.GetBytes(Convert.ToDouble(value)));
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
						byte[] blob = value as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
						U8(16);
						Bytes(new byte[16 + 8]);
						U32(blob.Length);
						Bytes(blob);
						break;
					default:
						string text = Convert.ToString(value, CultureInfo.InvariantCulture);
						byte[] bytes = column.Type == TdsType.NVarChar ? Encoding.Unicode.GetBytes(text) : TdsType.Ansi.GetBytes(text);
						if (plp)
						{
							U64(bytes.Length);
							if (bytes.Length > 0)
							{
								U32(bytes.Length);
								Bytes(bytes);
							}
							U32(0);
						}
						else
						{
							U16(bytes.Length);
							Bytes(bytes);
						}
						break;
				}
			}
		}
	}

	// A result column: its name, TDS type, and size (bytes for strings, 0xFFFF for the max types).
	public class Column
	{
		public string Name;
		public byte Type;
		public int Size;

		static readonly Regex Declared = new Regex(@"^\s*(\w+)\s*(?:\(\s*(-?\d+))?");

		// From the column's declared type (or, for an expression, the type of its value).
		public static Column From(SqliteDataReader reader, int i)
		{
			Match match = Declared.Match(reader.GetDataTypeName(i) ?? "");
			string type = match.Groups[1].Value.ToLowerInvariant();
			int n = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : -1;
			Column column = new Column { Name = reader.GetName(i) };
			switch (type)
			{
				case "uniqueidentifier": column.Type = TdsType.Guid; column.Size = 16; break;
				case "int": case "smallint": case "tinyint": column.Type = TdsType.IntN; column.Size = 4; break;
				case "integer": case "bigint": column.Type = TdsType.IntN; column.Size = 8; break;
				case "bit": column.Type = TdsType.BitN; column.Size = 1; break;
				case "real": case "float": case "double": column.Type = TdsType.FloatN; column.Size = 8; break;
				case "datetime": case "smalldatetime": case "date": column.Type = TdsType.DateTimeN; column.Size = 8; break;
				case "image": case "varbinary": case "binary": case "blob": column.Type = TdsType.Image; break;
				case "varchar": case "char":
					column.Type = TdsType.VarChar;
					column.Size = n > 0 && n <= 8000 ? n : 0xFFFF;
					break;
				default:
					column.Type = TdsType.NVarChar;
					column.Size = n > 0 && n <= 4000 ? 2 * n : 0xFFFF;
					break;
			}
			return column;
		}
	}

	public static class TdsType
	{
		public const byte Guid = 0x24, IntN = 0x26, BitN = 0x68, FloatN = 0x6D, DateTimeN = 0x6F;
		public const byte NVarChar = 0xE7, NChar = 0xEF, VarChar = 0xA7, Char = 0xAF, VarBinary = 0xA5, Binary = 0xAD;
		public const byte NText = 0x63, Text_ = 0x23, Image = 0x22;

		// Latin1_General, case-insensitive (LCID 0x409, sort id 52): code page 1252.
		public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
		public static readonly Encoding Ansi = CodePagesEncodingProvider.Instance.GetEncoding(1252);
		public static readonly DateTime Epoch = new DateTime(1900, 1, 1);

		// How datetimes are stored: sortable text with milliseconds, as GetDate() gives them.
		public static string Text(DateTime time)
		{
			return time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
		}
	}
}
