/*
 * Runs the transaction search: it builds a TRANTBM query from whichever criteria fields were
 * posted and loads the matching rows, ordered by date, into a new WXFLite table.
 */
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using System.Text;

namespace Ixlelin.UserPanel
{
	public class UID03102ABB
	{
		public string FileName, ZZLiveBlock, ZZLOGON_ID;

		public StreamContext Trans;

		public WXFLite WXFLite;

		public void Process()
		{
			QueryRows queryRows = new QueryRows(Trans);
			StringBuilder stringBuilder = new StringBuilder("SELECT * FROM TRANTBM WHERE 1 = 1");
			// Each row holds a column, an operator and a field-name suffix; a posted
			// Txt_TRANTBM_TRANS_DATE_FM adds AND TRANS_DATE >= @p4 bound to its value, and empty
			// fields add nothing.
			string[,] conditions = { { "TRANS_CODE", "=", "" }, { "ITEM_NO", "=", "" }, { "WH_CODE", "=", "" }, { "REFX_NO", "=", "" }, { "TRANS_DATE", ">=", "_FM" }, { "TRANS_DATE", "<=", "_TO" } };
			for (int i = 0; i < conditions.GetLength(0); i++)
			{
				string value = ZZGeneral.XRequest("Txt_TRANTBM_" + conditions[i, 0] + conditions[i, 2]);
				if (value != "")
				{
					stringBuilder.Append(" AND " + conditions[i, 0] + " " + conditions[i, 1] + " @p" + i);
					queryRows.AddParameter("@p" + i, value);
				}
			}
			queryRows.CommandText = stringBuilder + " ORDER BY TRANS_DATE";
			WXFLite = new WXFLite();
			queryRows.Table = WXFLite;
			queryRows.Open();
		}
	}
}
