/*
 * BaseAction answers each request by calling OnInit, Process and Render in that order, and Process
 * passes the posted ZZEventStatus to the OnSearch, OnPreview or OnCancel hook. XDataCache keeps
 * per-login state in a process-wide map under LOGON_CACHE, including the searched table in
 * CONTEXT, so a later request such as a document download can find it. PrintableDocument is the
 * object such a download fills and runs.
 */
using Dot.StreamObject;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;

namespace Ixlelin.Framework
{
	public class VContexts : Dictionary<string, object>
	{
		public VContexts()
		{
		}

		/// <summary>
		/// Each child of the XML root becomes a key by its local name, holding its text; a repeated
		/// name keeps the last value.
		/// </summary>
		public VContexts(string text)
		{
			foreach (XElement element in XElement.Parse(text).Elements())
			{
				this[element.Name.LocalName] = element.Value;
			}
		}

		/// <summary>
		/// Copies the current row of queryRows, one key per column.
		/// </summary>
		public VContexts(QueryRows queryRows)
		{
			foreach (DataColumn dataColumn in queryRows.Table.Columns)
			{
				this[dataColumn.ColumnName] = queryRows.getValue(dataColumn.ColumnName);
			}
		}

		public string getValue(string name)
		{
			return ContainsKey(name) ? Convert.ToString(this[name]) : "";
		}

		public int getInteger(string name)
		{
			return ContainsKey(name) ? Convert.ToInt32(this[name]) : 0;
		}
	}

	public class WXFLite : DataTable
	{
		public int RecordCount => Rows.Count;
	}

	public class LogisticException : Exception
	{
		public string Name;

		public string Logistic;

		public string Refx;

		public LogisticException(string name, string logistic, string refx) : base(name)
		{
			Name = name;
			Logistic = logistic;
			Refx = refx;
		}
	}

	public class XDataCache
	{
		/// <summary>
		/// All requests and threads share this map, so each access takes the lock.
		/// </summary>
		private static Dictionary<string, XDataCache> oCache = new Dictionary<string, XDataCache>();

		public string LOGON_CACHE, APP_PATH, ZZLOGON_ID, ZZLiveBlock, UID_CODE, IPAddress, DbName;

		public WXFLite CONTEXT;

		public void Write()
		{
			lock (oCache)
			{
				oCache[LOGON_CACHE] = this;
			}
		}

		/// <summary>
		/// An unknown key throws KeyNotFoundException, as the dictionary indexer does.
		/// </summary>
		public static XDataCache Read(string logonCache)
		{
			lock (oCache)
			{
				return oCache[logonCache];
			}
		}
	}

	public abstract class PrintableDocument
	{
		public string LOGON_LANG, UID_CODE, APP_PATH, Template, FileUrl;

		public StreamContext Trans;

		public WXFLite WXFLite;

		public abstract void Execute();
	}

	public abstract class BaseAction : IHttpHandler
	{
		public string ZZLiveBlock, ZZLOGON_ID, ZZEventStatus, ZZEventArgs, ZZVIEW_STATUS_CODE, LOGON_LANG, UID_CODE, DbName;

		/// <summary>
		/// Falls back to the base directory when ASP.NET is not hosting the code, and ends with a
		/// single '/' after trimming.
		/// </summary>
		public string APP_PATH = (HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory).TrimEnd('/') + "/";

		public StreamContext Trans;

		public bool IsReusable => false;

		public void ProcessRequest(HttpContext context)
		{
			OnInit(context);
			Process();
			Render(new HtmlTextWriter(context.Response.Output));
		}

		public abstract void OnInit(HttpContext objHttpContext);

		public abstract void Render(HtmlTextWriter objTextWriter);

		/// <summary>
		/// Any other ZZEventStatus, including empty or null, runs no hook, so the page only
		/// renders.
		/// </summary>
		public virtual void Process()
		{
			if (ZZEventStatus == "SEARCH")
			{
				OnSearch();
			}
			else if (ZZEventStatus == "PREVIEW")
			{
				OnPreview();
			}
			else if (ZZEventStatus == "CANCEL")
			{
				OnCancel();
			}
		}

		public virtual void OnSearch()
		{
		}

		public virtual void OnPreview()
		{
		}

		public virtual void OnCancel()
		{
		}
	}
}
