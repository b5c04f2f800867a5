/*
 * Starts the example site as a child bash process, waits for it to answer and lets tests talk to
 * it. Site picks a free loopback port, finds the repository by its example/start script and polls
 * until the service answers. Browser sends GETs and form POSTs with one cookie jar, and turns
 * every outcome into a Response, including error statuses and failed connections.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// The example site, started with the README's command on a free loopback port and ended by its
/// process id.
/// </summary>
public sealed class Site : IDisposable
{
    private readonly Process process;
    public readonly string Root;
    public readonly string Repository = AppDomain.CurrentDomain.BaseDirectory;

    public Site() : this(new Dictionary<string, string>())
    {
    }

    internal Site(IDictionary<string, string> environment)
    {
        // Port 0 makes the system pick a free port; the listener is stopped at once so the site
        // can bind that port.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint) listener.LocalEndpoint).Port;
        listener.Stop();

        // Climbs from the test binaries' folder. Trimming the slash first makes GetDirectoryName
        // drop a whole level instead of only the trailing separator.
        while (!File.Exists(Path.Combine(Repository, "example", "start")))
        {
            Repository = Path.GetDirectoryName(Repository.TrimEnd('/'));
        }
        ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(Repository, "example", "start") + " " + port);
        // EnvironmentVariables is honoured only with shell execution off; the given variables are
        // added to those the tests inherit.
        start.UseShellExecute = false;
        foreach (KeyValuePair<string, string> variable in environment)
        {
            start.EnvironmentVariables[variable.Key] = variable.Value;
        }
        process = Process.Start(start);
        Root = "http://127.0.0.1:" + port + "/";

        // Polls every half second. A failed connection gives status 0, so the loop waits until the
        // service answers, the process exits, or 120 retries (about a minute) pass.
        for (int tries = 0; new Browser(this).Get("__WebFigures.ashx?function=resource").Status != HttpStatusCode.OK; tries++)
        {
            if (tries == 120 || process.HasExited)
            {
                // Kills the process before throwing, because a caller never receives an object it
                // could dispose.
                Dispose();
                throw new Exception("The example site did not start on port " + port);
            }
            Thread.Sleep(500);
        }
    }

    public void Dispose()
    {
        Process.Start("kill", process.Id.ToString()).WaitForExit();
        process.WaitForExit();
    }
}

public class Response
{
    public HttpStatusCode Status;
    public string Location;
    public string ContentType;
    public byte[] Body = new byte[0];

    public string Text
    {
        get { return Encoding.UTF8.GetString(Body); }
    }
}

/// <summary>
/// One browser session: its own cookies, and redirects are not followed.
/// </summary>
public class Browser
{
    private readonly Site site;
    private readonly CookieContainer cookies = new CookieContainer();

    public Browser(Site site)
    {
        this.site = site;
    }

    public Response Get(string url)
    {
        return Send(url, null);
    }

    public Response Post(string url, string form)
    {
        return Send(url, form);
    }

    private Response Send(string url, string form)
    {
        HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url.StartsWith("http") ? url : site.Root + url.TrimStart('/'));
        request.CookieContainer = cookies;
        // Redirects come back unfollowed, so tests can read their status and Location.
        request.AllowAutoRedirect = false;
        if (form != null)
        {
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] body = Encoding.ASCII.GetBytes(form);
            request.GetRequestStream().Write(body, 0, body.Length);
        }
        HttpWebResponse response;
        try
        {
            response = (HttpWebResponse) request.GetResponse();
        }
        catch (WebException ex)
        {
            if (ex.Response == null)
            {
                return new Response();
            }
            response = (HttpWebResponse) ex.Response;
        }
        using (response)
        {
            MemoryStream body = new MemoryStream();
            response.GetResponseStream().CopyTo(body);
            return new Response
            {
                Status = response.StatusCode,
                Location = response.Headers["Location"],
                ContentType = response.ContentType,
                Body = body.ToArray()
            };
        }
    }
}
