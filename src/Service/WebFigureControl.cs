using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MathWorks.MIDELOR.NET.WebFigures.Service
{
	/// <summary>
	/// The WebFigure ASP.NET server control is an ASP.NET server control that allows a MIDELOR figure to be published (embedded) in an ASP.NET web page.
	/// </summary>
	[ToolboxData("<{0}:WebFigureControl runat=\"server\"></{0}:WebFigureControl>")]
    [DefaultProperty("ID")]
    [Designer("MathWorks.MIDELOR.NET.WebFigures.Service.WebFigureControlDesigner")]
    [ToolboxBitmap(typeof(WebFigureControl), "MathWorks.MIDELOR.NET.WebFigures.Service.WebFigureControl")]
	public class WebFigureControl : WebControl
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public WebFigureControl()
        {
            // A fresh GUID gives each control instance its own session key, so several controls on
            // one page never share a stored figure.
            webFigureUID = "WebFigureControl" + Guid.NewGuid();
			Width = 560;
			Height = 420;
        }

		/// <summary>
		/// the height of the control. Generally this is inferred from the webfigure. 
        /// This property must include the unit type of the value.
        /// For example: Height = &quot;420px&quot;
		/// </summary>
		public override Unit Height
		{
			get { return base.Height; }
			set { base.Height = value; }
		}

		/// <summary>
		/// The width of the control. Generally this is inferred from the webfigure. 
        /// This property must include the unit type of the value.
        /// For example: Width = &quot;560px&quot;
		/// </summary>
		public override Unit Width
		{
			get { return base.Width; }
			set { base.Width = value; }
		}

		/// <summary>
		/// See <see cref="WebControl.OnInit(EventArgs)"/>.
		/// </summary>
		protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Control state is registered so the session key and remote settings survive postbacks
            // even when view state is turned off.
            Page.RegisterRequiresControlState(this);
        }

		/// <summary>
		/// See <see cref="WebControl.SaveControlState()"/>.
		/// </summary>
		protected override object SaveControlState()
        {
            object baseState = base.SaveControlState();

            // The order of this array is the contract with LoadControlState; the two must change
            // together.
            return new object[] {baseState, webFigureUID, root, name, scope};
        }

		/// <summary>
		/// See <see cref="WebControl.LoadControlState(object)"/>.
		/// </summary>
		protected override void LoadControlState(object savedState)
        {
            // Reads the slots back in the order SaveControlState wrote them.
            object[] rgState = (object[]) savedState;

            object baseState = rgState[0];
            base.LoadControlState(baseState);

            // Restoring the saved key replaces the GUID made in the constructor, so after a
            // postback the control finds the figure it stored earlier.
            webFigureUID = (string) rgState[1];
            root = (string) rgState[2];
            name = (string) rgState[3];
            scope = (WebFigureAttachType) rgState[4];
        }

        // unique ID used to refer to webfigure in the cache
        private string webFigureUID = "";
        private string WebFigureUID
        {
            get { return webFigureUID; }
        }

		private string root = "";
        /// <summary>
        /// This property is only needed in advanced use cases.  When running the WebFigures from the same server as the web page this is not needed.
        ///
        /// The root of the WebFigureService Application.  This would typically point to the load balancer in front of the farm of servers hosting the figure.
        /// </summary>
        [Bindable(true)]
        [Category("WebFigures Remote Invocation")]
        [DefaultValue("")]
        [Description("This property is only needed in advanced use cases.  When running the WebFigures from the same server as the web page this is not needed.  The root of the WebFigureService Application.  This would typically point to the load balancer in front of the farm of servers hosting the figure.")]
        public string Root
        {
            get { return root; }
            set { root = value; }
        }

        private string name = "";
        /// <summary>
        /// This property is only needed in advanced use cases.  When running the WebFigures from the same server as the web page this is not needed.
        /// 
        /// The Name of the WebFigure to display.  This value represents the name used on the remote server to store the webfigure in cache.
        /// </summary>
        [Category("WebFigures Remote Invocation")]
        [Bindable(true)]
        [DefaultValue("")]
        [Description("This property is only needed in advanced use cases.  When running the WebFigures from the same server as the web page this is not needed.  The Name of the WebFigure to display.  This value represents the name used on the remote server to store the webfigure in cache.")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private WebFigureAttachType scope = WebFigureAttachType.unknown;
        /// <summary>
        /// This property is only needed in advanced use cases.  When running the WebFigures from the same server as the web page this is not needed.
        /// 
        /// The Scope of the WebFigure on the remote server.  A WebFigure can be attached to Session, Application, or Cache state.  If this is left blank all three will be seached.
        /// </summary>
        [Category("WebFigures Remote Invocation")]
        [DefaultValue(WebFigureAttachType.unknown)]
        [Bindable(true)]
        [Description("This property is only needed in advanced use cases.  When running the WebFigures from the same server as the web page this is not needed.  The Scope of the WebFigure on the remote server.  A WebFigure can be attached to Session, Application, or Cache state.  If this is left blank all three will be searched.")]
        public WebFigureAttachType Scope
        {
            get { return scope; }
            set { scope = value; }
        }

        /// <summary>
        /// The WebFigure MIDELOR Figure to publish (embed) in the ASP.NET web page.
        /// </summary>
        [Bindable(true)]
        [Browsable(false)]
        public virtual WebFigure WebFigure
        {
            get
            {
                try
                {
                    // Every read does a fresh lookup across all scopes; a failure is logged and
                    // reported as null, so callers cannot tell a missing figure from a failed
                    // load.
                    return WebFigureServiceUtility.GetWebFigure(WebFigureUID, WebFigureAttachType.unknown);
                }
                catch (Exception e)
                {
                    WebFigureServiceLogger.Throwing(new MWLogInstance("WebFigureControl", "WebFigure", "unknown session"), e);
                    return null;
                }
            }
            set
            {
                HttpContext context = HttpContext.Current;
                // Stores only in session under this control's key, and needs a live HttpContext
                // with session state enabled.
                context.Session[WebFigureUID] = value;
            }
        }

		/// <summary>
		/// See <see cref="WebControl.RenderContents"/>.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter output)
        {
            // A remote Name is used only when no local figure exists; a figure stored locally
            // always wins over the remote settings.
            if (Name != null && Name.Length > 0 && WebFigure == null)
            {
                output.Write(WebFigureServiceUtility.GetHTMLEmbedString(Name, Root, Scope, Height, Width));
            }
			else if (WebFigure == null)
			{
				// write out an html chunk that is a placement holder for the width, height
				output.Write(WebFigureServiceUtility.GetHTMLEmbedString(Height, Width));
			}
            else
            {
                 // Local figures are always embedded with session scope, matching where the
                 // WebFigure setter stores them.
                 output.Write(WebFigureServiceUtility.GetHTMLEmbedString(WebFigureUID, WebFigureAttachType.session, Height, Width));
            }
        }
	}
}
