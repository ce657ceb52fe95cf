/*
 * Renders form fields as HTML inputs, each WebObject writing one control with Text as its current
 * value. Subclasses only change the input type, or override Render for checkboxes, selects and
 * plain text, and XForm places them on the page. WebBTNS turns button rows into toolbar buttons,
 * and WebDocViewer frames a generated document's URL.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace Ixlelin.Framework.UI
{
	public class WebObject
	{
		public string Name, Text = "", Caption, STATUS_CODE, OnBlurEvents, UGET_CODE;

		public int Length, Height, Decimal_Point, COLSPAN, ROWSPAN, Index;

		public bool Compulsory, NEW_LINE, NEW_CELL, LINE_REVEAL;

		public WebBrowser Browser;

		protected string Type = "text", Attributes = "";

		public virtual void Render(TextWriter writer)
		{
			// Attributes is appended as given, so it carries its own leading space.
			writer.Write("<input type=\"{0}\" name=\"{1}\" value=\"{2}\" onblur=\"{3}\"{4}>", Type, Name, HttpUtility.HtmlAttributeEncode(Text), HttpUtility.HtmlAttributeEncode(OnBlurEvents), Attributes);
		}
	}

	public class WebTextBox : WebObject
	{
	}

	public class WebDateBox : WebObject
	{
		public WebDateBox()
		{
			Type = "date";
		}
	}

	public class WebDigitBox : WebObject
	{
		public WebDigitBox()
		{
			Type = "number";
		}

		public override void Render(TextWriter writer)
		{
			// Step is one unit in the last decimal place: Decimal_Point 3 gives 0.001, and 0 gives
			// 1.
			Attributes = " step=\"" + (Decimal_Point == 0 ? "1" : "0." + new string('0', Decimal_Point - 1) + "1") + "\"";
			base.Render(writer);
		}
	}

	public class WebCheckBox : WebObject
	{
		public override void Render(TextWriter writer)
		{
			// Checked only when Text is exactly "Y"; a ticked box posts "Y" and an unticked box
			// posts nothing.
			writer.Write("<input type=\"checkbox\" name=\"{0}\" value=\"Y\"{1}>", Name, Text == "Y" ? " checked" : "");
		}
	}

	public class WebHideBox : WebObject
	{
		public WebHideBox()
		{
			Type = "hidden";
		}
	}

	public class WebCaption : WebObject
	{
		public override void Render(TextWriter writer)
		{
			writer.Write(HttpUtility.HtmlEncode(Text));
		}
	}

	public class WebOption : WebObject
	{
		public List<KeyValuePair<string, string>> Option;

		public override void Render(TextWriter writer)
		{
			writer.Write("<select name=\"{0}\">", Name);
			// An optional field gets a leading empty choice, which posts "".
			if (!Compulsory)
			{
				writer.Write("<option value=\"\"></option>");
			}
			foreach (KeyValuePair<string, string> option in Option)
			{
				// The option whose key equals Text is preselected; Option must be set before
				// rendering.
				writer.Write("<option value=\"{0}\"{1}>{2}</option>", HttpUtility.HtmlAttributeEncode(option.Key), option.Key == Text ? " selected" : "", HttpUtility.HtmlEncode(option.Value));
			}
			writer.Write("</select>");
		}
	}

	public class WebBrowser
	{
		public string UGET_CODE, Data_Viewer, ACTIVE_FIELD;
	}

	public class WebTR
	{
	}

	public class ZZUSRDefine
	{
		public string ZZLiveBlock;
	}

	public class WebPanels : List<string>
	{
	}

	public class WebDocViewer
	{
		public string FileUrl;

		public void Render(TextWriter writer)
		{
			writer.WriteLine("<iframe src=\"{0}\" width=\"100%\" height=\"600\"></iframe>", HttpUtility.HtmlAttributeEncode(FileUrl));
		}
	}

	public class WebBTNS : List<VContexts>
	{
		public void Render(TextWriter writer)
		{
			foreach (VContexts vContexts in this)
			{
				// A javascript row runs XEVENT_CODE as script; any other row stores XEVENT_CODE in
				// the form's hidden ZZEventStatus and submits, which BaseAction.Process then
				// dispatches.
				string script = vContexts.getValue("BTN_ATVT_CODE") == "javascript" ? vContexts.getValue("XEVENT_CODE") : "document.frmGlobal.ZZEventStatus.value='" + vContexts.getValue("XEVENT_CODE") + "';document.frmGlobal.submit();";
				writer.WriteLine("<input type=\"button\" id=\"{0}\" value=\"{1}\" onclick=\"{2}\">", vContexts.getValue("BUTTON_ID"), HttpUtility.HtmlAttributeEncode(vContexts.getValue("Caption")), HttpUtility.HtmlAttributeEncode(script));
			}
		}
	}
}
