/*
 * Runs the database lookups a screen makes per request, each as one parameterised query through
 * QueryRows: a session's live-block row, a user's right, and captions by screen and label.
 * XLiveManagement is one process-wide instance, so its DbName is shared. ZZCaptions loads its
 * captions on first use, and MessageInfo formats them into messages.
 */
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Ixlelin.Framework.Business
{
	public static class Util
	{
		public static Assembly ReadAssembly(string path)
		{
			return Assembly.Load(File.ReadAllBytes(path));
		}
	}

	public class XLiveManagement
	{
		private static XLiveManagement oInstance = new XLiveManagement();

		public string DbName;

		public static XLiveManagement getInstance()
		{
			return oInstance;
		}

		public VContexts this[string liveBlock]
		{
			get
			{
				QueryRows queryRows = new QueryRows(new StreamContext(DbName));
				queryRows.CommandText = "SELECT * FROM ZULIVETM WHERE LIVE_BLOCK = @LIVE_BLOCK";
				queryRows.AddParameter("@LIVE_BLOCK", liveBlock);
				queryRows.Open();
				// An unknown live block yields an empty VContexts, whose getValue gives "" for
				// every key.
				return queryRows.EOF ? new VContexts() : new VContexts(queryRows);
			}
		}

		public bool CheckValidRequest(string liveBlock)
		{
			return this[liveBlock].getValue("IP_ADDRESS") == ZZGeneral.IPAddress();
		}
	}

	public class ZZDocsPermission
	{
		public string ZZLiveBlock;

		public StreamContext Trans;

		public bool AccessRight(string uid, string logonId, string right)
		{
			QueryRows queryRows = new QueryRows(Trans);
			queryRows.CommandText = "SELECT 1 FROM ZUDOCSTM WHERE UID_CODE = @UID_CODE AND LOGON_ID = @LOGON_ID AND RIGHT_CODE = @RIGHT_CODE";
			queryRows.AddParameter("@UID_CODE", uid);
			queryRows.AddParameter("@LOGON_ID", logonId);
			queryRows.AddParameter("@RIGHT_CODE", right);
			queryRows.Open();
			return !queryRows.EOF;
		}
	}

	public class ZZCaptions
	{
		private Dictionary<string, string> oCaptions;

		public string ZZLiveBlock, DbName, LOGON_LANG;

		public void LoadCaption()
		{
			oCaptions = new Dictionary<string, string>();
			QueryRows queryRows = new QueryRows(new StreamContext(DbName));
			// Sorting on the comparison puts empty-language rows first and LOGON_LANG rows last,
			// so in the loop below a language caption overwrites the default for the same uid and
			// label.
			queryRows.CommandText = "SELECT * FROM ZUCAPTTM WHERE LOGON_LANG IN ('', @LOGON_LANG) ORDER BY LOGON_LANG = @LOGON_LANG";
			queryRows.AddParameter("@LOGON_LANG", LOGON_LANG ?? "");
			for (queryRows.Open(); !queryRows.EOF; queryRows.MoveNext())
			{
				oCaptions[queryRows.getValue("UID_CODE") + "." + queryRows.getValue("LABEL_ID")] = queryRows.getValue("CAPTION");
			}
		}

		public string Caption(string uid, string labelId)
		{
			if (oCaptions == null)
			{
				LoadCaption();
			}
			string value;
			return oCaptions.TryGetValue(uid + "." + labelId, out value) ? value : labelId;
		}
	}

	public class MessageInfo
	{
		public string DbName, ZZLiveBlock;

		public StreamContext Trans;

		public string XMessageInfo(string uid, string name, string logistic, string refx)
		{
			ZZCaptions captions = new ZZCaptions();
			captions.DbName = DbName;
			// The caption is the format string, with logistic as {0} and refx as {1}; without a
			// caption, the name itself is formatted.
			return string.Format(captions.Caption(uid, name), logistic, refx);
		}
	}
}
