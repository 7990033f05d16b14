// Stand-in for Microsoft SQL Server: the TDS tokens of its replies (login acknowledgement, environment
// changes, errors, result sets, DONE). Result columns are int, bigint, float, datetime, nvarchar(max) or
// varbinary(max), chosen from the SQLite column's declared type and the values it holds.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SAPbobsCOM;

namespace SqlServer
{
    internal class TokenWriter
    {
        private static readonly DateTime Epoch = new DateTime(1900, 1, 1);

        /// <summary>SQL_Latin1_General_CP1_CI_AS.</summary>
        private static readonly byte[] CollationBytes = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly MemoryStream _data = new MemoryStream();

        private enum Kind
        {
            Int,
            BigInt,
            Float,
            DateTime,
            Binary,
            Text,
        }

        public byte[] ToArray()
        {
            return _data.ToArray();
        }

        public void Byte(int value)
        {
            _data.WriteByte((byte)value);
        }

        public void Bytes(byte[] bytes)
        {
            _data.Write(bytes, 0, bytes.Length);
        }

        private void UShort(int value)
        {
            Byte(value);
            Byte(value >> 8);
        }

        private void Int(int value)
        {
            Bytes(BitConverter.GetBytes(value));
        }

        private void Long(long value)
        {
            Bytes(BitConverter.GetBytes(value));
        }

        /// <summary>B_VARCHAR: length in characters as one byte, then UCS-2.</summary>
        private void BText(string text)
        {
            Byte(text.Length);
            Bytes(Encoding.Unicode.GetBytes(text));
        }

        /// <summary>A token whose body follows its two-byte length.</summary>
        private void Sized(int token, Action<TokenWriter> fill)
        {
            var body = new TokenWriter();
            fill(body);
            var bytes = body.ToArray();
            Byte(token);
            UShort(bytes.Length);
            Bytes(bytes);
        }

        /// <summary>LOGINACK: SQL interface, TDS 7.4, server 11.0.</summary>
        public void LoginAck()
        {
            Sized(0xAD, t =>
            {
                t.Byte(1);
                t.Bytes(new byte[] { 0x74, 0, 0, 4 });
                t.BText("Microsoft SQL Server");
                // This stub always acknowledges TDS 7.4 and server version 11.0, whatever the
                // client asked for; a real SQL Server reports its own version and the TDS version
                // agreed with the client.
                t.Bytes(new byte[] { 11, 0, 0x0C, 0x38 });
            });
        }

        /// <summary>ENVCHANGE of a text value (1: database).</summary>
        public void EnvChange(int type, string value, string old)
        {
            Sized(0xE3, t =>
            {
                t.Byte(type);
                t.BText(value);
                t.BText(old);
            });
        }

        /// <summary>ENVCHANGE of the collation: the client encodes varchar parameters in its code page.</summary>
        public void Collation()
        {
            Sized(0xE3, t =>
            {
                t.Byte(7);
                t.Byte(CollationBytes.Length);
                t.Bytes(CollationBytes);
                t.Byte(0);
            });
        }

        public void Error(int number, int severity, string message)
        {
            message = message.Length > 4000 ? message.Substring(0, 4000) : message;
            Sized(0xAA, t =>
            {
                t.Int(number);
                t.Byte(1);
                t.Byte(severity);
                t.UShort(message.Length);
                t.Bytes(Encoding.Unicode.GetBytes(message));
                // The server name is fixed as STANDIN, the procedure name is empty and the line
                // number is always 1 (state always 1 above), where a real SQL Server sends its own
                // name and the line of the batch that raised the error.
                t.BText("STANDIN");
                t.BText(string.Empty);
                t.Int(1);
            });
        }

        /// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF): status, command, row count.</summary>
        public void Done(int token, int status, int command, long count)
        {
            Byte(token);
            UShort(status);
            UShort(command);
            Long(count);
        }

        public void ReturnStatus(int value)
        {
            Byte(0x79);
            Int(value);
        }

        /// <summary>COLMETADATA, then a ROW per row.</summary>
        public void Result(QueryResult result)
        {
            // A real SQL Server describes each column by its declared type, such as nvarchar(50)
            // or decimal; this stub only ever sends int, bigint, float, datetime, nvarchar(max) or
            // varbinary(max), so a column may come back as nvarchar(max) where the server would
            // send a number or a date.
            var kinds = Enumerable.Range(0, result.Names.Count).Select(i => KindOf(result, i)).ToArray();
            Byte(0x81);
            UShort(kinds.Length);
            for (var i = 0; i < kinds.Length; i++)
            {
                Int(0);
                UShort(1);
                switch (kinds[i])
                {
                    case Kind.Int:
                    case Kind.BigInt:
                        Byte(0x26);
                        Byte(kinds[i] == Kind.Int ? 4 : 8);
                        break;
                    case Kind.Float:
                        Byte(0x6D);
                        Byte(8);
                        break;
                    case Kind.DateTime:
                        Byte(0x6F);
                        Byte(8);
                        break;
                    case Kind.Binary:
                        Byte(0xA5);
                        UShort(0xFFFF);
                        break;
                    default:
                        Byte(0xE7);
                        UShort(0xFFFF);
                        Bytes(CollationBytes);
                        break;
                }
                var name = result.Names[i];
                BText(name.Length > 128 ? name.Substring(0, 128) : name);
            }
            foreach (var row in result.Rows)
            {
                Byte(0xD1);
                for (var i = 0; i < kinds.Length; i++) Value(kinds[i], row[i]);
            }
        }

        private void Value(Kind kind, object value)
        {
            var isNull = value == null || value is DBNull;
            if (isNull && kind != Kind.Binary && kind != Kind.Text)
            {
                Byte(0);
                return;
            }
            switch (kind)
            {
                case Kind.Int:
                    Byte(4);
                    Int(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                    break;
                case Kind.BigInt:
                    Byte(8);
                    Long(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    break;
                case Kind.Float:
                    Byte(8);
                    Bytes(BitConverter.GetBytes(Convert.ToDouble(value, CultureInfo.InvariantCulture)));
                    break;
                case Kind.DateTime:
                    var date = TsqlFunctions.Date(value).Value;
                    Byte(8);
                    Int((date.Date - Epoch).Days);
                    Int((int)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                case Kind.Binary:
                    Plp(isNull ? null : (byte[])value);
                    break;
                default:
                    Plp(isNull ? null : Encoding.Unicode.GetBytes(value is DateTime d
                        ? d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                        : Convert.ToString(value, CultureInfo.InvariantCulture)));
                    break;
            }
        }

        /// <summary>A (max) value: its length, one chunk, the closing empty chunk; NULL as length -1.</summary>
        private void Plp(byte[] bytes)
        {
            if (bytes == null)
            {
                Long(-1);
                return;
            }
            Long(bytes.Length);
            if (bytes.Length > 0)
            {
                Int(bytes.Length);
                Bytes(bytes);
            }
            Int(0);
        }

        /// <summary>
        /// The column's type from its declared type, else from its values; SQLite keeps any value in any column,
        /// so a value the type can't hold makes the column text.
        /// </summary>
        private static Kind KindOf(QueryResult result, int column)
        {
            var declared = result.DeclaredTypes[column];
            var values = result.Rows.Select(r => r[column]).Where(v => v != null && !(v is DBNull)).ToList();
            Func<object, bool> isInteger = v => v is long || v is int || v is short || v is byte || v is bool;
            Func<object, bool> isNumber = v => isInteger(v) || v is double || v is float || v is decimal;
            if (declared.Contains("DATE") || declared.Contains("TIME"))
            {
                return values.All(v => TsqlFunctions.Date(v) != null) ? Kind.DateTime : Kind.Text;
            }
            if (declared.Contains("BINARY") || declared.Contains("BLOB") || declared.Contains("IMAGE") || (declared.Length == 0 && values.Count > 0 && values.All(v => v is byte[])))
            {
                return values.All(v => v is byte[]) ? Kind.Binary : Kind.Text;
            }
            var numeric = declared.Length == 0 ? values.Count > 0 && values.All(isNumber)
                : new[] { "INT", "REAL", "FLOA", "DOUB", "NUMERIC", "DECIMAL", "MONEY", "BIT" }.Any(declared.Contains);
            if (!numeric || !values.All(isNumber)) return Kind.Text;
            if ((declared.Contains("INT") || declared.Contains("BIT") || declared.Length == 0) && values.All(isInteger))
            {
                return !declared.Contains("BIGINT") && values.All(v => Convert.ToInt64(v, CultureInfo.InvariantCulture) >= int.MinValue && Convert.ToInt64(v, CultureInfo.InvariantCulture) <= int.MaxValue)
                    ? Kind.Int
                    : Kind.BigInt;
            }
            return Kind.Float;
        }
    }
}
