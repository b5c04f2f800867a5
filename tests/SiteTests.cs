/*
 * Checks the example site end to end over HTTP. It covers the frames that Default.aspx embeds,
 * where the interface function redirects, the served script and stylesheet, error pages,
 * rendering, properties, a remote figure with no service, postbacks and the service's environment
 * variables. One Site is started for the class through IClassFixture and shared by all facts. Each
 * fact opens its own Browser and so gets a fresh session. Frames pulls the iframe sources out of a
 * page, and Id pulls the id parameter out of a source.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

public class SiteTests : IClassFixture<Site>
{
    /// <summary>
    /// This is the id of the figure in the page's second frame, the shipped logo.
    /// </summary>
    private const string ShippedId = "MathWorks.MIDELOR.NET.WebFigures.RenderEngine.DefaultWebFigures.LogoWF";
    private readonly Site site;

    public SiteTests(Site site)
    {
        this.site = site;
    }

    private static string[] Frames(Response page)
    {
        // Matches src written with a space before the equals sign, and takes the unquoted value up
        // to the next space.
        return Regex.Matches(page.Text, "<iframe[^>]*src =([^ ]*)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
    }

    private static string Id(string url)
    {
        // Parses from the question mark on; a URL without one makes Substring throw.
        return HttpUtility.ParseQueryString(url.Substring(url.IndexOf('?')))["id"];
    }

    [Fact]
    public void ThePageEmbedsTheAttachedAndTheShippedFigure()
    {
        string[] frames = Frames(new Browser(site).Get("Default.aspx"));

        // The attached figure comes first, in session scope; the shipped one comes second, in
        // scope unknown with an empty root.
        Assert.Equal(2, frames.Length);
        Assert.StartsWith("__WebFigures.ashx?function=interface&id=WebFigureControl", frames[0]);
        Assert.Contains("&scope=session", frames[0]);
        Assert.Equal("__WebFigures.ashx?function=interface&id=" + ShippedId + "&scope=unknown&root=", frames[1]);
    }

    [Fact]
    public void InterfaceRedirectsToTheViewWithTheFiguresView()
    {
        Browser browser = new Browser(site);
        string frame = Frames(browser.Get("Default.aspx"))[0];

        // The same Browser has to follow the frame, because the frame's figure has session scope
        // and this browser's cookies carry that session.
        Response view = browser.Get(frame);
        Assert.Equal(HttpStatusCode.Found, view.Status);
        // The expected view is azimuth -37, elevation 30 and a white background, the same values
        // the stub's LogoWF sets.
        Assert.Matches("^/WebResource.axd\\?d=.*\\?id=" + Id(frame) + "&scope=session&root=&backgroundcolor=%23FFFFFF&azimuth=-37&elevation=30$", view.Location);

        string html = browser.Get(view.Location).Text;
        Assert.Contains("__WebFigures.ashx?function=javascript&path=/WebFigure.js", html);
        Assert.Contains("__WebFigures.ashx?function=resource&path=/WebFigure.css", html);
    }

    [Fact]
    public void TheViewsScriptComesMinifiedAndItsStylesheetAsCss()
    {
        Browser browser = new Browser(site);
        string file = File.ReadAllText(Path.Combine(site.Repository, "src/Service/resources/javascript/WebFigure.js"));

        Response script = browser.Get("__WebFigures.ashx?function=javascript&path=/WebFigure.js");
        Assert.Equal("text/javascript", script.ContentType);
        // Minifying strips comments, so no // is left and the script is shorter than its source.
        Assert.DoesNotContain("//", script.Text);
        Assert.Contains("window.jsoncallback=function(view)", script.Text);
        Assert.True(script.Text.Length < file.Length);
        Assert.Equal("text/css", browser.Get("__WebFigures.ashx?function=resource&path=/WebFigure.css").ContentType);
    }

    [Fact]
    public void AnUnknownIdGoesToTheErrorPageWithTheHelpLinkAndNoIdToOneWithTheStackTrace()
    {
        Browser browser = new Browser(site);
        Response redirect = browser.Get("__WebFigures.ashx?function=interface&id=nothing");

        Assert.Equal(HttpStatusCode.Found, redirect.Status);
        Assert.Contains("?errorMsg=No+MIDELOR+WebFigures+are+available&linkMsg=Attaching+WebFigures&linkUrl=%2fWebResource.axd", redirect.Location);
        Response page = browser.Get(redirect.Location);
        Assert.Equal("text/html", page.ContentType);
        Assert.Contains("id=\"errorMsg\"", page.Text);

        Response noId = browser.Get("__WebFigures.ashx?function=interface");
        Assert.Equal(HttpStatusCode.Found, noId.Status);
        Assert.Contains("&stackTrace=", noId.Location);
        Response tracePage = browser.Get(noId.Location);
        Assert.Equal(HttpStatusCode.OK, tracePage.Status);
        Assert.Equal("text/html", tracePage.ContentType);
    }

    [Fact]
    public void RenderGivesAPngOfTheAskedSizeAndBadValuesTheErrorImage()
    {
        Browser browser = new Browser(site);
        string id = Id(Frames(browser.Get("Default.aspx"))[0]);

        // With no crop, the image is exactly the asked width and height.
        Response png = browser.Get("__WebFigures.ashx?function=render&scope=session&width=300&height=200&rotation=10&id=" + id);
        Assert.Equal("image/png", png.ContentType);
        Assert.Equal(new Size(300, 200), new Bitmap(new MemoryStream(png.Body)).Size);

        // An elevation that is not a number gives a redirect to a bmp image instead of a render.
        Response error = browser.Get("__WebFigures.ashx?function=render&scope=session&elevation=high&id=" + id);
        Assert.Equal(HttpStatusCode.Found, error.Status);
        Assert.Equal("image/bmp", browser.Get(error.Location).ContentType);
    }

    [Fact]
    public void PropertiesGiveTheFiguresViewAndZerosForAnUnknownId()
    {
        Browser browser = new Browser(site);
        browser.Get("Default.aspx");

        // The known id gives the logo's view and size; an unknown one gives zeros but keeps the
        // white background.
        Assert.Equal("jsoncallback({\"azimuth\":-37,\"width\":560,\"height\":420,\"elevation\":30,\"backgroundColor\":\"#FFFFFF\"});",
                     browser.Get("__WebFigures.ashx?function=properties&id=" + ShippedId).Text);
        Assert.Equal("jsoncallback({\"azimuth\":0,\"width\":0,\"height\":0,\"elevation\":0,\"backgroundColor\":\"#FFFFFF\"});",
                     browser.Get("__WebFigures.ashx?function=properties&id=nothing").Text);
    }

    [Fact]
    public void ARemoteFigureWhereNoServiceAnswersGetsTheErrorFrame()
    {
        // Single makes the fact fail unless the page holds exactly one frame.
        string frame = Frames(new Browser(site).Get("tests/Remote.aspx")).Single();

        Assert.Matches("^/WebResource.axd\\?d=.*\\?errorMsg=MIDELOR\\+WebFigures\\+are\\+not\\+functioning&", frame);
    }

    [Fact]
    public void APostbackKeepsTheAttachedFigure()
    {
        Browser browser = new Browser(site);
        Response page = browser.Get("Default.aspx");
        // Replays the page's hidden __ fields, such as the view state, URL-encoded. The pattern
        // needs name, id and value in that order.
        string form = string.Join("&", Regex.Matches(page.Text, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").Cast<Match>()
            .Select(m => m.Groups[1].Value + "=" + HttpUtility.UrlEncode(m.Groups[2].Value)));

        Response postback = browser.Post("Default.aspx", form + "&PostBack=Post+back");
        // Equal first frames mean the postback kept the same attached figure id.
        Assert.Equal(Frames(page)[0], Frames(postback)[0]);
    }

    [Fact]
    public void TheServiceVariablesSetTheLogAndTurnTheMinifierOff()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        // A second site runs on its own port, so the shared one keeps its defaults. It is
        // disposed, which ends its process, before the log is read.
        using (Site configured = new Site(new Dictionary<string, string>
        {
            { "mathworks.webfigures.logLocation", folder },
            { "mathworks.webfigures.logLevel", "finest" },
            { "mathworks.webfigures.disableJSMin", "true" }
        }))
        {
            // With the minifier off, the script is served exactly as the source file.
            Assert.Equal(File.ReadAllText(Path.Combine(site.Repository, "src/Service/resources/javascript/WebFigure.js")),
                         new Browser(configured).Get("__WebFigures.ashx?function=javascript&path=/WebFigure.js").Text);
        }
        Assert.Contains("JavaScriptHttpHandler.ProcessRequest", File.ReadAllText(Path.Combine(folder, "WFSLog.txt")));
    }
}
