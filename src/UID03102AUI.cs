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
	public class UID03102AUI : BaseAction
	{
		private const string ZFILE_NAME = "UID03102AUI";

		private XForm oXForm;

		private WebPanels objWebPanels;

		private ZZCaptions oZZCaptions;

		private static ConcurrentDictionary<string, VContexts> oData = new ConcurrentDictionary<string, VContexts>();

		private XStatus objXStatus = new XStatus();

		private WebCells objWebCells = new WebCells();

		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();

		private Window oWindow = new Window();

		private WebBTNS objWebBTNS = new WebBTNS();

		private WebDocViewer oWebDocViewer = new WebDocViewer();

		private bool FILE_Viewer;

		private string ZZFILE_Url = "";

		private int cAUTH_CODE;

		private WebHideBox objWebHideBox = new WebHideBox();

		protected WebCaption objTRANTBM_XUID_CODE = new WebCaption();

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

		public override void OnPreview()
		{
			objUID03102ABB.FileName = "UID03102A";
			objUID03102ABB.ZZLiveBlock = base.ZZLiveBlock;
			objUID03102ABB.ZZLOGON_ID = base.ZZLOGON_ID;
			objUID03102ABB.Trans = base.Trans;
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
			objWebCells.LOGON_CACHE = xDataCache.LOGON_CACHE;
			string value = base.APP_PATH + "cfg\\PrintableDocument.xml";
			if (!File.Exists(value))
			{
				value = base.APP_PATH + "cfg\\PrintableDocument.config";
			}
			if (File.Exists(value))
			{
				StringBuilder stringBuilder = new StringBuilder();
				if (File.Exists(value))
				{
					stringBuilder = ZZGeneral.ReadStream(value);
				}
				VContexts vContexts = new VContexts(stringBuilder.ToString());
				string value2 = vContexts.getValue("DefaultPrintableDocument");
				string text = "";
				if (string.IsNullOrEmpty(value2))
				{
					value2 = "ll";
				}
				string value3 = vContexts.getValue(value2);
				text = base.APP_PATH + "System\\Extensions\\" + value3 + ".dll";
				if (File.Exists(text))
				{
					Assembly assembly = Util.ReadAssembly(text);
					PrintableDocument printableDocument = (PrintableDocument)assembly.CreateInstance(value3);
					string text2 = base.APP_PATH + "Layouts\\Default\\UID03102A.lst";
					if (File.Exists(text2))
					{
						objWebCells.Wxf_LLViewer = true;
					}
					printableDocument.LOGON_LANG = base.LOGON_LANG;
					printableDocument.UID_CODE = "UID03102A";
					printableDocument.APP_PATH = base.APP_PATH;
					printableDocument.Trans = base.Trans;
					printableDocument.Template = text2;
					printableDocument.WXFLite = objUID03102ABB.WXFLite;
					printableDocument.Execute();
					ZZFILE_Url = printableDocument.FileUrl;
					ZZTrace.Error("UID03102AUI", ZZFILE_Url, new object[0]);
				}
			}
			if (xDataCache.LOGON_CACHE != "")
			{
				VContexts vContexts2 = new VContexts();
				vContexts2["BUTTON_ID"] = "btn_" + base.UID_CODE;
				vContexts2["Caption"] = oZZCaptions.Caption(base.UID_CODE, "lbl_Export_Xls");
				vContexts2["BTN_ATVT_CODE"] = "javascript";
				vContexts2["STAGEU_STATUS"] = "";
				vContexts2["STATUS_CODE"] = "";
				vContexts2["XEVENT_CODE"] = "window.open('../UPl/PrintableDocument.ashx?Txt_LOGON_CACHE=" + xDataCache.LOGON_CACHE + "&Txt_UID_CODE=" + base.UID_CODE + "&l=" + HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(base.LOGON_LANG ?? "")) + "&d=" + base.DbName + "&lnk_DefaultPrintableDocument=xls');";
				vContexts2["MESSAGE_ID"] = "";
				vContexts2["STAGE_CODE"] = "";
				vContexts2["BTN_HK_CODE"] = "";
				vContexts2["TITLE_ID"] = "";
				vContexts2["ICON_CODE"] = "Xls.gif";
				oXForm.AddXFuns(vContexts2);
			}
			objWebHideBox.Text = objWebCells.LOGON_CACHE;
			oWindow.Java_Script = $"llViewer('','UID03102A','{ZZGeneral.XUrlEncode(ZZFILE_Url)}');";
		}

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
			xDataCache.LOGON_CACHE = ZZGeneral.XUID();
			xDataCache.APP_PATH = base.APP_PATH;
			xDataCache.ZZLOGON_ID = base.ZZLOGON_ID;
			xDataCache.ZZLiveBlock = base.ZZLiveBlock;
			xDataCache.DbName = base.DbName;
			xDataCache.UID_CODE = "UID03102A";
			xDataCache.IPAddress = ZZGeneral.IPAddress();
			xDataCache.CONTEXT = objUID03102ABB.WXFLite;
			ZZTrace.Debug("UID03102AUI", objUID03102ABB.WXFLite.RecordCount, new object[0]);
			xDataCache.Write();
			string value = base.APP_PATH + "Layouts\\Default\\UID03102A.lst";
			if (base.LOGON_LANG != "")
			{
				if (File.Exists(base.APP_PATH + "Layouts\\Default\\" + base.LOGON_LANG + "\\UID03102A.lst"))
				{
					value = base.APP_PATH + "Layouts\\Default\\" + base.LOGON_LANG + "\\UID03102A.lst";
				}
			}
			if (File.Exists(value))
			{
				objWebCells.Wxf_LLViewer = true;
			}
			if (xDataCache.LOGON_CACHE != "")
			{
				VContexts vContexts = new VContexts();
				vContexts["BUTTON_ID"] = "btn_" + base.UID_CODE;
				vContexts["Caption"] = oZZCaptions.Caption(base.UID_CODE, "lbl_Export_Xls");
				vContexts["BTN_ATVT_CODE"] = "javascript";
				vContexts["STAGEU_STATUS"] = "";
				vContexts["STATUS_CODE"] = "";
				vContexts["XEVENT_CODE"] = "window.open('../UPl/PrintableDocument.ashx?Txt_LOGON_CACHE=" + xDataCache.LOGON_CACHE + "&Txt_UID_CODE=" + base.UID_CODE + "&l=" + HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(base.LOGON_LANG ?? "")) + "&d=NIX&lnk_DefaultPrintableDocument=xls');";
				vContexts["MESSAGE_ID"] = "";
				vContexts["STAGE_CODE"] = "";
				vContexts["BTN_HK_CODE"] = "";
				vContexts["TITLE_ID"] = "";
				vContexts["ICON_CODE"] = "Xls.gif";
				oXForm.AddXFuns(vContexts);
			}
			objWebCells.LOGON_CACHE = xDataCache.LOGON_CACHE;
			objWebHideBox.Text = xDataCache.LOGON_CACHE;
		}

		public override void OnCancel()
		{
			string text = objWebHideBox.Text;
			base.ZZVIEW_STATUS_CODE = base.ZZEventStatus;
		}

		public override void Process()
		{
			if (cAUTH_CODE == 1)
			{
				return;
			}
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
				oWindow.MessageBox(messageInfo.XMessageInfo("UID03102A", ex.Name, ex.Logistic, ex.Refx));
				ZZTrace.Error("UID03102AUI", "<HR>MessageInfo=[" + ex.Message + "]<HR>Source=[" + ex.Source + "]<HR>StackTrace=[" + ex.StackTrace + "]<HR>TargetSite=[" + ex.TargetSite + "]");
			}
			catch (StreamException ex2)
			{
				oWindow.MessageBox(ex2.Message);
				ZZTrace.Error("UID03102AUI", "<HR>MessageInfo=[" + ex2.Message + "]<HR>Source=[" + ex2.Source + "]<HR>StackTrace=[" + ex2.StackTrace + "]<HR>TargetSite=[" + ex2.TargetSite + "]");
			}
			catch (Exception ex3)
			{
				oWindow.MessageBox(ex3.Message);
				ZZTrace.Error("UID03102AUI", "<HR>MessageInfo=[" + ex3.Message + "]<HR>Source=[" + ex3.Source + "]<HR>StackTrace=[" + ex3.StackTrace + "]<HR>TargetSite=[" + ex3.TargetSite + "]");
			}
			finally
			{
				ZZTrace.Debug("UID03102AUI", "Finally");
			}
		}

		public override void OnInit(HttpContext objHttpContext)
		{
			base.UID_CODE = "UID03102A";
			objXStatus.OnInit(objHttpContext);
			objXStatus["ZZXUID_CODE"] = base.UID_CODE;
			objXStatus["ZZUSQL_CODE"] = "QID03102A";
			base.ZZLiveBlock = objXStatus["ZZLiveBlock"];
			base.ZZEventStatus = objXStatus["ZZEventStatus"];
			base.ZZEventArgs = objXStatus["ZZEventArgs"];
			base.ZZVIEW_STATUS_CODE = objXStatus["ZZVIEW_STATUS_CODE"];
			base.LOGON_LANG = objXStatus["LOGON_LANG"];
			base.DbName = ZZGeneral.DbName();
			base.Trans = new StreamContext(base.DbName);
			XLiveManagement xLiveManagement = XLiveManagement.getInstance();
			xLiveManagement.DbName = base.DbName;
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
			dbTab dbTab = new dbTab();
			dbTab.ZZLiveBlock = base.ZZLiveBlock;
			dbTab.Trans = base.Trans;
			dbTab.LOGON_LANG = base.LOGON_LANG;
			dbTab.UID_CODE = base.UID_CODE;
			dbTab.Create();
			objWebPanels = dbTab.Panels;
			oWindow.DbName = base.DbName;
			oWindow.AddPanels(objWebPanels);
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
						string value = base.APP_PATH + "Layouts\\Default\\UID03102A.lst";
						if (base.LOGON_LANG != "")
						{
							if (File.Exists(base.APP_PATH + "Layouts\\Default\\" + base.LOGON_LANG + "\\UID03102A.lst"))
							{
								value = base.APP_PATH + "Layouts\\Default\\" + base.LOGON_LANG + "\\UID03102A.lst";
							}
						}
						if (File.Exists(value) && !ZZGeneral.IsMobile())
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
						ZZUSRDefine zZUSRDefine = new ZZUSRDefine();
						zZUSRDefine.ZZLiveBlock = base.ZZLiveBlock;
						WebTR webTR = new WebTR();
						XOption xOption = new XOption();
						xOption.ZZLiveBlock = objXStatus["ZZLiveBlock"];
						xOption.UID_CODE = base.UID_CODE;
						xOption.Trans = base.Trans;
						xOption.LOGON_LANG = base.LOGON_LANG;
						xOption.All_Opt = true;
						XOption xOption2 = new XOption();
						xOption2.ZZLiveBlock = base.ZZLiveBlock;
						xOption2.UID_CODE = base.UID_CODE;
						xOption2.Trans = base.Trans;
						xOption2.LOGON_LANG = base.LOGON_LANG;
						if (ZZGeneral.XRequest("lnk_FILE_Viewer") == "Y")
						{
							FILE_Viewer = true;
						}
						else
						{
							FILE_Viewer = false;
						}
						QueryRows queryRows = new QueryRows(base.Trans);
						queryRows.CommandText = "SELECT * FROM ZUPRGDTM WHERE UID_CODE = '" + base.UID_CODE.Replace("'", "''") + "' AND ACTIVE_BIT<>0 ORDER BY ORDINAL";
						queryRows.Open();
						int num2 = 10000;
						while (true)
						{
							if (queryRows.EOF)
							{
								break;
							}
							string value2 = queryRows.getValue("TABLE_NAME");
							string value3 = queryRows.getValue("COLUMN_NAME");
							string value4 = queryRows.getValue("STAGEU_STATUS");
							string value5 = queryRows.getValue("BASE_COLUMN_NAME");
							string value6 = queryRows.getValue("BASE_TABLE_NAME");
							string value7 = queryRows.getValue("COLUMN_CLASS_CODE");
							string text = queryRows.getValue("COLUMN_TP_CODE");
							string value8 = queryRows.getValue("DATA_VIEWER");
							string value9 = queryRows.getValue("RELY_DEFAULT");
							string value10 = queryRows.getValue("RELY_VIEW");
							string value11 = queryRows.getValue("OPT_CODE");
							bool flag = !queryRows.getBoolean("COLUMN_NULLABLE");
							bool all_Opt = queryRows.getBoolean("LINE_REVEAL");
							bool contraLine = queryRows.getBoolean("NEW_LINE");
							string cAPTION_ID = queryRows.getValue("LABEL_ID");
							int cOLS_SPAN = queryRows.getInteger("COLS_SPAN");
							int rOWS_SPAN = queryRows.getInteger("ROWS_SPAN");
							int num3 = queryRows.getInteger("COLUMN_HEIGHT");
							int decimalPoint = 0;
							string text2 = value2 + "_" + value3;
							string text3 = base.DbName + "_COLUMN_" + text2;
							if (oData.ContainsKey(text3))
							{
								VContexts vContexts = oData[text3];
								text = vContexts.getValue("COLUMN_TP_CODE");
								decimalPoint = vContexts.getInteger("DECIMAL_POINT");
							}
							else
							{
								QueryRows queryRows2 = new QueryRows(base.Trans);
								VContexts vContexts = new VContexts();
								QueryRows queryRows3 = queryRows2;
								queryRows3.CommandText = "SELECT COLUMN_TP_CODE,DECIMAL_POINT FROM ZUCOLUTM WHERE TABLE_NAME = '" + value2.Replace("'", "''") + "' AND COLUMN_NAME='" + value3.Replace("'", "''") + "'";
								queryRows2.Open();
								if (!queryRows2.EOF)
								{
									vContexts["COLUMN_TP_CODE"] = queryRows2.getValue("COLUMN_TP_CODE");
									vContexts["DECIMAL_POINT"] = queryRows2.getInteger("DECIMAL_POINT");
								}
								else
								{
									vContexts["COLUMN_TP_CODE"] = text;
									vContexts["DECIMAL_POINT"] = 0;
								}
								queryRows2.Close();
								oData[text3] = vContexts;
								text = vContexts.getValue("COLUMN_TP_CODE");
								decimalPoint = vContexts.getInteger("DECIMAL_POINT");
							}
							if (text == "decimal" && value7 != "")
							{
								QueryRows queryRows4 = new QueryRows(base.Trans);
								queryRows4.CommandText = "SELECT DECIMAL_POINT FROM ZTCLASSM WHERE COLUMN_CLASS_CODE = '" + value7.Replace("'", "''") + "'";
								queryRows4.Open();
								if (!queryRows4.EOF)
								{
									decimalPoint = queryRows4.getInteger("DECIMAL_POINT");
								}
								queryRows4.Close();
							}
							if (text == "datetime")
							{
								WebDateBox oWebObject = new WebDateBox();
								oWebObject.Name = "Txt_" + text2 + "_FM";
								oWebObject.Length = 40;
								oWebObject.Height = num3;
								oWebObject.Decimal_Point = decimalPoint;
								oWebObject.STATUS_CODE = value4;
								oWebObject.Compulsory = flag;
								oWebObject.Caption = oZZCaptions.Caption(base.UID_CODE, cAPTION_ID);
								oWebObject.COLSPAN = cOLS_SPAN;
								oWebObject.ROWSPAN = rOWS_SPAN;
								oWebObject.NEW_LINE = contraLine;
								oWebObject.NEW_CELL = true;
								oWebObject.LINE_REVEAL = all_Opt;
								oWebObject.Index = num2++;
								oXForm.AddObject(oWebObject);
								if (value2 != "VARIABLE")
								{
									oWebObject = new WebDateBox();
									oWebObject.Name = "Txt_" + text2 + "_TO";
									oWebObject.Length = 40;
									oWebObject.Height = num3;
									oWebObject.Decimal_Point = decimalPoint;
									oWebObject.STATUS_CODE = value4;
									oWebObject.Compulsory = flag;
									oWebObject.Caption = oZZCaptions.Caption(base.UID_CODE, cAPTION_ID);
									oWebObject.COLSPAN = cOLS_SPAN;
									oWebObject.ROWSPAN = rOWS_SPAN;
									oWebObject.NEW_LINE = false;
									oWebObject.NEW_CELL = true;
									oWebObject.LINE_REVEAL = all_Opt;
									oWebObject.Index = num2++;
									oXForm.AddObject(oWebObject);
								}
							}
							else if (text == "decimal")
							{
								WebDigitBox oWebObject2 = new WebDigitBox();
								oWebObject2.Name = "Txt_" + text2;
								oWebObject2.Length = 8;
								oWebObject2.Height = num3;
								oWebObject2.Decimal_Point = decimalPoint;
								oWebObject2.STATUS_CODE = value4;
								oWebObject2.Compulsory = flag;
								oWebObject2.Caption = oZZCaptions.Caption(base.UID_CODE, cAPTION_ID);
								oWebObject2.COLSPAN = cOLS_SPAN;
								oWebObject2.ROWSPAN = rOWS_SPAN;
								oWebObject2.NEW_LINE = contraLine;
								oWebObject2.NEW_CELL = true;
								oWebObject2.LINE_REVEAL = all_Opt;
								oWebObject2.Index = num2++;
								oXForm.AddObject(oWebObject2);
							}
							else if (text == "boolean")
							{
								WebCheckBox oWebObject3 = new WebCheckBox();
								oWebObject3.Name = "Txt_" + text2;
								oWebObject3.Length = 8;
								oWebObject3.Height = num3;
								oWebObject3.STATUS_CODE = value4;
								oWebObject3.Compulsory = flag;
								oWebObject3.Caption = oZZCaptions.Caption(base.UID_CODE, cAPTION_ID);
								oWebObject3.COLSPAN = cOLS_SPAN;
								oWebObject3.ROWSPAN = rOWS_SPAN;
								oWebObject3.NEW_LINE = contraLine;
								oWebObject3.NEW_CELL = true;
								oWebObject3.LINE_REVEAL = all_Opt;
								oWebObject3.Index = num2++;
								oXForm.AddObject(oWebObject3);
							}
							else if (value11 != "")
							{
								WebOption oWebObject4 = new WebOption();
								oWebObject4.Name = "Txt_" + text2;
								oWebObject4.Length = 40;
								oWebObject4.Height = num3;
								oWebObject4.Decimal_Point = decimalPoint;
								oWebObject4.STATUS_CODE = value4;
								oWebObject4.Compulsory = flag;
								oWebObject4.Caption = oZZCaptions.Caption(base.UID_CODE, cAPTION_ID);
								oWebObject4.COLSPAN = 4;
								oWebObject4.ROWSPAN = rOWS_SPAN;
								oWebObject4.NEW_LINE = contraLine;
								oWebObject4.NEW_CELL = true;
								oWebObject4.LINE_REVEAL = all_Opt;
								oWebObject4.Index = num2++;
								xOption2.OPT_CODE = value11;
								xOption2.Process();
								oWebObject4.Option = xOption2.Option;
								oXForm.AddObject(oWebObject4);
							}
							else
							{
								WebTextBox oWebObject5 = new WebTextBox();
								oWebObject5.Name = "Txt_" + text2;
								oWebObject5.Length = 40;
								oWebObject5.Height = num3;
								oWebObject5.Decimal_Point = decimalPoint;
								oWebObject5.STATUS_CODE = value4;
								oWebObject5.Compulsory = flag;
								oWebObject5.Caption = oZZCaptions.Caption(base.UID_CODE, cAPTION_ID);
								oWebObject5.COLSPAN = 4;
								oWebObject5.ROWSPAN = rOWS_SPAN;
								oWebObject5.NEW_LINE = contraLine;
								oWebObject5.NEW_CELL = true;
								oWebObject5.LINE_REVEAL = all_Opt;
								oWebObject5.Index = num2++;
								if (value9 != "")
								{
									WebBrowser webBrowser = new WebBrowser();
									webBrowser.UGET_CODE = value9;
									webBrowser.Data_Viewer = value8;
									webBrowser.ACTIVE_FIELD = value6 + "." + value5;
									oWebObject5.Browser = webBrowser;
								}
								if (value10 != "")
								{
									oWebObject5.OnBlurEvents = "RefreshData('" + value10 + "','VIEW','Txt_" + text2 + "');";
								}
								else if (value9 != "")
								{
									oWebObject5.OnBlurEvents = "RefreshData('" + value9 + "','XREF','Txt_" + text2 + "');";
									oWebObject5.UGET_CODE = value9;
								}
								oXForm.AddObject(oWebObject5);
							}
							queryRows.MoveNext();
						}
						queryRows.Close();
						objTRANTBM_XUID_CODE.Name = "Txt_TRANTBM_XUID_CODE";
						objTRANTBM_XUID_CODE.Caption = oZZCaptions.Caption(base.UID_CODE, "lbl_XUID_CODE");
						objTRANTBM_XUID_CODE.Text = "UID03102A";
						oXForm.AuthObject(objTRANTBM_XUID_CODE);
						objWebHideBox.Name = "Txt_LOGON_CACHE";
						oXForm.AddObject(objWebHideBox);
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
			oWindow.OnInit(objHttpContext);
			_Initialize(objHttpContext);
		}

		private void _Initialize(HttpContext objHttpContext)
		{
			if (ZZGeneral.XRequest("lnk_TRANTBM_TRANS_CODE") != "")
			{
				ZZTrace.Debug("UID03102AUI", "lnk_TRANTBM_TRANS_CODE=[" + ZZGeneral.XRequest("lnk_TRANTBM_TRANS_CODE") + "]");
				objTRANTBM_TRANS_CODE.Text = ZZGeneral.XRequest("lnk_TRANTBM_TRANS_CODE");
			}
			if (ZZGeneral.XRequest("lnk_TRANTBM_ITEM_NO") != "")
			{
				ZZTrace.Debug("UID03102AUI", "lnk_TRANTBM_ITEM_NO=[" + ZZGeneral.XRequest("lnk_TRANTBM_ITEM_NO") + "]");
				objTRANTBM_ITEM_NO.Text = ZZGeneral.XRequest("lnk_TRANTBM_ITEM_NO");
			}
			if (ZZGeneral.XRequest("lnk_TRANTBM_WH_CODE") != "")
			{
				ZZTrace.Debug("UID03102AUI", "lnk_TRANTBM_WH_CODE=[" + ZZGeneral.XRequest("lnk_TRANTBM_WH_CODE") + "]");
				objTRANTBM_WH_CODE.Text = ZZGeneral.XRequest("lnk_TRANTBM_WH_CODE");
			}
			if (ZZGeneral.XRequest("lnk_TRANTBM_REFX_NO") != "")
			{
				ZZTrace.Debug("UID03102AUI", "lnk_TRANTBM_REFX_NO=[" + ZZGeneral.XRequest("lnk_TRANTBM_REFX_NO") + "]");
				objTRANTBM_REFX_NO.Text = ZZGeneral.XRequest("lnk_TRANTBM_REFX_NO");
			}
			if (ZZGeneral.XRequest("lnk_TRANTBM_TRANS_DATE") != "")
			{
				ZZTrace.Debug("UID03102AUI", "lnk_TRANTBM_TRANS_DATE=[" + ZZGeneral.XRequest("lnk_TRANTBM_TRANS_DATE") + "]");
				objTRANTBM_TRANS_DATE.Text = ZZGeneral.XRequest("lnk_TRANTBM_TRANS_DATE");
			}
		}

		public override void Render(HtmlTextWriter objTextWriter)
		{
			bool flag = false;
			ZZTrace.Debug("UID03102AUI", ZZFILE_Url);
			if (ZZFILE_Url != "")
			{
				ZZTrace.Debug("UID03102AUI", ZZFILE_Url);
				if (File.Exists(ZZFILE_Url))
				{
					flag = true;
				}
			}
			if (FILE_Viewer && flag)
			{
				objTextWriter.WriteLine("<html>");
				objTextWriter.WriteLine("<head>");
				objTextWriter.WriteLine("</head>");
				objTextWriter.WriteLine("<body bgcolor=#F3F6FC topmargin=0 leftmargin=2 marginwidth=0 marginheight=0 border=0 onload='javascript:ZZXWindow();'>");
				objTextWriter.WriteLine("<form name=frmGlobal method=post id=frmGlobal>");
				objTextWriter.WriteLine("</form>");
				oWebDocViewer.FileUrl = "PrintableDocument.ashx?Txt_LOGON_CACHE=" + objWebHideBox.Text + "&Txt_UID_CODE=UID03102A&Txt_FileURL=" + ZZGeneral.XUrlEncode(ZZFILE_Url) + "&Txt_LOGON_LANG=" + Uri.EscapeDataString(base.LOGON_LANG ?? "");
				oWebDocViewer.Render(objTextWriter);
				objTextWriter.WriteLine("</body>");
				objTextWriter.WriteLine("</html>");
			}
			else
			{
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
				StringWriter objTextWriter2 = new StringWriter(stringBuilder);
				objXStatus.CodeBlock(objTextWriter2);
				oWindow.CodeBlock(objTextWriter2);
			}
		}
	}
}
