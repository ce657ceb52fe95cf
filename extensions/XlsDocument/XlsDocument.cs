/*
 * Writes WXFLite as tab-separated text, with column names first and then one line per row, into a
 * new GUID-named .xls file in APP_PATH's Temp folder, and leaves the file's path in FileUrl.
 */
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace Ixlelin.Extensions
{
	public class XlsDocument : PrintableDocument
	{
		public override void Execute()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(string.Join("\t", WXFLite.Columns.Cast<DataColumn>()));
			foreach (DataRow dataRow in WXFLite.Rows)
			{
				stringBuilder.AppendLine(string.Join("\t", dataRow.ItemArray));
			}
			Directory.CreateDirectory(APP_PATH + "Temp");
			FileUrl = APP_PATH + "Temp\\" + ZZGeneral.XUID() + ".xls";
			File.WriteAllText(FileUrl, stringBuilder.ToString());
		}
	}
}
