using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using MySql.Data.MySqlClient;

namespace NortaFen.Tests
{
    /// <summary>
    /// xunit fixture: copies the built site root (002_NortaFenSiteSearch/src with its bin/, without
    /// the runtime data) to a temp folder and serves that copy with scripts/start-site.sh on a free
    /// port in 18000-18999 (or the thousand ports from firstPort). It builds nothing: the site must
    /// have been built before. Dispose stops the script's process group and deletes the copy.
    /// </summary>
    public class SiteHost : IDisposable
    {
        /// <summary>
        /// Runtime output of the site (see .gitignore), left out of the copy.
        /// </summary>
        private static readonly string[] RuntimePaths =
        {
            "data/indexfiles", "data/sites", "data/errors", "data/jsoutput",
            "data/settings.config", "data/searchengine.config", "tag", "obj"
        };

        private static readonly Random random = new Random();

        private readonly Process process;
        private readonly StringBuilder log = new StringBuilder();

        public SiteHost() : this(18000)
        {
        }

        /// <summary>Serves the copy on a free port in firstPort to firstPort + 999.</summary>
        internal SiteHost(int firstPort)
        {
            RepoRoot = FindRepoRoot();
            Root = Path.Combine(Path.GetTempPath(), "nortafen-site-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            string source = Path.Combine(RepoRoot, "002_NortaFenSiteSearch", "src");
            if (!File.Exists(Path.Combine(source, "bin", "NortaFen.SiteSearch.dll")))
            {
                throw new InvalidOperationException("The site is not built: " + source + "/bin holds no NortaFen.SiteSearch.dll.");
            }
            CopyDirectory(source, Root, "");

            Port = FreePort(firstPort, 0);
            int fcgiPort = FreePort(firstPort, Port);
            ProcessStartInfo psi = new ProcessStartInfo("setsid", "bash scripts/start-site.sh " + Port);
            psi.WorkingDirectory = RepoRoot;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.EnvironmentVariables["SITE_ROOT"] = Root;
            psi.EnvironmentVariables["FCGI_PORT"] = fcgiPort.ToString();
            process = new Process();
            process.StartInfo = psi;
            process.OutputDataReceived += (s, e) => { lock (log) { log.AppendLine(e.Data); } };
            process.ErrorDataReceived += (s, e) => { lock (log) { log.AppendLine(e.Data); } };
            try
            {
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                WaitUntilAnswering(TimeSpan.FromMinutes(3));
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>The checkout holding scripts/start-site.sh.</summary>
        public string RepoRoot { get; private set; }

        /// <summary>The temp copy of the site root that is served.</summary>
        public string Root { get; private set; }

        /// <summary>The copy's data folder (settings.config, sites/, errors/ ...).</summary>
        public string DataPath
        {
            get { return Path.Combine(Root, "data"); }
        }

        public int Port { get; private set; }

        /// <summary>Cookies kept across Get and Post.</summary>
        public CookieContainer Cookies { get; } = new CookieContainer();

        /// <summary>What the start script has printed so far.</summary>
        public string Log
        {
            get { lock (log) { return log.ToString(); } }
        }

        /// <summary>Absolute url of a site path such as "/search.aspx?q=x".</summary>
        public string Url(string path)
        {
            return "http://127.0.0.1:" + Port + (path.StartsWith("/") ? path : "/" + path);
        }

        /// <summary>GET without following redirects.</summary>
        public SiteResponse Get(string path)
        {
            return Send(path, "GET", null);
        }

        /// <summary>POST of url-encoded (UTF-8) form fields without following redirects.</summary>
        public SiteResponse Post(string path, IDictionary<string, string> form)
        {
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> field in form)
            {
                if (body.Length > 0)
                {
                    body.Append('&');
                }
                body.Append(HttpUtility.UrlEncode(field.Key)).Append('=').Append(HttpUtility.UrlEncode(field.Value ?? string.Empty));
            }
            return Send(path, "POST", Encoding.ASCII.GetBytes(body.ToString()));
        }

        /// <summary>
        /// Posts a Web Forms page back: the hidden __VIEWSTATE/__EVENTVALIDATION/__VIEWSTATEGENERATOR
        /// fields of pageHtml plus the given fields (control names, e.g. "txtName" or "btnSave").
        /// </summary>
        public SiteResponse PostBack(string path, string pageHtml, IDictionary<string, string> fields)
        {
            Dictionary<string, string> form = HiddenFields(pageHtml);
            foreach (KeyValuePair<string, string> field in fields)
            {
                form[field.Key] = field.Value;
            }
            return Post(path, form);
        }

        /// <summary>
        /// The __VIEWSTATE, __EVENTVALIDATION and __VIEWSTATEGENERATOR hidden fields that the page
        /// carries (only those present), HTML-decoded.
        /// </summary>
        public static Dictionary<string, string> HiddenFields(string html)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(html, "<input\\b[^>]*>", RegexOptions.IgnoreCase))
            {
                Match name = Regex.Match(input.Value, "\\bname=\"(__VIEWSTATE|__EVENTVALIDATION|__VIEWSTATEGENERATOR)\"", RegexOptions.IgnoreCase);
                if (name.Success)
                {
                    Match value = Regex.Match(input.Value, "\\bvalue=\"([^\"]*)\"", RegexOptions.IgnoreCase);
                    fields[name.Groups[1].Value] = value.Success ? HttpUtility.HtmlDecode(value.Groups[1].Value) : string.Empty;
                }
            }
            return fields;
        }

        /// <summary>
        /// Writes obj as the site's XML config (SerializationHelper, as the site writes it) at a path
        /// under the copy, e.g. SaveConfig("data/settings.config", settingInfo).
        /// </summary>
        public void SaveConfig(string relativePath, object obj)
        {
            string path = Path.Combine(Root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            NortaFen.SearchEngine.Utils.SerializationHelper.Save(obj, path);
        }

        /// <summary>
        /// Calls a public static method of the site's own code with the copy as the application base
        /// directory (so its data/ paths point into the copy), in a second AppDomain that loads the
        /// copy's bin/. typeName is assembly-qualified, e.g.
        /// "NortaFen.SiteSearch.Core.SiteFactory, NortaFen.SiteSearch". Arguments and result must be
        /// serializable.
        /// </summary>
        public object CallInSite(string typeName, string methodName, params object[] args)
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = Root;
            setup.PrivateBinPath = "bin";
            AppDomain domain = AppDomain.CreateDomain("site-" + Port, null, setup);
            try
            {
                SiteDomainAgent agent = (SiteDomainAgent)domain.CreateInstanceFromAndUnwrap(typeof(SiteDomainAgent).Assembly.Location, typeof(SiteDomainAgent).FullName);
                return agent.Call(typeName, methodName, args);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        public void Dispose()
        {
            try
            {
                if (process != null && !HasExited())
                {
                    Signal("TERM");
                    process.WaitForExit(20000);
                    Signal("KILL");
                    process.WaitForExit(5000);
                }
            }
            finally
            {
                if (Root != null && Directory.Exists(Root))
                {
                    try
                    {
                        Directory.Delete(Root, true);
                    }
                    catch (IOException)
                    {
                        System.Threading.Thread.Sleep(1000);
                        Directory.Delete(Root, true);
                    }
                }
            }
        }

        private SiteResponse Send(string path, string method, byte[] body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url(path));
            request.Method = method;
            request.AllowAutoRedirect = false;
            request.CookieContainer = Cookies;
            request.Proxy = null;
            request.Timeout = 120000;
            request.ReadWriteTimeout = 120000;
            if (body != null)
            {
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return new SiteResponse
                {
                    Status = (int)response.StatusCode,
                    Location = response.Headers["Location"],
                    Headers = response.Headers,
                    Body = reader.ReadToEnd()
                };
            }
        }

        private void WaitUntilAnswering(TimeSpan timeout)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                if (HasExited())
                {
                    throw new InvalidOperationException("start-site.sh ended:\n" + Log);
                }
                try
                {
                    int status = Get("/").Status;
                    // nginx answers 502 until fastcgi-mono-server4 listens.
                    if (status != 502 && status != 503 && status != 504)
                    {
                        return;
                    }
                }
                catch (WebException)
                {
                }
                if (watch.Elapsed > timeout)
                {
                    throw new TimeoutException("The site did not answer on port " + Port + ":\n" + Log);
                }
                System.Threading.Thread.Sleep(500);
            }
        }

        private bool HasExited()
        {
            try
            {
                return process.HasExited;
            }
            catch (InvalidOperationException)
            {
                return true;
            }
        }

        /// <summary>
        /// Signals the script's process group (setsid made the script its leader); falls back to the
        /// script alone if it does not lead its own group.
        /// </summary>
        private void Signal(string signal)
        {
            int pid = process.Id;
            string target = pid.ToString();
            try
            {
                string stat = File.ReadAllText("/proc/" + pid + "/stat");
                string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
                if (fields[2] == target)
                {
                    target = "-" + pid;
                }
            }
            catch (IOException)
            {
                // The script has ended; its group may still hold nginx or the fastcgi server.
                target = "-" + pid;
            }
            using (Process kill = Process.Start(new ProcessStartInfo("kill", "-s " + signal + " -- " + target) { UseShellExecute = false, RedirectStandardError = true }))
            {
                kill.WaitForExit();
            }
        }

        private static string FindRepoRoot()
        {
            // CodeBase: the runner may run a shadow copy of this assembly from elsewhere.
            string assembly = new Uri(typeof(SiteHost).Assembly.CodeBase).LocalPath;
            DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(assembly));
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "scripts", "start-site.sh")))
            {
                dir = dir.Parent;
            }
            if (dir == null)
            {
                throw new InvalidOperationException("scripts/start-site.sh not found above " + assembly);
            }
            return dir.FullName;
        }

        private static void CopyDirectory(string source, string target, string relative)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                string name = Path.GetFileName(file);
                if (Array.IndexOf(RuntimePaths, relative + name) < 0)
                {
                    File.Copy(file, Path.Combine(target, name));
                }
            }
            foreach (string dir in Directory.GetDirectories(source))
            {
                string name = Path.GetFileName(dir);
                if (Array.IndexOf(RuntimePaths, relative + name) < 0)
                {
                    CopyDirectory(dir, Path.Combine(target, name), relative + name + "/");
                }
            }
        }

        private static int FreePort(int firstPort, int except)
        {
            for (int i = 0; i < 500; i++)
            {
                int port;
                lock (random)
                {
                    port = firstPort + random.Next(1000);
                }
                if (port == except)
                {
                    continue;
                }
                try
                {
                    TcpListener listener = new TcpListener(IPAddress.Loopback, port);
                    listener.Start();
                    listener.Stop();
                    return port;
                }
                catch (SocketException)
                {
                }
            }
            throw new InvalidOperationException("No free port in " + firstPort + "-" + (firstPort + 999) + ".");
        }
    }

    /// <summary>
    /// One HTTP answer of the site.
    /// </summary>
    public class SiteResponse
    {
        public int Status { get; set; }

        /// <summary>The Location header of a redirect, or null.</summary>
        public string Location { get; set; }

        public WebHeaderCollection Headers { get; set; }

        public string Body { get; set; }
    }

    /// <summary>
    /// Made by SiteHost.CallInSite inside the AppDomain whose base directory is the site copy.
    /// </summary>
    public class SiteDomainAgent : MarshalByRefObject
    {
        public object Call(string typeName, string methodName, object[] args)
        {
            Type type = Type.GetType(typeName, true);
            try
            {
                return type.InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static, null, null, args);
            }
            catch (TargetInvocationException e)
            {
                throw new InvalidOperationException(typeName + "." + methodName + ": " + e.InnerException);
            }
        }
    }

    /// <summary>
    /// A throwaway MariaDB database (random name) on the server of NORTAFEN_TEST_MYSQL
    /// (scripts/prereqs.sh exports it); dropped on Dispose.
    /// </summary>
    public sealed class TestDatabase : IDisposable
    {
        private readonly string serverConnectionString;

        public TestDatabase()
        {
            serverConnectionString = Environment.GetEnvironmentVariable("NORTAFEN_TEST_MYSQL");
            if (string.IsNullOrEmpty(serverConnectionString))
            {
                throw new InvalidOperationException("NORTAFEN_TEST_MYSQL is not set: run the tests through scripts/test.sh (or source scripts/prereqs.sh).");
            }
            Name = "nortafen_t_" + Guid.NewGuid().ToString("N").Substring(0, 10);
            ExecuteOn(serverConnectionString, "CREATE DATABASE `" + Name + "` CHARACTER SET utf8mb4");
            ConnectionString = serverConnectionString.TrimEnd(';') + ";database=" + Name;
        }

        public string Name { get; private set; }

        /// <summary>Connection string of the database (the site's DB connection strings use it).</summary>
        public string ConnectionString { get; private set; }

        /// <summary>Runs SQL in the database; values are bound to @p0, @p1 ...</summary>
        public void Execute(string sql, params object[] values)
        {
            ExecuteOn(ConnectionString, sql, values);
        }

        public void Dispose()
        {
            ExecuteOn(serverConnectionString, "DROP DATABASE IF EXISTS `" + Name + "`");
        }

        private static void ExecuteOn(string connectionString, string sql, params object[] values)
        {
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                }
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
