/*
 * Builds a screen's page. XStatus round-trips every ZZ request value as hidden fields;
 * table-driven helpers fill toolbar buttons, tab captions and select options; XForm lays out the
 * fields, and WebCells pages through the result table. Window holds these parts, copies posted
 * values into the form fields in OnInit and writes the page with queued alerts in Render.
 * PrintableDocumentHandler separately sends a document as a download, building it from the table
 * kept in XDataCache.
 */
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;

namespace Ixlelin.Framework.UI
{
	public class XStatus : VContexts
	{
		/// <summary>
		/// Hides the base indexer so that a missing key reads as "" instead of throwing.
		/// </summary>
		public new string this[string name]
		{
			get { return getValue(name); }
			set { base[name] = value; }
		}

		public void OnInit(HttpContext objHttpContext)
		{
			// Reset first, so the status stays empty unless this request carries ZZEventStatus.
			this["ZZEventStatus"] = "";
			this["LOGON_LANG"] = ZZGeneral.XRequest("LOGON_LANG");
			foreach (string name in objHttpContext.Request.QueryString.AllKeys.Concat(objHttpContext.Request.Form.AllKeys))
			{
				// AllKeys holds null for a value sent without a name. A key present in both query
				// and form takes the query value, since XRequest reads the query first.
				if (name != null && name.StartsWith("ZZ"))
				{
					this[name] = ZZGeneral.XRequest(name);
				}
			}
		}

		public void CodeBlock(TextWriter writer)
		{
			// Every entry becomes a hidden field, so LOGON_LANG and any values the screen sets
			// post back on the next submit.
			foreach (KeyValuePair<string, object> value in this)
			{
				writer.WriteLine("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", value.Key, HttpUtility.HtmlAttributeEncode(Convert.ToString(value.Value)));
			}
		}
	}

	public class XForm
	{
		public string ZZLiveBlock, UID_CODE, LOGON_LANG;

		public StreamContext Trans;

		public List<WebObject> Objects = new List<WebObject>();

		private WebCaption oAuthObject;

		private WebBTNS oXFuns = new WebBTNS();

		public void AddObject(WebObject objWebObject)
		{
			Objects.Add(objWebObject);
		}

		public void AuthObject(WebCaption objWebCaption)
		{
			oAuthObject = objWebCaption;
		}

		public void AddXFuns(VContexts objVContexts)
		{
			oXFuns.Add(objVContexts);
		}

		public void Render(TextWriter writer)
		{
			// AuthObject must have been called before this, because its caption and value open the
			// form.
			writer.Write("<div>{0}: ", HttpUtility.HtmlEncode(oAuthObject.Caption));
			oAuthObject.Render(writer);
			writer.Write("</div><table><tr>");
			foreach (WebObject objWebObject in Objects)
			{
				// NEW_LINE closes the current row and opens another; each field gets a caption
				// cell and a value cell spanning COLSPAN columns.
				writer.Write("{0}<td>{1}</td><td colspan=\"{2}\">", objWebObject.NEW_LINE ? "</tr><tr>" : "", HttpUtility.HtmlEncode(objWebObject.Caption), objWebObject.COLSPAN);
				objWebObject.Render(writer);
				writer.WriteLine("</td>");
			}
			writer.WriteLine("</tr></table>");
			oXFuns.Render(writer);
		}
	}

	public class WebCells
	{
		public string Name, LOGON_LANG, LOGON_CACHE, ZZLiveBlock, OperationMode, DbName, STATUS_CODE, VIEW_STATUS_CODE;

		public bool CHECKBOX, Wxf_LLViewer, PickUp, AsyncWxfPage;

		public int PageSize;

		public StreamContext Trans;

		public WXFLite WXFLite;

		private int nPage;

		public void Process()
		{
			// A missing or non-numeric page value leaves 0, which the next line raises to page 1.
			int.TryParse(ZZGeneral.XRequest(Name + "_PAGE"), out nPage);
			nPage = Math.Max(nPage, 1);
		}

		public void Render(TextWriter writer)
		{
			if (WXFLite == null || WXFLite.RecordCount == 0)
			{
				return;
			}
			writer.Write("<input type=\"hidden\" name=\"{0}_PAGE\"><table id=\"{0}\"><tr>", Name);
			foreach (DataColumn dataColumn in WXFLite.Columns)
			{
				writer.Write("<th>{0}</th>", HttpUtility.HtmlEncode(dataColumn.ColumnName));
			}
			// Only page nPage's rows are written: with PageSize 20 and 25 rows, page 2 runs i from
			// 20 to 24, and a page past the end shows just the header.
			for (int i = (nPage - 1) * PageSize; i < Math.Min(nPage * PageSize, WXFLite.RecordCount); i++)
			{
				writer.Write("</tr><tr>");
				foreach (object value in WXFLite.Rows[i].ItemArray)
				{
					writer.Write("<td>{0}</td>", HttpUtility.HtmlEncode(value));
				}
			}
			writer.WriteLine("</tr></table>");
			// One link per page, so 25 rows at PageSize 20 give links 1 and 2; each link sets the
			// hidden page field and posts as SEARCH.
			for (int page = 1; (page - 1) * PageSize < WXFLite.RecordCount; page++)
			{
				writer.Write("<a href=\"javascript:document.frmGlobal.{0}_PAGE.value={1};document.frmGlobal.ZZEventStatus.value='SEARCH';document.frmGlobal.submit();\">{1}</a> ", Name, page);
			}
		}
	}

	public class Window
	{
		public string ZZLiveBlock, DbName, VIEW_STATUS_CODE, UID_CODE, LOGON_LANG, APP_PATH, Template, Java_Script;

		public StreamContext Trans;

		public XStatus WindowsStatus;

		private List<string> oMessages = new List<string>();

		private WebPanels oWebPanels;

		private WebBTNS oWebBTNS = new WebBTNS();

		private WebCells oWebCells;

		private XForm oXForm;

		public void MessageBox(string message)
		{
			oMessages.Add(message);
		}

		public void AddPanels(WebPanels objWebPanels)
		{
			oWebPanels = objWebPanels;
		}

		public void AddToolBar(WebBTNS objWebBTNS)
		{
			oWebBTNS = objWebBTNS;
		}

		public void AddWxfPanel(WebCells objWebCells)
		{
			oWebCells = objWebCells;
		}

		public void AddWebForm(XForm objXForm)
		{
			oXForm = objXForm;
		}

		public void OnInit(HttpContext objHttpContext)
		{
			// Only fields already in the form passed to AddWebForm get posted values; a field the
			// request lacks keeps its own Text.
			foreach (WebObject objWebObject in oXForm?.Objects ?? new List<WebObject>())
			{
				objWebObject.Text = ZZGeneral.XRequest(objWebObject.Name, objWebObject.Text);
			}
		}

		public void Render(TextWriter writer)
		{
			writer.WriteLine("<html><head><title>{0}</title><script src=\"ZZWindow.js\"></script></head><body>", UID_CODE);
			writer.WriteLine("<form name=\"frmGlobal\" id=\"frmGlobal\" method=\"post\">");
			// WindowsStatus and AddPanels must be set before Render; the form and the grid may be
			// left out.
			WindowsStatus.CodeBlock(writer);
			foreach (string caption in oWebPanels)
			{
				writer.WriteLine("<div class=\"tab\">{0}</div>", HttpUtility.HtmlEncode(caption));
			}
			oWebBTNS.Render(writer);
			oXForm?.Render(writer);
			oWebCells?.Render(writer);
			writer.WriteLine("</form><script>");
			CodeBlock(writer);
			writer.WriteLine("</script></body></html>");
		}

		public void CodeBlock(TextWriter writer)
		{
			foreach (string message in oMessages)
			{
				// Passing true wraps the encoded text in double quotes, making a complete
				// JavaScript string literal.
				writer.WriteLine("alert({0});", HttpUtility.JavaScriptStringEncode(message, true));
			}
			// Written as given after the alerts; null yields an empty line.
			writer.WriteLine(Java_Script);
		}
	}

	public class dbToolbar
	{
		public string ZZLiveBlock, LOGON_LANG, BTNS_CODE, UID_CODE, ODTP_STATUS_CODE;

		public StreamContext Trans;

		public WebBTNS XWebBTNS = new WebBTNS();

		public void Process()
		{
			// One caption set per call, loaded on the first lookup and reused for every button.
			ZZCaptions captions = new ZZCaptions { DbName = Trans.DbName, LOGON_LANG = LOGON_LANG };
			QueryRows queryRows = new QueryRows(Trans);
			queryRows.CommandText = "SELECT * FROM ZUBTNSTM WHERE BTNS_CODE = @BTNS_CODE AND ODTP_STATUS_CODE = @ODTP_STATUS_CODE ORDER BY ORDINAL";
			queryRows.AddParameter("@BTNS_CODE", BTNS_CODE);
			queryRows.AddParameter("@ODTP_STATUS_CODE", ODTP_STATUS_CODE);
			for (queryRows.Open(); !queryRows.EOF; queryRows.MoveNext())
			{
				VContexts vContexts = new VContexts(queryRows);
				// WebBTNS.Render reads BUTTON_ID, BTN_ATVT_CODE, XEVENT_CODE and this Caption; a
				// title without a caption shows its TITLE_ID.
				vContexts["Caption"] = captions.Caption(UID_CODE, queryRows.getValue("TITLE_ID"));
				XWebBTNS.Add(vContexts);
			}
		}
	}

	public class dbTab
	{
		public string ZZLiveBlock, LOGON_LANG, UID_CODE;

		public StreamContext Trans;

		public WebPanels Panels = new WebPanels();

		public void Create()
		{
			ZZCaptions captions = new ZZCaptions { DbName = Trans.DbName, LOGON_LANG = LOGON_LANG };
			QueryRows queryRows = new QueryRows(Trans);
			queryRows.CommandText = "SELECT LABEL_ID FROM ZUTABSTM WHERE UID_CODE = @UID_CODE ORDER BY ORDINAL";
			queryRows.AddParameter("@UID_CODE", UID_CODE);
			for (queryRows.Open(); !queryRows.EOF; queryRows.MoveNext())
			{
				Panels.Add(captions.Caption(UID_CODE, queryRows.getValue("LABEL_ID")));
			}
		}
	}

	public class XOption
	{
		public string ZZLiveBlock, UID_CODE, LOGON_LANG, OPT_CODE;

		public bool All_Opt;

		public StreamContext Trans;

		public List<KeyValuePair<string, string>> Option;

		public void Process()
		{
			Option = new List<KeyValuePair<string, string>>();
			QueryRows queryRows = new QueryRows(Trans);
			queryRows.CommandText = "SELECT OPT_VALUE, OPT_TEXT FROM ZUOPTNTM WHERE OPT_CODE = @OPT_CODE ORDER BY ORDINAL";
			queryRows.AddParameter("@OPT_CODE", OPT_CODE);
			for (queryRows.Open(); !queryRows.EOF; queryRows.MoveNext())
			{
				Option.Add(new KeyValuePair<string, string>(queryRows.getValue("OPT_VALUE"), queryRows.getValue("OPT_TEXT")));
			}
		}
	}

	public class PrintableDocumentHandler : IHttpHandler
	{
		public bool IsReusable => false;

		public void ProcessRequest(HttpContext objHttpContext)
		{
			string fileUrl = ZZGeneral.XRequest("Txt_FileURL");
			// Without Txt_FileURL the document is built now; otherwise that file is sent as it is.
			if (fileUrl == "")
			{
				XDataCache xDataCache = XDataCache.Read(ZZGeneral.XRequest("Txt_LOGON_CACHE"));
				// The cfg XML maps the lnk_DefaultPrintableDocument key to a type name, which also
				// names the DLL under System\Extensions.
				string documentType = new VContexts(ZZGeneral.ReadStream(xDataCache.APP_PATH + "cfg\\PrintableDocument.xml").ToString()).getValue(ZZGeneral.XRequest("lnk_DefaultPrintableDocument"));
				PrintableDocument printableDocument = (PrintableDocument)Business.Util.ReadAssembly(xDataCache.APP_PATH + "System\\Extensions\\" + documentType + ".dll").CreateInstance(documentType);
				printableDocument.LOGON_LANG = ZZGeneral.XRequest("l");
				printableDocument.UID_CODE = xDataCache.UID_CODE;
				printableDocument.APP_PATH = xDataCache.APP_PATH;
				printableDocument.Trans = new StreamContext(xDataCache.DbName);
				printableDocument.WXFLite = xDataCache.CONTEXT;
				// Execute must set FileUrl, which is read next to send the file.
				printableDocument.Execute();
				fileUrl = printableDocument.FileUrl;
			}
			objHttpContext.Response.ContentType = MimeMapping.GetMimeMapping(fileUrl);
			// Example: Txt_UID_CODE=UID03102A with a .xls file downloads as UID03102A.xls.
			objHttpContext.Response.AddHeader("Content-Disposition", "attachment; filename=" + ZZGeneral.XRequest("Txt_UID_CODE") + Path.GetExtension(fileUrl));
			objHttpContext.Response.BinaryWrite(File.ReadAllBytes(fileUrl));
		}
	}
}
