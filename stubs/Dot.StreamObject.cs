// Stand-in for the Dot.StreamObject data library: the calls this project makes, over SQLite (Mono.Data.Sqlite).
using Mono.Data.Sqlite;
using System;
using System.Data;
using System.IO;
using System.Web;

namespace Dot.StreamObject
{
	public class StreamException : Exception
	{
		public StreamException(Exception objException) : base(objException.Message, objException)
		{
		}
	}

	public class StreamContext
	{
		public string DbName;

		public StreamContext(string dbName)
		{
			DbName = dbName;
		}
	}

	public class QueryRows
	{
		private StreamContext oTrans;

		private SqliteCommand oCommand = new SqliteCommand();

		private int nRow;

		public DataTable Table = new DataTable();

		public string CommandText
		{
			get { return oCommand.CommandText; }
			set { oCommand.CommandText = value; }
		}

		public bool EOF => nRow >= Table.Rows.Count;

		public QueryRows(StreamContext objTrans)
		{
			oTrans = objTrans;
		}

		public void AddParameter(string name, object value)
		{
			oCommand.Parameters.AddWithValue(name, value);
		}

		public void Open()
		{
			string path = Path.Combine(HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory, "App_Data", oTrans.DbName + ".db");
			try
			{
				using (SqliteConnection connection = new SqliteConnection("Data Source=" + path))
				{
					connection.Open();
					oCommand.Connection = connection;
					using (IDataReader reader = oCommand.ExecuteReader())
					{
						Table.Load(reader);
					}
				}
			}
			catch (SqliteException ex)
			{
				throw new StreamException(ex);
			}
			nRow = 0;
		}

		public void MoveNext()
		{
			nRow++;
		}

		public string getValue(string name)
		{
			return Convert.ToString(Table.Rows[nRow][name]);
		}

		public int getInteger(string name)
		{
			string value = getValue(name);
			return value == "" ? 0 : Convert.ToInt32(value);
		}

		public bool getBoolean(string name)
		{
			return getInteger(name) != 0;
		}

		public void Close()
		{
			Table.Clear();
		}
	}
}
