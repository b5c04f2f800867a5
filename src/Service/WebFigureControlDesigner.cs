/*
 * Sets up design-time support for WebFigureControl. When the designer is initialized, it keeps a
 * reference to the control and makes sure the site's Web.config maps GET requests for
 * __WebFigures.ashx to WebFigureHttpHandlerFactory. It then draws a placeholder image at the
 * control's size on the design surface, and redraws it whenever the component changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Text;
using System.Web.Compilation;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.Design;

namespace MathWorks.MIDELOR.NET.WebFigures.Service
{
    class WebFigureControlDesigner : ControlDesigner
    {
        protected WebFigureControl parentControl;

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // If the component is not a WebFigureControl, parentControl stays null and
            // GetDesignTimeHtml returns an empty string. LoadWebFigureService still runs in that
            // case.
            if (component is WebFigureControl)
            {
                parentControl = (WebFigureControl)component;
            }

            LoadWebFigureService();
        }

        public override bool AllowResize
        {
            get { return true; }
        }

        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);
        }

        public override void OnComponentChanged(object sender, ComponentChangedEventArgs ce)
        {
            base.OnComponentChanged(sender, ce);

            // Rebuilds the design surface so that edits such as Width or Height show up right
            // away.
            this.UpdateDesignTimeHtml();
        }

        // need to make sure that this is handled in the Web.config
        private void LoadWebFigureService()
        {
            IWebApplication webApp =
                (IWebApplication)this.Component.Site.GetService(typeof(IWebApplication));
            Configuration webConfig = webApp.OpenWebConfiguration(false);
            HttpHandlersSection httpHandlers =
                (HttpHandlersSection)webConfig.GetSection("system.web/httpHandlers");

            string target = "__WebFigures.ashx";
            string handlerType = "MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Factories.Http.WebFigureHttpHandlerFactory";

            bool alreadyAdded = false;
            // An entry counts as present only when both its path and its type match, ignoring
            // case. An entry with the same path but a different type does not match, so a second
            // entry is added.
            foreach (HttpHandlerAction handler in httpHandlers.Handlers)
            {
                if (handler.Path.Equals(target, System.StringComparison.OrdinalIgnoreCase) &&
                    handler.Type.Equals(handlerType, System.StringComparison.OrdinalIgnoreCase))
                {
                    alreadyAdded = true;
                }
            }

            // Web.config is written only when the entry was missing, so reopening the designer
            // leaves the file unchanged.
            if (!alreadyAdded)
            {
                HttpHandlerAction webFigureHandler = new HttpHandlerAction(target,
                                                                               handlerType, // pick out the only webfigures handler
                                                                               "GET", false);

                httpHandlers.Handlers.Add(webFigureHandler);
                webConfig.Save(ConfigurationSaveMode.Modified, false);
            }
        }

        /// <summary>
        /// Produces design surface HTML that is independent of live data.
        /// </summary>
        public override string GetDesignTimeHtml()
        {
            string designTimeHTML;

            try
            {
                if (parentControl == null)
                {
                    designTimeHTML = "";
                }
                else
                {
                    StringBuilder sb = new StringBuilder();

                    string url = 
                        parentControl.Page.ClientScript
                            .GetWebResourceUrl(GetType(), "MathWorks.MIDELOR.NET.WebFigures.Service.resources.images.midelor.bmp");

                    // Height and Width are Unit values, so their text includes the unit, for
                    // example "420px".
                    sb.Append("<img alt=\"background image\" src=\"" + url + "\"  Height=\"" + parentControl.Height +
                              "\" Width=\"" + parentControl.Width + "\"/>");
 
                    designTimeHTML = sb.ToString();
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing site service, is shown as text on the design
                // surface instead of being thrown to the designer host.
                designTimeHTML = "<h3>Error</h3>Stack Trace:<br>" + e.StackTrace + "   " + e.Message + " " + e.InnerException;
            }

            return designTimeHTML;
        } 
    }
}
