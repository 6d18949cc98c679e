/*
 * Renders an ASP.NET panel as a bordered box with a colored title bar. It can also show a
 * clickable image whose client-side script toggles the visibility of a named table inside a named
 * form. Most appearance properties are held in plain fields, so only Text and the collapsed flag
 * persist across postbacks through ViewState. CreateChildControls emits the markup as literal
 * chunks around a title Label. OnInit registers the control for postback data and OnPreRender
 * writes a hidden field. On each postback, LoadPostData flips the collapsed flag, swaps the height
 * and reports a change so the Roll event fires.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Velrolor.Components
{
	

	/// <summary>
	/// Each value's name is written with ToString straight into the title cell's align attribute,
	/// so the member names double as HTML values.
	/// </summary>
	public enum Alignment
	{
		Left,
		Right,
		Center
	}
	[ToolboxData("<{0}:PanelEx runat=server></{0}:PanelEx>"),
	DefaultProperty("Text"),ToolboxBitmap(typeof(PanelEx))]
	/// <summary>
	/// Extends the Microsoft Web Panel control to add some common fuctions and to look cool.
	/// </summary>
	public class PanelEx : Panel ,INamingContainer,IPostBackDataHandler
	{
		string text;
		/// <summary>
		/// Kept in ViewState so the toggle survives postbacks; it reads as false when nothing has
		/// been stored yet.
		/// </summary>
		bool Collapsed//是否滚动
		{
			get
			{
				Object obj = ViewState["Collapsed"];
				return (obj == null) ? false : (bool) obj;
			}
			set{ViewState["Collapsed"] = value;}
		}
		/// <summary>
		/// Held in a plain field, not ViewState, so OnInit reloads it on every request before
		/// LoadPostData can use it to expand the panel.
		/// </summary>
		Unit OldHeight;//记录原始高度
		private Unit m_BorderWidth;
		private Color m_BorderColor;
		private BorderStyle m_BorderStyle;
		private string m_Title;
		private Color m_TitleBackColor;
		private Color m_TitleForeColor;
		private Alignment m_TitleAlign;
		private string m_RollImageURL;
		private string m_RollForm;
		private string m_RollTable;
		bool m_RollEnabled = false;


		public event EventHandler Roll;

		public PanelEx():base()
		{
			Collapsed = false;
			Title = "标题";
			this.TitleBackColor = Color.Blue;
			this.TitleForeColor = Color.White;
			this.TitleAlign = Alignment.Left;
			this.BorderColor = Color.FromArgb(255,192,192,255);
			this.BorderWidth = Unit.Pixel(2);			
			this.BorderStyle = BorderStyle.Solid;
			RollEnabled = false;
			RollImageURL = "images\\roll.gif";
			RollForm = "Form1";
			RollTable = "Table2";
			this.Width = Unit.Pixel(320);
			this.Height = Unit.Pixel(240);
			OldHeight = this.Height;
		}

		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue("DemoPanelEx")
		]
		public string Text
		{
			get
			{
				Object obj = ViewState["Text"];
				// Also caches the value in the text field. It returns an empty string when unset,
				// and that string is what OnPreRender writes into the hidden field.
				text = (obj == null) ? string.Empty : (string) obj;
				return text;
			}
			set
			{
				text = value;
				ViewState["Text"] = value;
			}
		}

		[
		DescriptionAttribute("Title for this window."),
		CategoryAttribute("Text")]
		public string Title
		{
			get{return m_Title;}
			set{m_Title = value;}
		}
		/// <summary>
		/// These overrides keep their values in private fields, not ViewState, so a value set at
		/// run time lasts only for the current request.
		/// </summary>
		[
		Category("Appearance"),
		Description("Specify the border color of the window.")]	
		public override Color BorderColor
		{
			get{return m_BorderColor;}
			set{m_BorderColor = value;}
		}
		[
		Category("Appearance"),
		Description("Specify the border width of the window.")
		]
		public override Unit BorderWidth
		{
			get{return this.m_BorderWidth;}
			set{this.m_BorderWidth = value;}
		}
		[
		Category("Appearance"),
		Description("Specify the background color of the title.")
		]
		public Color TitleBackColor
		{
			get{return m_TitleBackColor;}
			set{m_TitleBackColor = value;}
		}

		[
		Category("Appearance"),
		Description("Specify the Foreground color of the title.")
		]
		public Color TitleForeColor
		{
			get{return m_TitleForeColor;}
			set{m_TitleForeColor = value;}
		}

		[
		Category("Appearance"),
		Description("Specify the alignment type of the title.")
		]
		public Alignment TitleAlign
		{
			get{return m_TitleAlign;}
			set{m_TitleAlign = value;}	
		}
		[
		Category("Appearance"),
		Description("Specify the border style of the window.")
		]
		public override BorderStyle BorderStyle
		{
			get{return this.m_BorderStyle;}
			set{this.m_BorderStyle = value;}
		}
					
		[
		Category("Appearance"),
		Description("Specify the roll style of the window is enabled or not.")
		]
		public bool RollEnabled
		{
			get{return this.m_RollEnabled;}
			set{this.m_RollEnabled = value;}
		}

		[
		Category("Appearance"),
		Description("Specify the roll image URL of the window.")
		]
		public string RollImageURL
		{
			get{return this.m_RollImageURL;}
			set{this.m_RollImageURL = value;}
		}
		[
		Category("Appearance"),
		Description("Specify the roll target form of the window.")
		]
		public string RollForm
		{
			get{return this.m_RollForm;}
			set{this.m_RollForm = value;}
		}
		[
		Category("Appearance"),
		Description("Specify the roll target table of the window.")
		]
		public string RollTable
		{
			get{return this.m_RollTable;}
			set{this.m_RollTable = value;}
		}

		/// <summary>
		/// For a ClientID of "Panel1" this yields "__Panel1_State", the name of the hidden field
		/// registered in OnPreRender.
		/// </summary>
		protected string HiddenID
		{
			get{return "__" + this.ClientID + "_State";}
		}

		protected string HiddenFieldVar
		{
			get{return "ob_" + this.HiddenID;}
		}
		protected override void CreateChildControls()
		{			
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append("<div id=\"" + this.UniqueID+"\"");
			stringBuilder.Append(" MS_POSITIONING=\"GridLayout\"");
			stringBuilder.Append(" style=\"border-color:#");
			// Masking with 0xffffff drops the alpha byte. The default border color
			// FromArgb(255,192,192,255) becomes 0xC0C0FF and prints as "C0C0FF".
			int bc = this.BorderColor.ToArgb() & 0xffffff;
			stringBuilder.Append(bc.ToString("X6"));
			stringBuilder.Append(";");
			// A double border needs at least 3 pixels to show two lines. The raised width is
			// written back to the property, so later reads see 3.
			if(this.BorderStyle == BorderStyle.Double) this.BorderWidth = (this.BorderWidth.Value<3)? Unit.Pixel(3):this.BorderWidth;
			stringBuilder.Append("border-width:"+this.BorderWidth);
			stringBuilder.Append(";border-style:"+this.BorderStyle.ToString());
			stringBuilder.Append(";height:"+this.Height);
			stringBuilder.Append(";width:"+this.Width+";\">");
			Controls.Add(new LiteralControl(stringBuilder.ToString()));
			stringBuilder.Remove(0,stringBuilder.Length);
			// Narrows the title table to fit inside the border: the default width of 320 gives
			// 316, or 314 with a double border.
			int iWidth = (int)this.Width.Value - 4;
			if(this.BorderStyle == BorderStyle.Double) iWidth -= 2;
			stringBuilder.Append("<TABLE id=\"TitleTable001\" style=\"Z-INDEX: 102;");
			stringBuilder.Append("WIDTH: " + iWidth);
			stringBuilder.Append("px; HEIGHT: 17px\" cellSpacing=\"1\" cellPadding=\"1\"");			
			stringBuilder.Append(" width=\""+iWidth+"\"");
			bc = this.TitleBackColor.ToArgb() & 0xffffff;
			stringBuilder.Append(" bgColor=\"#"+bc.ToString("X6")+"\" border=\"0\">");
			stringBuilder.Append("<TR><TD colSpan=\"3\" align=\""+this.TitleAlign.ToString());
			stringBuilder.Append("\"><FONT face=\"宋体\">");
            Controls.Add(new LiteralControl(stringBuilder.ToString()));
			Label lblTitle = new Label();
			lblTitle.Text = this.Title;
			lblTitle.Font.Size = FontUnit.XSmall;
			lblTitle.ForeColor = this.TitleForeColor;
			Controls.Add(lblTitle);
			stringBuilder.Remove(0,stringBuilder.Length);
			// Builds an expression such as document.Form1.all('Table2').style.visibility. The
			// image's onclick flips it between 'hidden' and '' in the browser without posting
			// back.
			if(this.RollEnabled)
			{
				stringBuilder.Append("document.");
				stringBuilder.Append(RollForm+".all('");
				stringBuilder.Append(RollTable+"').style.visibility");
				string visibleFlag = stringBuilder.ToString();
				stringBuilder.Remove(0,stringBuilder.Length);
				stringBuilder.Append("<TD align=\"right\"><IMG style=\"CURSOR: hand\" onclick=\"javascript:");
				stringBuilder.Append(visibleFlag+"=");
				stringBuilder.Append(visibleFlag+"=='hidden'?'':'hidden';\" alt=\"Click here to roll the window.\" src=\"");
				stringBuilder.Append(this.RollImageURL);
				stringBuilder.Append("\"></TD>");
			}
			stringBuilder.Append("</TD></TR></TABLE></FONT>");
			stringBuilder.Append("</div>");
			Controls.Add(new LiteralControl(stringBuilder.ToString()));
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Captures the height set on the page before LoadPostData runs, so expanding after a
			// collapse restores it.
			OldHeight = this.Height;//页面设置的高度
			if (Page != null)
				Page.RegisterRequiresPostBack(this);
		}
		protected override void OnPreRender(EventArgs args)
		{
			base.OnPreRender(args);
			if (Page != null)
			{
				// Registers the hidden field under HiddenID with Text as its value.
				Page.RegisterHiddenField(HiddenID,Text);
			}
		}

		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{//点击之后状态要变化
			// Because OnInit registers the control with RegisterRequiresPostBack, this runs on
			// every postback. Starting expanded, one postback collapses the panel to 24px and the
			// next restores OldHeight.
			this.Collapsed = !Collapsed;
			if(Collapsed)
			{
				this.Height = Unit.Pixel(24);
			}
			else
			{
				this.Height = OldHeight;
			}
			// Returning true makes ASP.NET call RaisePostDataChangedEvent, so Roll is raised after
			// every toggle.
			return true;
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{//触发事件			
			OnRoll(EventArgs.Empty);
		}
		private void OnRoll(EventArgs args)
		{
			// The null check covers the case where no handler is attached to Roll.
			if (Roll != null) 
			{
				Roll(this, args); 
			}
		}
	}

}
