/*
 * End-to-end tests for the UID03102A screen. Every test rebuilds the NIX database from
 * db/schema.sql plus three live blocks, one access right and three transactions, then runs a
 * handler on a fake ASP.NET request and checks the HTML or file it writes.
 */
using Dot.StreamObject;
using Ixlelin.Framework.UI;
using Ixlelin.UserPanel;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Xunit;

public class UID03102ATests
{
	private static string APP_PATH = AppDomain.CurrentDomain.BaseDirectory + "/";

	public UID03102ATests()
	{
		HttpContext.Current = null;
		Trace.WriteLine("Trace reads its settings before a request has no host to map them");
		Directory.CreateDirectory(APP_PATH + "App_Data");
		// xUnit constructs the class once per test, so the database is rebuilt for each one and
		// inserts made in one test never reach another.
		File.Delete(APP_PATH + "App_Data/NIX.db");
		Execute(File.ReadAllText(APP_PATH + "db/schema.sql") + "INSERT INTO ZULIVETM VALUES ('B1', 'alice', '', '127.0.0.1'), ('B2', 'alice', 'de', '10.0.0.9'), ('B3', 'bob', '', '127.0.0.1');"
			+ "INSERT INTO ZUDOCSTM VALUES ('UID03102A', 'alice', 'ACCESS');"
			+ "INSERT INTO TRANTBM VALUES ('IN', 'A1', 'W1', 'R1', '2026-02-01'), ('IN', 'B2', 'W1', 'R2', '2026-02-01'), ('OUT', 'A1', 'W1', 'R3', '2026-06-01');");
	}

	private static void Execute(string sql)
	{
		// Runs arbitrary SQL, several statements included, against NIX and discards any rows.
		QueryRows queryRows = new QueryRows(new StreamContext("NIX"));
		queryRows.CommandText = sql;
		queryRows.Open();
	}

	private static string Run(IHttpHandler handler, string query)
	{
		StringWriter writer = new StringWriter();
		// d=NIX is the parameter ZZGeneral.DbName reads to pick the database; output goes to
		// writer, so Flush is needed before reading it.
		HttpContext.Current = new HttpContext(new SimpleWorkerRequest("UID03102A.aspx", "d=NIX&" + query, writer));
		handler.ProcessRequest(HttpContext.Current);
		HttpContext.Current.Response.Flush();
		return writer.ToString();
	}

	private static string Open(string query)
	{
		return Run(new UID03102AUI(), "ZZLiveBlock=B1&" + query);
	}

	/// <summary>
	/// Matches only the first seeded row: item A1 inside the date range, which excludes R2 by item
	/// and R3 by date.
	/// </summary>
	private const string Criteria = "ZZEventStatus=SEARCH&Txt_TRANTBM_ITEM_NO=A1&Txt_TRANTBM_TRANS_DATE_FM=2026-01-01&Txt_TRANTBM_TRANS_DATE_TO=2026-03-01";

	[Fact]
	public void OpensTheScreenWithToolbarAndCriteriaForm()
	{
		string page = Open("");
		Assert.Contains("<div>Screen: UID03102A</div>", page);
		Assert.Contains("value=\"Search\"", page);
		Assert.Contains("value=\"Preview\"", page);
		Assert.Contains("value=\"Cancel\"", page);
		Assert.Contains("<td>Transaction type</td><td colspan=\"4\"><select name=\"Txt_TRANTBM_TRANS_CODE\"><option value=\"\"></option><option value=\"IN\">In</option>", page);
		Assert.Contains("<td>Item</td><td colspan=\"4\"><input type=\"text\" name=\"Txt_TRANTBM_ITEM_NO\"", page);
		Assert.Contains("<input type=\"date\" name=\"Txt_TRANTBM_TRANS_DATE_TO\"", page);
		Assert.Contains("<input type=\"hidden\" name=\"ZZEventStatus\" value=\"\">", page);
	}

	[Fact]
	public void RefusesTimedOutForeignAndUnauthorisedSessions()
	{
		// X has no live-block row, B2's address differs, and B3's user lacks the right; the
		// caption added for B2's language replaces the default message.
		Assert.Contains("alert(\"Your session has timed out. Please sign in again.\");", Run(new UID03102AUI(), "ZZLiveBlock=X"));
		Execute("INSERT INTO ZUCAPTTM VALUES ('UID03102A', 'lbl_InValidLogin', 'de', 'Anmeldung von anderer Adresse.')");
		Assert.Contains("alert(\"Anmeldung von anderer Adresse.\");", Run(new UID03102AUI(), "ZZLiveBlock=B2"));
		Directory.CreateDirectory(APP_PATH + "Temp");
		int files = Directory.GetFiles(APP_PATH + "Temp").Length;
		string page = Run(new UID03102AUI(), "ZZLiveBlock=B3&" + Criteria.Replace("SEARCH", "PREVIEW"));
		// A preview without the right must not write any file to Temp.
		Assert.Equal(files, Directory.GetFiles(APP_PATH + "Temp").Length);
		Assert.Contains("alert(\"You have no right to open this screen.\");", page);
		Assert.DoesNotContain("Screen:", page);
		Assert.DoesNotContain("R1", page);
	}

	[Fact]
	public void BuildsEachFieldKindFromTheColumnType()
	{
		// QTY is declared string here but set up as decimal in ZUCOLUTM, with class Q3 holding 3,
		// and the page is expected to show a number box with step 0.001; the VARIABLE datetime
		// gets only a _FM field.
		Execute("INSERT INTO ZUPRGDTM (UID_CODE, TABLE_NAME, COLUMN_NAME, COLUMN_TP_CODE, COLUMN_CLASS_CODE, ORDINAL) VALUES ('UID03102A', 'VARIABLE', 'DAY', 'datetime', '', 6),"
			+ "('UID03102A', 'TRANTBM', 'QTY', 'string', 'Q3', 7), ('UID03102A', 'TRANTBM', 'DONE', 'boolean', '', 8);"
			+ "INSERT INTO ZUCOLUTM VALUES ('TRANTBM', 'QTY', 'decimal', 0); INSERT INTO ZTCLASSM VALUES ('Q3', 3);");
		string page = Open("");
		Assert.Contains("name=\"Txt_VARIABLE_DAY_FM\"", page);
		Assert.DoesNotContain("Txt_VARIABLE_DAY_TO", page);
		Assert.Contains("<input type=\"number\" name=\"Txt_TRANTBM_QTY\" value=\"\" onblur=\"\" step=\"0.001\">", page);
		Assert.Contains("<input type=\"checkbox\" name=\"Txt_TRANTBM_DONE\" value=\"Y\">", page);
	}

	[Fact]
	public void SearchShowsOnlyTheMatchingRows()
	{
		string page = Open(Criteria);
		Assert.Contains("<td>IN</td><td>A1</td><td>W1</td><td>R1</td><td>2026-02-01</td>", page);
		Assert.DoesNotContain("R2", page);
		Assert.DoesNotContain("R3", page);
		Assert.Contains("value=\"Export Xls\"", page);
		Assert.Contains("name=\"Txt_TRANTBM_ITEM_NO\" value=\"A1\"", page);
	}

	[Fact]
	public void PagingShowsTwentyRowsAPage()
	{
		for (int i = 10; i < 35; i++)
		{
			// Adds 25 rows for item P, so page 1 holds 20 and page 2 the remaining 5.
			Execute("INSERT INTO TRANTBM VALUES ('IN', 'P', 'W1', 'P" + i + "', '2026-03-" + i % 28 + "')");
		}
		Assert.Equal(20, Regex.Matches(Open("ZZEventStatus=SEARCH&Txt_TRANTBM_ITEM_NO=P"), "<td>P\\d").Count);
		string page = Open("ZZEventStatus=SEARCH&Txt_TRANTBM_ITEM_NO=P&QID03102A_PAGE=2");
		Assert.Equal(5, Regex.Matches(page, "<td>P\\d").Count);
		Assert.Contains("QID03102A_PAGE.value=2;", page);
	}

	[Fact]
	public void CancelClearsTheGrid()
	{
		string page = Open("ZZEventStatus=CANCEL&Txt_TRANTBM_ITEM_NO=A1");
		Assert.Contains("<input type=\"hidden\" name=\"ZZVIEW_STATUS_CODE\" value=\"CANCEL\">", page);
		Assert.DoesNotContain("<table id=\"QID03102A\"", page);
	}

	private static void AssertSearchedRows(string path)
	{
		Assert.Equal(new[] { "TRANS_CODE\tITEM_NO\tWH_CODE\tREFX_NO\tTRANS_DATE", "IN\tA1\tW1\tR1\t2026-02-01" }, File.ReadAllLines(path));
	}

	[Fact]
	public void PreviewWritesTheSearchedRowsForTheViewer()
	{
		string page = Open(Criteria.Replace("SEARCH", "PREVIEW"));
		// The preview script passes the written file's URL-encoded path to llViewer; the second
		// call asks for the inline viewer instead.
		AssertSearchedRows(HttpUtility.UrlDecode(Regex.Match(page, "llViewer\\('','UID03102A','(.+)'\\);").Groups[1].Value));
		Assert.Contains("<iframe src=\"PrintableDocument.ashx?", Open(Criteria.Replace("SEARCH", "PREVIEW") + "&lnk_FILE_Viewer=Y"));
	}

	[Fact]
	public void ExportSendsTheSearchedRowsFromTheCache()
	{
		// The search stores its table under the Txt_LOGON_CACHE key it writes into the page; the
		// download handler reads the table back from XDataCache and runs the xls document type.
		string cache = Regex.Match(Open(Criteria), "name=\"Txt_LOGON_CACHE\" value=\"(\\w+)\"").Groups[1].Value;
		string text = Run(new PrintableDocumentHandler(), "Txt_UID_CODE=UID03102A&lnk_DefaultPrintableDocument=xls&Txt_LOGON_CACHE=" + cache);
		File.WriteAllText(APP_PATH + "export.xls", text);
		AssertSearchedRows(APP_PATH + "export.xls");
	}
}
