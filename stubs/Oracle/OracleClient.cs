// Stand-in for Oracle's ADO.NET provider (ODP.NET, assembly Oracle.DataAccess, namespace
// Oracle.DataAccess.Client). The project's database here is MariaDB, so nothing creates these
// parameters; the code only tests "parameter is OracleParameter" and sets OracleDbType.Blob.
// Written from those callers: a DbParameter with real property storage and the type enum.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    /// <summary>The provider's column types (the subset a caller may name).</summary>
    public enum OracleDbType
    {
        /// <summary>
        /// The listed members keep ODP.NET's numeric values, but ODP.NET's OracleDbType has more
        /// members than this enum, among them IntervalDS, IntervalYM, TimeStampTZ and TimeStampLTZ.
        /// </summary>
        BFile = 101, Blob = 102, Byte = 103, Char = 104, Clob = 105, Date = 106, Decimal = 107,
        Double = 108, Long = 109, LongRaw = 110, Int16 = 111, Int32 = 112, Int64 = 113,
        NClob = 116, NChar = 117, NVarchar2 = 119, Raw = 120, RefCursor = 121, Single = 122,
        TimeStamp = 123, Varchar2 = 126, XmlType = 127
    }

    /// <summary>A command parameter holding its values; OracleDbType and DbType follow each other.</summary>
    public sealed class OracleParameter : DbParameter
    {
        private OracleDbType oracleDbType = OracleDbType.Varchar2;
        private DbType dbType = DbType.String;
        private bool typeSet;
        private object value;

        /// <summary>
        /// Only three constructors are offered here; ODP.NET's OracleParameter has further
        /// overloads, such as ones taking a size, a direction or a source column, and also members
        /// this stub lacks, such as Clone, Precision, Scale, ArrayBindSize and Status.
        /// </summary>
        public OracleParameter() { }

        public OracleParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public OracleParameter(string parameterName, OracleDbType type)
        {
            ParameterName = parameterName;
            OracleDbType = type;
        }

        public OracleDbType OracleDbType
        {
            get { return oracleDbType; }
            set { oracleDbType = value; dbType = ToDbType(value); typeSet = true; }
        }

        public override DbType DbType
        {
            get { return dbType; }
            set { dbType = value; oracleDbType = ToOracleDbType(value); typeSet = true; }
        }

        public override object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                // Until a type is set explicitly, the type follows the value, as providers do.
                if (!typeSet && value != null && !(value is DBNull))
                {
                    dbType = value is byte[] ? DbType.Binary : InferDbType(value);
                    oracleDbType = ToOracleDbType(dbType);
                }
            }
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = string.Empty;
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = string.Empty;
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        public override void ResetDbType()
        {
            typeSet = false;
            dbType = DbType.String;
            oracleDbType = OracleDbType.Varchar2;
            Value = value;
        }

        private static DbType InferDbType(object v)
        {
            switch (Type.GetTypeCode(v.GetType()))
            {
                case TypeCode.Byte: return DbType.Byte;
                case TypeCode.Int16: return DbType.Int16;
                case TypeCode.Int32: return DbType.Int32;
                case TypeCode.Int64: return DbType.Int64;
                case TypeCode.Single: return DbType.Single;
                case TypeCode.Double: return DbType.Double;
                case TypeCode.Decimal: return DbType.Decimal;
                case TypeCode.DateTime: return DbType.DateTime;
                default: return DbType.String;
            }
        }

        private static DbType ToDbType(OracleDbType t)
        {
            switch (t)
            {
                case OracleDbType.BFile: case OracleDbType.Blob: case OracleDbType.LongRaw: case OracleDbType.Raw: return DbType.Binary;
                case OracleDbType.Byte: return DbType.Byte;
                case OracleDbType.Date: return DbType.Date;
                case OracleDbType.TimeStamp: return DbType.DateTime;
                case OracleDbType.Decimal: return DbType.Decimal;
                case OracleDbType.Double: return DbType.Double;
                case OracleDbType.Single: return DbType.Single;
                case OracleDbType.Int16: return DbType.Int16;
                case OracleDbType.Int32: return DbType.Int32;
                case OracleDbType.Int64: return DbType.Int64;
                case OracleDbType.Char: return DbType.AnsiStringFixedLength;
                case OracleDbType.NChar: return DbType.StringFixedLength;
                case OracleDbType.RefCursor: return DbType.Object;
                case OracleDbType.Varchar2: case OracleDbType.Long: case OracleDbType.Clob: return DbType.AnsiString;
                default: return DbType.String;
            }
        }

        private static OracleDbType ToOracleDbType(DbType t)
        {
            switch (t)
            {
                case DbType.Binary: return OracleDbType.Blob;
                case DbType.Byte: return OracleDbType.Byte;
                case DbType.Date: return OracleDbType.Date;
                case DbType.DateTime: case DbType.DateTime2: return OracleDbType.TimeStamp;
                case DbType.Decimal: case DbType.VarNumeric: case DbType.Currency: return OracleDbType.Decimal;
                case DbType.Double: return OracleDbType.Double;
                case DbType.Single: return OracleDbType.Single;
                case DbType.Int16: return OracleDbType.Int16;
                case DbType.Int32: return OracleDbType.Int32;
                case DbType.Int64: return OracleDbType.Int64;
                case DbType.AnsiStringFixedLength: return OracleDbType.Char;
                case DbType.StringFixedLength: return OracleDbType.NChar;
                case DbType.Object: return OracleDbType.RefCursor;
                case DbType.String: return OracleDbType.NVarchar2;
                default: return OracleDbType.Varchar2;
            }
        }
    }
}
