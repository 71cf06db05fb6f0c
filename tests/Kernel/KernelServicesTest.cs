/*
 * Tests kernel services: the startup profile written from a start time stored in the registry, the
 * edition resolved from the View and FreeView registry values and written back as a name, an
 * edition saved for the next start, and the HTTP proxy taken from the settings. The registry tests
 * write to the real current-user hive. The proxy tests change the shared HttpProxy setting.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using SyvoNix;
using Xunit;

namespace Tormera.Tests.Kernel
{
    public class KernelServicesTest
    {
        const string StarterKey = @"HKEY_CURRENT_USER\Software\BelsaTra\Starter";

        [Fact]
        public void StartupProfileGetsTheThreeDurations()
        {
            TestSettings.Use();
            DateTime now = DateTime.Now;
            // Truncates the start time to a whole second and moves it 3 s back, because
            // DateTime.ToString() writes no fractions of a second. For example, 12:00:07.450
            // becomes 12:00:04, so the value read back from the registry matches exactly.
            DateTime start = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond)).AddSeconds(-3);
            Registry.SetValue(StarterKey, "LastStartTime", start.ToString());
            // Main is given a start time one second after the registry start, so the time before
            // main is expected to be exactly 1000 ms.
            var profiling = new ProfilingHelper(start.AddSeconds(1));
            profiling.StartShowDialogProfiling();
            profiling.FinishProfiling();
            profiling.Dispose();

            string profile = File.ReadAllText(ProfilingHelper.ProfileFilePath);
            var durations = System.Text.RegularExpressions.Regex.Match(profile, @"total (\d+) ms, before main (\d+) ms, after main (\d+) ms").Groups;
            Assert.Equal(1000, int.Parse(durations[2].Value));
            // Main began at least 2 s before the profiling finished (3 s back, plus up to a second
            // removed by truncation, minus the 1 s offset). The upper bound allows for slow runs.
            Assert.InRange(int.Parse(durations[3].Value), 2000, 10000);
            // The total should exceed the time after main by the 1000 ms before main, with one
            // millisecond of rounding allowed either way.
            Assert.InRange(int.Parse(durations[1].Value) - int.Parse(durations[3].Value), 999, 1001);
            Assert.Contains("Modules:", profile);
            // After profiling, the stored start time is cleared to an empty string, so a later
            // start does not measure from it again.
            Assert.Equal("", Registry.GetValue(StarterKey, "LastStartTime", null));
        }

        [Theory]
        [InlineData(eTormeraViews.eTormeraViewLight, eTormeraViews.eTormeraViewNone, eTormeraViews.eTormeraViewLight, true, false)]
        [InlineData(eTormeraViews.eTormeraViewNone, eTormeraViews.eTormeraViewOne, eTormeraViews.eTormeraViewOne, false, true)]
        [InlineData(eTormeraViews.eTormeraViewPower, eTormeraViews.eTormeraViewOne, eTormeraViews.eTormeraViewNone, true, true)]
        [InlineData(eTormeraViews.eTormeraViewPlatinum, eTormeraViews.eTormeraViewPlatinum, eTormeraViews.eTormeraViewPlatinum, true, true)]
        public void EditionFollowsTheRegistry(eTormeraViews view, eTormeraViews freeView, eTormeraViews expected, bool searchMusic, bool convertFiles)
        {
            Registry.SetValue(TormeraView_Registry.KEY_NAME, "View", (int)view, RegistryValueKind.DWord);
            Registry.SetValue(TormeraView_Registry.KEY_NAME, "FreeView", (int)freeView, RegistryValueKind.DWord);
            var edition = new TormeraView();
            Assert.Equal(expected, edition.getViewType());
            Assert.Equal(searchMusic, edition.hasSearchMusic());
            Assert.Equal(convertFiles, edition.hasConvertFiles());
            Assert.Equal(expected == eTormeraViews.eTormeraViewLight, edition.isTormeraLight());
            // The resolved edition is written back under CurrentViewName as its enum name.
            Assert.Equal(expected.ToString(), Registry.GetValue(TormeraView_Registry.KEY_NAME, "CurrentViewName", null));
        }

        [Fact]
        public void ChangedEditionIsReadAtTheNextStart()
        {
            Registry.SetValue(TormeraView_Registry.KEY_NAME, "View", (int)eTormeraViews.eTormeraViewPower, RegistryValueKind.DWord);
            Registry.SetValue(TormeraView_Registry.KEY_NAME, "FreeView", (int)eTormeraViews.eTormeraViewNone, RegistryValueKind.DWord);
            Assert.Equal(eTormeraViews.eTormeraViewPower, new TormeraView().getViewType());

            // as ManagedKernel.changeActiveView saves the new edition
            TormeraView_Registry.SaveRegistryViewByUnmanaged((int)eTormeraViews.eTormeraViewPlatinum);
            TormeraView_Registry.SaveRegistryViewByUnmanagedToJavascript();

            // A new TormeraView reads the saved Platinum edition, so each instance takes the
            // edition from the registry as it is when the instance is created.
            Assert.Equal(eTormeraViews.eTormeraViewPlatinum, new TormeraView().getViewType());
            Assert.Equal("eTormeraViewPlatinum", Registry.GetValue(TormeraView_Registry.KEY_NAME, "CurrentViewName", null));
        }

        [Fact]
        public async Task RequestGoesThroughTheProxyOfTheSettings()
        {
            // Port 0 lets the operating system pick a free port, which is then read back from
            // LocalEndpoint for the proxy setting.
            var proxyServer = new TcpListener(IPAddress.Loopback, 0);
            proxyServer.Start();
            TestSettings.Set("Proxy", "HttpProxy", "127.0.0.1:" + ((IPEndPoint)proxyServer.LocalEndpoint).Port);
            // The accept is started before the request, so the test can race it against a timeout
            // below.
            var accepted = proxyServer.AcceptTcpClientAsync();

            var request = WebRequest.Create("http://example.org/page");
            request.Proxy = new TormeraHttpProxy();
            request.Timeout = 10000;
            var response = request.GetResponseAsync();

            // If the delay finishes first, the request never reached the local proxy within 10 s.
            Assert.Same(accepted, await Task.WhenAny(accepted, Task.Delay(10000)));
            using (var client = await accepted)
            {
                var stream = client.GetStream();
                var requestLine = new StreamReader(stream).ReadLine();
                // A request sent through an HTTP proxy carries the absolute URI in its request
                // line, which is how the proxy learns the target.
                Assert.Equal("GET http://example.org/page HTTP/1.1", requestLine);
                // Content-Length 0 plus Connection: close lets the client finish the response
                // without waiting for a body.
                var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                stream.Write(answer, 0, answer.Length);
                Assert.Equal(HttpStatusCode.OK, ((HttpWebResponse)await response).StatusCode);
            }
            proxyServer.Stop();
            // Clears the proxy setting so that tests running later connect directly.
            TestSettings.Set("Proxy", "HttpProxy", "");
        }

        [Fact]
        public void ProxyComesFromTheSettings()
        {
            var proxy = new TormeraHttpProxy();
            var destination = new Uri("http://example.org/page");
            TestSettings.Set("Proxy", "HttpProxy", "");
            // With no proxy configured, GetProxy returns the destination itself and IsBypassed is
            // true, which is the IWebProxy convention for a direct connection.
            Assert.Equal(destination, proxy.GetProxy(destination));
            Assert.True(proxy.IsBypassed(destination));

            TestSettings.Set("Proxy", "HttpProxy", "proxy.example.org:8080");
            // A "host:port" setting becomes an http URI with a trailing slash.
            Assert.Equal(new Uri("http://proxy.example.org:8080/"), proxy.GetProxy(destination));
            Assert.False(proxy.IsBypassed(destination));
            // The loopback address is still bypassed while a proxy is set.
            Assert.True(proxy.IsBypassed(new Uri("http://127.0.0.1/")));
        }
    }
}
