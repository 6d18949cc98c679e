/*
 * Hosts the example web site in a separate application domain, requests its pages and checks the
 * HTML that the PanelEx control renders. Site.Start builds a site folder from the example page, a
 * generated Double.aspx and the needed assemblies, then returns a proxy to Site. Every test sends
 * requests through the one static Host. PostBack sends a page's hidden fields back as a query
 * string, and the tests expect each such request to flip the panel between its rolled and full
 * height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Xunit;

namespace Velrolor.Components.Tests
{
	/// <summary>
	/// 在测试进程里用 Mono 的 System.Web 运行 example/Default.aspx。
	/// </summary>
	public class Site : MarshalByRefObject
	{
		/// <summary>
		/// Copies are overwritten on each start. CreateApplicationHost creates Site inside the new
		/// domain, which is why Site derives from MarshalByRefObject and why both assemblies go
		/// into bin.
		/// </summary>
		public static Site Start()
		{
			string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
			Directory.CreateDirectory(Path.Combine(dir, "bin"));
			// The relative path climbs four folders from the test output folder, so a different
			// build output layout breaks it.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example/Default.aspx"), Path.Combine(dir, "Default.aspx"), true);
			// Thin sets 1px to check the raised minimum width of a double border. Wide sets its
			// own 100px height, so unrolling can be checked against a height other than the
			// default.
			File.WriteAllText(Path.Combine(dir, "Double.aspx"), "<%@ Page %>\n<%@ Register TagPrefix=\"vc\" Namespace=\"Velrolor.Components\" Assembly=\"Velrolor.Components\" %>\n"
				+ "<form runat=\"server\"><vc:PanelEx id=\"Thin\" runat=\"server\" BorderStyle=\"Double\" BorderWidth=\"1px\" />\n"
				+ "<vc:PanelEx id=\"Wide\" runat=\"server\" BorderStyle=\"Double\" BorderWidth=\"5px\" Height=\"100px\" /></form>");
			foreach (Type type in new Type[] { typeof(Site), typeof(PanelEx) })
				File.Copy(type.Assembly.Location, Path.Combine(dir, "bin", Path.GetFileName(type.Assembly.Location)), true);
			return (Site)ApplicationHost.CreateApplicationHost(typeof(Site), "/", dir);
		}

		public string Get(string page, string query)
		{
			// The query is passed without a leading "?". The whole response, headers excluded,
			// lands in the writer.
			StringWriter writer = new StringWriter();
			HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query, writer));
			return writer.ToString();
		}
	}

	public class PanelExTests
	{
		/// <summary>
		/// Created once, when the test class is first used, and shared by all tests.
		/// </summary>
		static readonly Site Host = Site.Start();

		// 把页面的隐藏字段放进查询字符串, 以 GET 回发
		static string PostBack(string page, string html)
		{
			string query = "";
			// The match needs the attributes in the order name, id, value. Each value is
			// HTML-decoded and then URL-encoded.
			foreach (Match field in Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\""))
				query += "&" + field.Groups[1].Value + "=" + HttpUtility.UrlEncode(HttpUtility.HtmlDecode(field.Groups[2].Value));
			// Substring(1) drops the first "&". It throws if the page has no hidden fields.
			return Host.Get(page, query.Substring(1));
		}

		[Fact]
		public void RendersBorderedWindowWithTitleBarAndDefaults()
		{
			string html = Host.Get("Default.aspx", "");
			Assert.Contains("<div id=\"PanelEx1\" MS_POSITIONING=\"GridLayout\" style=\"border-color:#C0C0FF;border-width:2px;border-style:Solid;height:240px;width:320px;\">", html);
			// 316 is the 320px width less two 2px borders.
			Assert.Contains("width=\"316\" bgColor=\"#0000FF\" border=\"0\"><TR><TD colSpan=\"3\" align=\"Left\"><FONT face=\"宋体\"><span style=\"color:White;font-size:X-Small;\">PanelEx</span>", html);
		}

		[Fact]
		public void RollButtonTogglesRollTableInRollForm()
		{
			string html = Host.Get("Default.aspx", "");
			Assert.Contains("<IMG style=\"CURSOR: hand\" onclick=\"javascript:document.Form1.all('Table2').style.visibility=document.Form1.all('Table2').style.visibility=='hidden'?'':'hidden';\" alt=\"Click here to roll the window.\" src=\"images\\roll.gif\"></TD>", html);
		}

		[Fact]
		public void TextIsWrittenToHiddenStateField()
		{
			Assert.Contains("<input type=\"hidden\" name=\"__PanelEx1_State\" id=\"__PanelEx1_State\" value=\"Hello\" />", Host.Get("Default.aspx", ""));
		}

		[Fact]
		public void EachPostBackTogglesHeightAndRaisesRoll()
		{
			// The first postback rolls the panel to 24px, and the next one restores 240px.
			string html = PostBack("Default.aspx", Host.Get("Default.aspx", ""));
			Assert.Contains("height:24px;width:320px;", html);
			Assert.Contains("<span id=\"Label1\">Roll: 24px</span>", html);
			html = PostBack("Default.aspx", html);
			Assert.Contains("height:240px;width:320px;", html);
			Assert.Contains("<span id=\"Label1\">Roll: 240px</span>", html);
			// 展开时回到页面设置的高度
			Assert.Contains("height:100px;width:320px;", PostBack("Double.aspx", PostBack("Double.aspx", Host.Get("Double.aspx", ""))));
		}

		[Fact]
		public void ToolboxBitmapIsEmbedded()
		{
			ToolboxBitmapAttribute bitmap = (ToolboxBitmapAttribute)TypeDescriptor.GetAttributes(typeof(PanelEx))[typeof(ToolboxBitmapAttribute)];
			Assert.Equal(new Size(16, 16), bitmap.GetImage(typeof(PanelEx)).Size);
		}

		[Fact]
		public void DoubleBorderIsAtLeast3pxAndNarrowsTitleBarWithoutRollImage()
		{
			string html = Host.Get("Double.aspx", "");
			Assert.Contains("border-width:3px;border-style:Double", html);
			Assert.Contains("border-width:5px;border-style:Double", html);
			// 314 is 320 less two borders raised to 3px.
			Assert.Contains("width=\"314\"", html);
			// Neither panel on this page shows the roll image.
			Assert.DoesNotContain("<IMG", html);
		}
	}
}
