/*
 * Serves the read-only query page for screen UID03102A. OnInit checks the session and access
 * right, then builds a search form from the ZUPRGDTM field rows and a 20-row grid; if a check
 * fails it marks the page refused through cAUTH_CODE. Process runs the base handling only when
 * access was granted, and it turns exceptions into a message box and a trace entry. OnSearch and
 * OnPreview both run the UID03102ABB business object, save its result set to a data cache under a
 * fresh key, and add an Excel export button that opens the PrintableDocument handler with that
 * key. OnPreview also produces a printable file through an extension assembly, which Render can
 * show in a bare viewer page instead of the normal window.
 */
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Instance fields carry state from OnInit through the event handlers to Render; oData is the
	/// only static field, so every instance shares it.
	/// </summary>
	public class UID03102AUI : BaseAction
	{
		/// <summary>
		/// Source tag passed to every ZZTrace call from this page.
		/// </summary>
		private const string ZFILE_NAME = "UID03102AUI";

		/// <summary>
		/// Created only in OnInit's granted branch; OnPreview and OnSearch add the export button to
		/// it, so they depend on that branch having run.
		/// </summary>
		private XForm oXForm;

		private WebPanels objWebPanels;

		private ZZCaptions oZZCaptions;

		/// <summary>
		/// Column type and decimal places keyed as DbName_COLUMN_TABLE_COLUMN; for example,
		/// database X with field TRANTBM_WH_CODE gives X_COLUMN_TRANTBM_WH_CODE. Being static, it
		/// is shared across threads, hence the concurrent dictionary. The code here never removes
		/// or refreshes an entry.
		/// </summary>
		private static ConcurrentDictionary<string, VContexts> oData = new ConcurrentDictionary<string, VContexts>();

		private XStatus objXStatus = new XStatus();

		private WebCells objWebCells = new WebCells();

		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();

		private Window oWindow = new Window();

		private WebBTNS objWebBTNS = new WebBTNS();

		private WebDocViewer oWebDocViewer = new WebDocViewer();

		/// <summary>
		/// Set in OnInit to true only when the request value lnk_FILE_Viewer is exactly "Y"; it
		/// stays false when access was refused.
		/// </summary>
		private bool FILE_Viewer;

		/// <summary>
		/// Path of the printable file produced in OnPreview; it is empty unless an extension ran.
		/// Render tests it with File.Exists and also sends it URL-encoded to the handler.
		/// </summary>
		private string ZZFILE_Url = "";

		/// <summary>
		/// 0 by default; OnInit sets 1 when any session, request or access check fails, and Process
		/// then returns at once.
		/// </summary>
		private int cAUTH_CODE;

		/// <summary>
		/// Hidden field Txt_LOGON_CACHE that carries the data-cache key to the browser; Render
		/// reuses its Text in the viewer URL.
		/// </summary>
		private WebHideBox objWebHideBox = new WebHideBox();

		protected WebCaption objTRANTBM_XUID_CODE = new WebCaption();

		/// <summary>
		/// These TRANTBM controls take their text from matching lnk_ request values in _Initialize.
		/// </summary>
		private WebTextBox objTRANTBM_TRANS_CODE = new WebTextBox();

		private WebBrowser objTRANTBM_TRANS_CODEBrw = new WebBrowser();

		private WebTextBox objTRANTBM_ITEM_NO = new WebTextBox();

		private WebBrowser objTRANTBM_ITEM_NOBrw = new WebBrowser();

		private WebTextBox objTRANTBM_WH_CODE = new WebTextBox();

		private WebBrowser objTRANTBM_WH_CODEBrw = new WebBrowser();

		private WebTextBox objTRANTBM_REFX_NO = new WebTextBox();

		private WebDateBox objTRANTBM_TRANS_DATE = new WebDateBox();

		private UID03102ABB objUID03102ABB = new UID03102ABB();

		public UID03102AUI()
		{
		}

		/// <summary>
		/// Runs the business object, caches its result and builds a printable document through a
		/// class named in a config file.
		/// </summary>
		public override void OnPreview()
		{
			objUID03102ABB.FileName = "UID03102A";
			objUID03102ABB.ZZLiveBlock = base.ZZLiveBlock;
			objUID03102ABB.ZZLOGON_ID = base.ZZLOGON_ID;
			objUID03102ABB.Trans = base.Trans;
			// Process must come after the property setup; its WXFLite result feeds the grid, the
			// data cache and the printable document.
			objUID03102ABB.Process();
			objWebCells.WXFLite = objUID03102ABB.WXFLite;
			objWebCells.LOGON_LANG = base.LOGON_LANG;
			objWebCells.CHECKBOX = false;
			objWebCells.LOGON_CACHE = ZZGeneral.XUID();
			XDataCache xDataCache = new XDataCache();
			xDataCache.LOGON_CACHE = objWebCells.LOGON_CACHE;
			xDataCache.APP_PATH = base.APP_PATH;
			xDataCache.ZZLOGON_ID = base.ZZLOGON_ID;
			xDataCache.ZZLiveBlock = base.ZZLiveBlock;
			xDataCache.UID_CODE = "UID03102A";
			xDataCache.IPAddress = ZZGeneral.IPAddress();
			xDataCache.CONTEXT = objUID03102ABB.WXFLite;
			xDataCache.DbName = base.DbName;
			xDataCache.Write();
			// Reads the key back after Write, so the grid and hidden field use the value
			// xDataCache holds once written.
			objWebCells.LOGON_CACHE = xDataCache.LOGON_CACHE;
			// The .xml config is preferred, and the .config name is tried only when it is absent;
			// if neither exists, no printable document is built and ZZFILE_Url stays empty.
			string configPath = base.APP_PATH + "cfg\\PrintableDocument.xml";
			if (!File.Exists(configPath))
			{
				configPath = base.APP_PATH + "cfg\\PrintableDocument.config";
			}
			if (File.Exists(configPath))
			{
				StringBuilder stringBuilder = new StringBuilder();
				if (File.Exists(configPath))
				{
					stringBuilder = ZZGeneral.ReadStream(configPath);
				}
				VContexts documentConfig = new VContexts(stringBuilder.ToString());
				// Two-step lookup: DefaultPrintableDocument names a key, with "ll" used when it is
				// missing or empty. That key's value is the class name, which also names the DLL.
				// For example, a key mapping to Foo.Bar loads System\Extensions\Foo.Bar.dll and
				// creates type Foo.Bar.
				string documentKey = documentConfig.getValue("DefaultPrintableDocument");
				if (string.IsNullOrEmpty(documentKey))
				{
					documentKey = "ll";
				}
				string documentType = documentConfig.getValue(documentKey);
				string extensionPath = base.APP_PATH + "System\\Extensions\\" + documentType + ".dll";
				if (File.Exists(extensionPath))
				{
					Assembly assembly = Util.ReadAssembly(extensionPath);
					// The explicit cast requires the created object to be a PrintableDocument; any
					// other type throws InvalidCastException.
					PrintableDocument printableDocument = (PrintableDocument)assembly.CreateInstance(documentType);
					// Only the default layout path is used here, with no language subfolder; the
					// viewer flag depends on that file, but the document executes either way.
					string templatePath = base.APP_PATH + "Layouts\\Default\\UID03102A.lst";
					if (File.Exists(templatePath))
					{
						objWebCells.Wxf_LLViewer = true;
					}
					printableDocument.LOGON_LANG = base.LOGON_LANG;
					printableDocument.UID_CODE = "UID03102A";
					printableDocument.APP_PATH = base.APP_PATH;
					printableDocument.Trans = base.Trans;
					printableDocument.Template = templatePath;
					printableDocument.WXFLite = objUID03102ABB.WXFLite;
					printableDocument.Execute();
					// FileUrl is kept for Render and for the llViewer script set at the end of
					// this method.
					ZZFILE_Url = printableDocument.FileUrl;
					ZZTrace.Error(ZFILE_NAME, ZZFILE_Url);
				}
			}
			// Adds an Excel export button only when a cache key exists; its script opens the
			// handler with the key, screen code, language and database name.
			if (xDataCache.LOGON_CACHE != "")
			{
				VContexts exportButton = new VContexts();
				exportButton["BUTTON_ID"] = "btn_" + base.UID_CODE;
				exportButton["Caption"] = oZZCaptions.Caption(base.UID_CODE, "lbl_Export_Xls");
				exportButton["BTN_ATVT_CODE"] = "javascript";
				exportButton["STAGEU_STATUS"] = "";
				exportButton["STATUS_CODE"] = "";
				// The language is escaped twice: first for the URL, so "a b" becomes "a%20b", and
				// then for the JavaScript string literal that holds the URL.
				exportButton["XEVENT_CODE"] = "window.open('../UPl/PrintableDocument.ashx?Txt_LOGON_CACHE=" + xDataCache.LOGON_CACHE + "&Txt_UID_CODE=" + base.UID_CODE + "&l=" + HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(base.LOGON_LANG ?? "")) + "&d=" + base.DbName + "&lnk_DefaultPrintableDocument=xls');";
				exportButton["MESSAGE_ID"] = "";
				exportButton["STAGE_CODE"] = "";
				exportButton["BTN_HK_CODE"] = "";
				exportButton["TITLE_ID"] = "";
				exportButton["ICON_CODE"] = "Xls.gif";
				oXForm.AddXFuns(exportButton);
			}
			objWebHideBox.Text = objWebCells.LOGON_CACHE;
			// Emits a client call with the URL-encoded file path; when no extension ran, that
			// argument is empty.
			oWindow.Java_Script = $"llViewer('','UID03102A','{ZZGeneral.XUrlEncode(ZZFILE_Url)}');";
		}

		/// <summary>
		/// Does the same business run and caching as OnPreview but builds no printable document,
		/// and prefers a language-specific layout.
		/// </summary>
		public override void OnSearch()
		{
			objUID03102ABB.FileName = "UID03102A";
			objUID03102ABB.ZZLiveBlock = base.ZZLiveBlock;
			objUID03102ABB.ZZLOGON_ID = base.ZZLOGON_ID;
			objUID03102ABB.Trans = base.Trans;
			objUID03102ABB.Process();
			objWebCells.WXFLite = objUID03102ABB.WXFLite;
			objWebCells.LOGON_LANG = base.LOGON_LANG;
			objWebCells.CHECKBOX = false;
			XDataCache xDataCache = new XDataCache();
			// A fresh key per search, so each search result is cached under its own entry.
			xDataCache.LOGON_CACHE = ZZGeneral.XUID();
			xDataCache.APP_PATH = base.APP_PATH;
			xDataCache.ZZLOGON_ID = base.ZZLOGON_ID;
			xDataCache.ZZLiveBlock = base.ZZLiveBlock;
			xDataCache.DbName = base.DbName;
			xDataCache.UID_CODE = "UID03102A";
			xDataCache.IPAddress = ZZGeneral.IPAddress();
			xDataCache.CONTEXT = objUID03102ABB.WXFLite;
			ZZTrace.Debug(ZFILE_NAME, objUID03102ABB.WXFLite.RecordCount);
			xDataCache.Write();
			string layoutPath = base.APP_PATH + "Layouts\\Default\\UID03102A.lst";
			// With LOGON_LANG en, Layouts\Default\en\UID03102A.lst is used when it exists;
			// otherwise the default layout is checked.
			if (base.LOGON_LANG != "")
			{
				if (File.Exists(base.APP_PATH + "Layouts\\Default\\" + base.LOGON_LANG + "\\UID03102A.lst"))
				{
					layoutPath = base.APP_PATH + "Layouts\\Default\\" + base.LOGON_LANG + "\\UID03102A.lst";
				}
			}
			if (File.Exists(layoutPath))
			{
				objWebCells.Wxf_LLViewer = true;
			}
			if (xDataCache.LOGON_CACHE != "")
			{
				VContexts exportButton = new VContexts();
				exportButton["BUTTON_ID"] = "btn_" + base.UID_CODE;
				exportButton["Caption"] = oZZCaptions.Caption(base.UID_CODE, "lbl_Export_Xls");
				exportButton["BTN_ATVT_CODE"] = "javascript";
				exportButton["STAGEU_STATUS"] = "";
				exportButton["STATUS_CODE"] = "";
				exportButton["XEVENT_CODE"] = "window.open('../UPl/PrintableDocument.ashx?Txt_LOGON_CACHE=" + xDataCache.LOGON_CACHE + "&Txt_UID_CODE=" + base.UID_CODE + "&l=" + HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(base.LOGON_LANG ?? "")) + "&d=NIX&lnk_DefaultPrintableDocument=xls');";
				exportButton["MESSAGE_ID"] = "";
				exportButton["STAGE_CODE"] = "";
				exportButton["BTN_HK_CODE"] = "";
				exportButton["TITLE_ID"] = "";
				exportButton["ICON_CODE"] = "Xls.gif";
				oXForm.AddXFuns(exportButton);
			}
			// The grid and hidden field get the key only after the export button is built from the
			// same value.
			objWebCells.LOGON_CACHE = xDataCache.LOGON_CACHE;
			objWebHideBox.Text = xDataCache.LOGON_CACHE;
		}

		public override void OnCancel()
		{
			// Restores the view status to the current event status; Render later passes it to the
			// window, the grid and XStatus.
			base.ZZVIEW_STATUS_CODE = base.ZZEventStatus;
		}

		public override void Process()
		{
			// Access was refused in OnInit, so the form and toolbar were never built; no base
			// processing runs.
			if (cAUTH_CODE == 1)
			{
				return;
			}
			// Exceptions from base.Process are shown to the user and traced instead of
			// propagating. The specific catches must stay before the general Exception catch to be
			// reached.
			try
			{
				base.Process();
			}
			catch (LogisticException ex)
			{
				MessageInfo messageInfo = new MessageInfo();
				messageInfo.DbName = base.DbName;
				messageInfo.Trans = base.Trans;
				messageInfo.ZZLiveBlock = base.ZZLiveBlock;
				// A LogisticException becomes a localized message built from its Name, Logistic
				// and Refx through MessageInfo, not its raw Message.
				oWindow.MessageBox(messageInfo.XMessageInfo("UID03102A", ex.Name, ex.Logistic, ex.Refx));
				ZZTrace.Error(ZFILE_NAME, "<HR>MessageInfo=[" + ex.Message + "]<HR>Source=[" + ex.Source + "]<HR>StackTrace=[" + ex.StackTrace + "]<HR>TargetSite=[" + ex.TargetSite + "]");
			}
			catch (StreamException ex)
			{
				oWindow.MessageBox(ex.Message);
				ZZTrace.Error(ZFILE_NAME, "<HR>MessageInfo=[" + ex.Message + "]<HR>Source=[" + ex.Source + "]<HR>StackTrace=[" + ex.StackTrace + "]<HR>TargetSite=[" + ex.TargetSite + "]");
			}
			catch (Exception ex)
			{
				oWindow.MessageBox(ex.Message);
				ZZTrace.Error(ZFILE_NAME, "<HR>MessageInfo=[" + ex.Message + "]<HR>Source=[" + ex.Source + "]<HR>StackTrace=[" + ex.StackTrace + "]<HR>TargetSite=[" + ex.TargetSite + "]");
			}
			finally
			{
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}
		}

		public override void OnInit(HttpContext objHttpContext)
		{
			base.UID_CODE = "UID03102A";
			// Status values come from the request through XStatus; the screen and query codes are
			// written into it, and Render hands it to the window.
			objXStatus.OnInit(objHttpContext);
			objXStatus["ZZXUID_CODE"] = base.UID_CODE;
			objXStatus["ZZUSQL_CODE"] = "QID03102A";
			base.ZZLiveBlock = objXStatus["ZZLiveBlock"];
			base.ZZEventStatus = objXStatus["ZZEventStatus"];
			base.ZZEventArgs = objXStatus["ZZEventArgs"];
			base.ZZVIEW_STATUS_CODE = objXStatus["ZZVIEW_STATUS_CODE"];
			base.LOGON_LANG = objXStatus["LOGON_LANG"];
			base.DbName = ZZGeneral.DbName();
			// This StreamContext is handed through Trans to every helper and business object
			// below, so they share one context.
			base.Trans = new StreamContext(base.DbName);
			XLiveManagement xLiveManagement = XLiveManagement.getInstance();
			xLiveManagement.DbName = base.DbName;
			// When the request carries no language, the session's LOGON_LANG is used and written
			// back into the status for later requests.
			if (base.LOGON_LANG == "")
			{
				base.LOGON_LANG = xLiveManagement[base.ZZLiveBlock].getValue("LOGON_LANG");
				objXStatus["LOGON_LANG"] = base.LOGON_LANG;
			}
			base.ZZLOGON_ID = xLiveManagement[base.ZZLiveBlock].getValue("LOGON_ID");
			_DocsPermission.ZZLiveBlock = base.ZZLiveBlock;
			_DocsPermission.Trans = base.Trans;
			oZZCaptions = new ZZCaptions();
			oZZCaptions.ZZLiveBlock = base.ZZLiveBlock;
			oZZCaptions.DbName = base.DbName;
			oZZCaptions.LOGON_LANG = base.LOGON_LANG;
			oWindow.ZZLiveBlock = base.ZZLiveBlock;
			// Panels are built before the checks, so the window has them even when access is
			// refused.
			dbTab dbTab = new dbTab();
			dbTab.ZZLiveBlock = base.ZZLiveBlock;
			dbTab.Trans = base.Trans;
			dbTab.LOGON_LANG = base.LOGON_LANG;
			dbTab.UID_CODE = base.UID_CODE;
			dbTab.Create();
			objWebPanels = dbTab.Panels;
			oWindow.DbName = base.DbName;
			oWindow.AddPanels(objWebPanels);
			// Three gates in order: a non-empty logon id (else a session-timeout message), a valid
			// request for the live block (else an invalid-login message), and the ACCESS right on
			// this screen (else an access-right message). Each failure sets cAUTH_CODE to 1.
			if (!base.ZZLOGON_ID.Equals(""))
			{
				if (xLiveManagement.CheckValidRequest(base.ZZLiveBlock))
				{
					if (_DocsPermission.AccessRight(base.UID_CODE, base.ZZLOGON_ID, "ACCESS"))
					{
						oZZCaptions.LoadCaption();
						dbToolbar dbToolbar = new dbToolbar();
						dbToolbar.ZZLiveBlock = base.ZZLiveBlock;
						dbToolbar.LOGON_LANG = base.LOGON_LANG;
						dbToolbar.BTNS_CODE = "QUERY";
						dbToolbar.UID_CODE = base.UID_CODE;
						dbToolbar.Trans = base.Trans;
						string layoutPath = base.APP_PATH + "Layouts\\Default\\UID03102A.lst";
						if (base.LOGON_LANG != "")
						{
							if (File.Exists(base.APP_PATH + "Layouts\\Default\\" + base.LOGON_LANG + "\\UID03102A.lst"))
							{
								layoutPath = base.APP_PATH + "Layouts\\Default\\" + base.LOGON_LANG + "\\UID03102A.lst";
							}
						}
						// The toolbar offers the PRN mode only when a layout file exists and the
						// client is not mobile; otherwise it uses QRY.
						if (File.Exists(layoutPath) && !ZZGeneral.IsMobile())
						{
							dbToolbar.ODTP_STATUS_CODE = "PRN";
						}
						else
						{
							dbToolbar.ODTP_STATUS_CODE = "QRY";
						}
						dbToolbar.Process();
						objWebBTNS = dbToolbar.XWebBTNS;
						oWindow.AddToolBar(objWebBTNS);
						oXForm = new XForm();
						oXForm.ZZLiveBlock = objXStatus["ZZLiveBlock"];
						oXForm.Trans = base.Trans;
						oXForm.UID_CODE = base.UID_CODE;
						oXForm.LOGON_LANG = base.LOGON_LANG;
						ZZUSRDefine usrDefine = new ZZUSRDefine();
						usrDefine.ZZLiveBlock = base.ZZLiveBlock;
						WebTR webTR = new WebTR();
						XOption xOption = new XOption();
						xOption.ZZLiveBlock = objXStatus["ZZLiveBlock"];
						xOption.UID_CODE = base.UID_CODE;
						xOption.Trans = base.Trans;
						xOption.LOGON_LANG = base.LOGON_LANG;
						xOption.All_Opt = true;
						// One XOption is reused for every option field, and its OPT_CODE is reset
						// before each Process call.
						XOption xFieldOption = new XOption();
						xFieldOption.ZZLiveBlock = base.ZZLiveBlock;
						xFieldOption.UID_CODE = base.UID_CODE;
						xFieldOption.Trans = base.Trans;
						xFieldOption.LOGON_LANG = base.LOGON_LANG;
						if (ZZGeneral.XRequest("lnk_FILE_Viewer") == "Y")
						{
							FILE_Viewer = true;
						}
						else
						{
							FILE_Viewer = false;
						}
						QueryRows queryRows = new QueryRows(base.Trans);
						// Only active rows for this screen become fields, in ORDINAL order. Single
						// quotes in the code are doubled so they stay inside the SQL literal.
						queryRows.CommandText = "SELECT * FROM ZUPRGDTM WHERE UID_CODE = '" + base.UID_CODE.Replace("'", "''") + "' AND ACTIVE_BIT<>0 ORDER BY ORDINAL";
						queryRows.Open();
						// Control indexes start at 10000 and grow by one per control added, so a
						// datetime row outside VARIABLE uses two.
						int index = 10000;
						while (!queryRows.EOF)
						{
							string tableName = queryRows.getValue("TABLE_NAME");
							string columnName = queryRows.getValue("COLUMN_NAME");
							string stageuStatus = queryRows.getValue("STAGEU_STATUS");
							string baseColumnName = queryRows.getValue("BASE_COLUMN_NAME");
							string baseTableName = queryRows.getValue("BASE_TABLE_NAME");
							string columnClassCode = queryRows.getValue("COLUMN_CLASS_CODE");
							string columnType = queryRows.getValue("COLUMN_TP_CODE");
							string dataViewer = queryRows.getValue("DATA_VIEWER");
							string relyDefault = queryRows.getValue("RELY_DEFAULT");
							string relyView = queryRows.getValue("RELY_VIEW");
							string optCode = queryRows.getValue("OPT_CODE");
							// A column that may not be null becomes a compulsory field.
							bool compulsory = !queryRows.getBoolean("COLUMN_NULLABLE");
							bool lineReveal = queryRows.getBoolean("LINE_REVEAL");
							bool newLine = queryRows.getBoolean("NEW_LINE");
							string labelId = queryRows.getValue("LABEL_ID");
							int colsSpan = queryRows.getInteger("COLS_SPAN");
							int rowsSpan = queryRows.getInteger("ROWS_SPAN");
							int columnHeight = queryRows.getInteger("COLUMN_HEIGHT");
							int decimalPoint = 0;
							// Joins table and column; for example, TRANTBM and WH_CODE give
							// TRANTBM_WH_CODE, and the control Txt_TRANTBM_WH_CODE.
							string fieldName = tableName + "_" + columnName;
							string cacheKey = base.DbName + "_COLUMN_" + fieldName;
							// A cache hit replaces the ZUPRGDTM type with the cached type and
							// takes its decimal places, with no query.
							if (oData.ContainsKey(cacheKey))
							{
								VContexts column = oData[cacheKey];
								columnType = column.getValue("COLUMN_TP_CODE");
								decimalPoint = column.getInteger("DECIMAL_POINT");
							}
							else
							{
								QueryRows columnRows = new QueryRows(base.Trans);
								VContexts column = new VContexts();
								columnRows.CommandText = "SELECT COLUMN_TP_CODE,DECIMAL_POINT FROM ZUCOLUTM WHERE TABLE_NAME = '" + tableName.Replace("'", "''") + "' AND COLUMN_NAME='" + columnName.Replace("'", "''") + "'";
								columnRows.Open();
								// Without a ZUCOLUTM row, the ZUPRGDTM type is kept with 0 decimal
								// places, and that fallback is cached too.
								if (!columnRows.EOF)
								{
									column["COLUMN_TP_CODE"] = columnRows.getValue("COLUMN_TP_CODE");
									column["DECIMAL_POINT"] = columnRows.getInteger("DECIMAL_POINT");
								}
								else
								{
									column["COLUMN_TP_CODE"] = columnType;
									column["DECIMAL_POINT"] = 0;
								}
								columnRows.Close();
								oData[cacheKey] = column;
								columnType = column.getValue("COLUMN_TP_CODE");
								decimalPoint = column.getInteger("DECIMAL_POINT");
							}
							// A class code overrides decimal places for decimal columns; this
							// lookup is not cached and runs for each such row on every call.
							if (columnType == "decimal" && columnClassCode != "")
							{
								QueryRows classRows = new QueryRows(base.Trans);
								classRows.CommandText = "SELECT DECIMAL_POINT FROM ZTCLASSM WHERE COLUMN_CLASS_CODE = '" + columnClassCode.Replace("'", "''") + "'";
								classRows.Open();
								if (!classRows.EOF)
								{
									decimalPoint = classRows.getInteger("DECIMAL_POINT");
								}
								classRows.Close();
							}
							// A datetime gives a _FM box and, unless the table is VARIABLE, a _TO
							// box on the same line (NEW_LINE false), forming a from-to range.
							if (columnType == "datetime")
							{
								WebDateBox webDateBox = new WebDateBox();
								webDateBox.Name = "Txt_" + fieldName + "_FM";
								webDateBox.Length = 40;
								webDateBox.Height = columnHeight;
								webDateBox.Decimal_Point = decimalPoint;
								webDateBox.STATUS_CODE = stageuStatus;
								webDateBox.Compulsory = compulsory;
								webDateBox.Caption = oZZCaptions.Caption(base.UID_CODE, labelId);
								webDateBox.COLSPAN = colsSpan;
								webDateBox.ROWSPAN = rowsSpan;
								webDateBox.NEW_LINE = newLine;
								webDateBox.NEW_CELL = true;
								webDateBox.LINE_REVEAL = lineReveal;
								webDateBox.Index = index++;
								oXForm.AddObject(webDateBox);
								if (tableName != "VARIABLE")
								{
									webDateBox = new WebDateBox();
									webDateBox.Name = "Txt_" + fieldName + "_TO";
									webDateBox.Length = 40;
									webDateBox.Height = columnHeight;
									webDateBox.Decimal_Point = decimalPoint;
									webDateBox.STATUS_CODE = stageuStatus;
									webDateBox.Compulsory = compulsory;
									webDateBox.Caption = oZZCaptions.Caption(base.UID_CODE, labelId);
									webDateBox.COLSPAN = colsSpan;
									webDateBox.ROWSPAN = rowsSpan;
									webDateBox.NEW_LINE = false;
									webDateBox.NEW_CELL = true;
									webDateBox.LINE_REVEAL = lineReveal;
									webDateBox.Index = index++;
									oXForm.AddObject(webDateBox);
								}
							}
							else if (columnType == "decimal")
							{
								WebDigitBox webDigitBox = new WebDigitBox();
								webDigitBox.Name = "Txt_" + fieldName;
								webDigitBox.Length = 8;
								webDigitBox.Height = columnHeight;
								webDigitBox.Decimal_Point = decimalPoint;
								webDigitBox.STATUS_CODE = stageuStatus;
								webDigitBox.Compulsory = compulsory;
								webDigitBox.Caption = oZZCaptions.Caption(base.UID_CODE, labelId);
								webDigitBox.COLSPAN = colsSpan;
								webDigitBox.ROWSPAN = rowsSpan;
								webDigitBox.NEW_LINE = newLine;
								webDigitBox.NEW_CELL = true;
								webDigitBox.LINE_REVEAL = lineReveal;
								webDigitBox.Index = index++;
								oXForm.AddObject(webDigitBox);
							}
							else if (columnType == "boolean")
							{
								WebCheckBox webCheckBox = new WebCheckBox();
								webCheckBox.Name = "Txt_" + fieldName;
								webCheckBox.Length = 8;
								webCheckBox.Height = columnHeight;
								webCheckBox.STATUS_CODE = stageuStatus;
								webCheckBox.Compulsory = compulsory;
								webCheckBox.Caption = oZZCaptions.Caption(base.UID_CODE, labelId);
								webCheckBox.COLSPAN = colsSpan;
								webCheckBox.ROWSPAN = rowsSpan;
								webCheckBox.NEW_LINE = newLine;
								webCheckBox.NEW_CELL = true;
								webCheckBox.LINE_REVEAL = lineReveal;
								webCheckBox.Index = index++;
								oXForm.AddObject(webCheckBox);
							}
							else if (optCode != "")
							{
								WebOption webOption = new WebOption();
								webOption.Name = "Txt_" + fieldName;
								webOption.Length = 40;
								webOption.Height = columnHeight;
								webOption.Decimal_Point = decimalPoint;
								webOption.STATUS_CODE = stageuStatus;
								webOption.Compulsory = compulsory;
								webOption.Caption = oZZCaptions.Caption(base.UID_CODE, labelId);
								// Option and text fields always span 4 columns, whatever COLS_SPAN
								// holds.
								webOption.COLSPAN = 4;
								webOption.ROWSPAN = rowsSpan;
								webOption.NEW_LINE = newLine;
								webOption.NEW_CELL = true;
								webOption.LINE_REVEAL = lineReveal;
								webOption.Index = index++;
								xFieldOption.OPT_CODE = optCode;
								xFieldOption.Process();
								webOption.Option = xFieldOption.Option;
								oXForm.AddObject(webOption);
							}
							else
							{
								WebTextBox webTextBox = new WebTextBox();
								webTextBox.Name = "Txt_" + fieldName;
								webTextBox.Length = 40;
								webTextBox.Height = columnHeight;
								webTextBox.Decimal_Point = decimalPoint;
								webTextBox.STATUS_CODE = stageuStatus;
								webTextBox.Compulsory = compulsory;
								webTextBox.Caption = oZZCaptions.Caption(base.UID_CODE, labelId);
								webTextBox.COLSPAN = 4;
								webTextBox.ROWSPAN = rowsSpan;
								webTextBox.NEW_LINE = newLine;
								webTextBox.NEW_CELL = true;
								webTextBox.LINE_REVEAL = lineReveal;
								webTextBox.Index = index++;
								// A RELY_DEFAULT code attaches a lookup browser bound to
								// BASE_TABLE_NAME.BASE_COLUMN_NAME.
								if (relyDefault != "")
								{
									WebBrowser webBrowser = new WebBrowser();
									webBrowser.UGET_CODE = relyDefault;
									webBrowser.Data_Viewer = dataViewer;
									webBrowser.ACTIVE_FIELD = baseTableName + "." + baseColumnName;
									webTextBox.Browser = webBrowser;
								}
								// On blur, RELY_VIEW wins with a VIEW refresh; RELY_DEFAULT drives
								// an XREF refresh and sets UGET_CODE only when RELY_VIEW is empty.
								if (relyView != "")
								{
									webTextBox.OnBlurEvents = "RefreshData('" + relyView + "','VIEW','Txt_" + fieldName + "');";
								}
								else if (relyDefault != "")
								{
									webTextBox.OnBlurEvents = "RefreshData('" + relyDefault + "','XREF','Txt_" + fieldName + "');";
									webTextBox.UGET_CODE = relyDefault;
								}
								oXForm.AddObject(webTextBox);
							}
							// Advancing here is the loop's only exit path; without it the same row
							// would repeat forever.
							queryRows.MoveNext();
						}
						queryRows.Close();
						objTRANTBM_XUID_CODE.Name = "Txt_TRANTBM_XUID_CODE";
						objTRANTBM_XUID_CODE.Caption = oZZCaptions.Caption(base.UID_CODE, "lbl_XUID_CODE");
						objTRANTBM_XUID_CODE.Text = "UID03102A";
						oXForm.AuthObject(objTRANTBM_XUID_CODE);
						objWebHideBox.Name = "Txt_LOGON_CACHE";
						oXForm.AddObject(objWebHideBox);
						// The result grid is named after the query code, is read-only and shows 20
						// rows per page.
						objWebCells.Name = "QID03102A";
						objWebCells.PickUp = false;
						objWebCells.Trans = base.Trans;
						objWebCells.ZZLiveBlock = base.ZZLiveBlock;
						objWebCells.AsyncWxfPage = false;
						objWebCells.OperationMode = "ReadOnly";
						objWebCells.PageSize = 20;
						objWebCells.DbName = base.DbName;
						objWebCells.LOGON_LANG = base.LOGON_LANG;
						oWindow.AddWxfPanel(objWebCells);
						oWindow.AddWebForm(oXForm);
					}
					else
					{
						cAUTH_CODE = 1;
						oWindow.MessageBox(oZZCaptions.Caption(base.UID_CODE, "lbl_AccessRight"));
					}
				}
				else
				{
					cAUTH_CODE = 1;
					oWindow.MessageBox(oZZCaptions.Caption(base.UID_CODE, "lbl_InValidLogin"));
				}
			}
			else
			{
				cAUTH_CODE = 1;
				oWindow.MessageBox(oZZCaptions.Caption(base.UID_CODE, "lbl_SessionTimeOut"));
			}
			// Runs for every outcome, so the window initializes and the lnk_ values are read even
			// when access was refused.
			oWindow.OnInit(objHttpContext);
			_Initialize(objHttpContext);
		}

		/// <summary>
		/// Copies each non-empty lnk_ request value into its matching TRANTBM control; an empty
		/// value leaves the control's text unchanged.
		/// </summary>
		private void _Initialize(HttpContext objHttpContext)
		{
			if (ZZGeneral.XRequest("lnk_TRANTBM_TRANS_CODE") != "")
			{
				ZZTrace.Debug(ZFILE_NAME, "lnk_TRANTBM_TRANS_CODE=[" + ZZGeneral.XRequest("lnk_TRANTBM_TRANS_CODE") + "]");
				objTRANTBM_TRANS_CODE.Text = ZZGeneral.XRequest("lnk_TRANTBM_TRANS_CODE");
			}
			if (ZZGeneral.XRequest("lnk_TRANTBM_ITEM_NO") != "")
			{
				ZZTrace.Debug(ZFILE_NAME, "lnk_TRANTBM_ITEM_NO=[" + ZZGeneral.XRequest("lnk_TRANTBM_ITEM_NO") + "]");
				objTRANTBM_ITEM_NO.Text = ZZGeneral.XRequest("lnk_TRANTBM_ITEM_NO");
			}
			if (ZZGeneral.XRequest("lnk_TRANTBM_WH_CODE") != "")
			{
				ZZTrace.Debug(ZFILE_NAME, "lnk_TRANTBM_WH_CODE=[" + ZZGeneral.XRequest("lnk_TRANTBM_WH_CODE") + "]");
				objTRANTBM_WH_CODE.Text = ZZGeneral.XRequest("lnk_TRANTBM_WH_CODE");
			}
			if (ZZGeneral.XRequest("lnk_TRANTBM_REFX_NO") != "")
			{
				ZZTrace.Debug(ZFILE_NAME, "lnk_TRANTBM_REFX_NO=[" + ZZGeneral.XRequest("lnk_TRANTBM_REFX_NO") + "]");
				objTRANTBM_REFX_NO.Text = ZZGeneral.XRequest("lnk_TRANTBM_REFX_NO");
			}
			if (ZZGeneral.XRequest("lnk_TRANTBM_TRANS_DATE") != "")
			{
				ZZTrace.Debug(ZFILE_NAME, "lnk_TRANTBM_TRANS_DATE=[" + ZZGeneral.XRequest("lnk_TRANTBM_TRANS_DATE") + "]");
				objTRANTBM_TRANS_DATE.Text = ZZGeneral.XRequest("lnk_TRANTBM_TRANS_DATE");
			}
		}

		public override void Render(HtmlTextWriter objTextWriter)
		{
			// The viewer page needs both the lnk_FILE_Viewer flag and a file that exists at
			// ZZFILE_Url; otherwise the full window is rendered.
			bool fileExists = false;
			ZZTrace.Debug(ZFILE_NAME, ZZFILE_Url);
			if (ZZFILE_Url != "")
			{
				ZZTrace.Debug(ZFILE_NAME, ZZFILE_Url);
				if (File.Exists(ZZFILE_Url))
				{
					fileExists = true;
				}
			}
			if (FILE_Viewer && fileExists)
			{
				objTextWriter.WriteLine("<html>");
				objTextWriter.WriteLine("<head>");
				objTextWriter.WriteLine("</head>");
				objTextWriter.WriteLine("<body bgcolor=#F3F6FC topmargin=0 leftmargin=2 marginwidth=0 marginheight=0 border=0 onload='javascript:ZZXWindow();'>");
				objTextWriter.WriteLine("<form name=frmGlobal method=post id=frmGlobal>");
				objTextWriter.WriteLine("</form>");
				// The handler URL carries the cache key from the hidden field, the screen code,
				// the URL-encoded file path and the escaped language.
				oWebDocViewer.FileUrl = "PrintableDocument.ashx?Txt_LOGON_CACHE=" + objWebHideBox.Text + "&Txt_UID_CODE=UID03102A&Txt_FileURL=" + ZZGeneral.XUrlEncode(ZZFILE_Url) + "&Txt_LOGON_LANG=" + Uri.EscapeDataString(base.LOGON_LANG ?? "");
				oWebDocViewer.Render(objTextWriter);
				objTextWriter.WriteLine("</body>");
				objTextWriter.WriteLine("</html>");
			}
			else
			{
				// The grid is processed in VIEW status with the current view status, which is also
				// stored back into XStatus before the window renders.
				objWebCells.ZZLiveBlock = base.ZZLiveBlock;
				oWindow.Trans = base.Trans;
				oWindow.VIEW_STATUS_CODE = base.ZZVIEW_STATUS_CODE;
				objXStatus["ZZVIEW_STATUS_CODE"] = base.ZZVIEW_STATUS_CODE;
				objWebCells.STATUS_CODE = "VIEW";
				objWebCells.VIEW_STATUS_CODE = base.ZZVIEW_STATUS_CODE;
				objWebCells.LOGON_LANG = base.LOGON_LANG;
				objWebCells.Process();
				objWebCells.AsyncWxfPage = false;
				oWindow.WindowsStatus = objXStatus;
				oWindow.UID_CODE = "UID03102A";
				oWindow.LOGON_LANG = base.LOGON_LANG;
				oWindow.APP_PATH = base.APP_PATH;
				oWindow.Template = "";
				oWindow.Render(objTextWriter);
				StringBuilder stringBuilder = new StringBuilder();
				StringWriter stringWriter = new StringWriter(stringBuilder);
				objXStatus.CodeBlock(stringWriter);
				oWindow.CodeBlock(stringWriter);
			}
		}
	}
}
