/*
 * Starts a LibraryServer.Library on a free loopback port, serving the library folder beside the
 * test binaries, and points the plug-in's baseUrl setting at it. It then drives
 * GHLibraryDialogViewModel the way the dialog does: paging, page size, search, failure with the
 * server down, and downloading a picked item through HDWebClient and loading it with GH_Parser.
 * Each test gets its own server from the constructor, which Dispose stops. The view model loads in
 * the background, so checks poll with WaitFor before asserting.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FenvaTo;
using FenvaTo.Core;
using XPanel.ViewModel;
using XPanel.Web;
using Xunit;

namespace XPanel.Tests
{
    /// <summary>The library dialog's view model against the library server, as the dialog drives it.</summary>
    public class LibraryTests : IDisposable
    {
        /// <summary>
        /// This is the folder being served, and the download test compares the saved file against
        /// 04.xml in it.
        /// </summary>
        static readonly string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "library");
        readonly string url;
        readonly LibraryServer.Library server;

        public LibraryTests()
        {
            // Binding to port 0 lets the OS choose an unused port. The listener is stopped at once
            // so the server can bind that port itself.
            var port = FreePort();
            url = $"http://127.0.0.1:{port}";
            server = new LibraryServer.Library(Folder, port);
            server.Start();
            // This is set before any view model is made, because a new GHLibraryDialogViewModel
            // starts loading as soon as it is constructed.
            SetBaseUrl(url);
        }

        public void Dispose() => server.Dispose();

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Points the plug-in's user setting baseUrl at this machine.</summary>
        static void SetBaseUrl(string baseUrl)
        {
            // The Settings type is reached by reflection from the plug-in assembly through its
            // static Default. The indexer write changes the value in memory only, since Save is
            // not called.
            var settings = typeof(XPanelPlugin).Assembly.GetType("XPanel.Properties.Settings").GetProperty("Default").GetValue(null);
            ((ApplicationSettingsBase)settings)["baseUrl"] = baseUrl;
        }

        static void WaitFor(Func<bool> done)
        {
            // Polls at most 200 times at 50 ms each, about ten seconds, and then asserts, so a
            // timeout fails the test instead of passing silently.
            for (int i = 0; i < 200 && !done(); i++) Thread.Sleep(50);
            Assert.True(done());
        }

        /// <summary>Opens the dialog's view model and waits for its first page.</summary>
        static GHLibraryDialogViewModel Open()
        {
            var vm = new GHLibraryDialogViewModel();
            // Waiting for IsLoading to clear as well as for items keeps later page changes from
            // overlapping the first load.
            WaitFor(() => vm.PageItems.Count > 0 && !vm.IsLoading);
            return vm;
        }

        static string[] Names(GHLibraryDialogViewModel vm) => vm.PageItems.Select(i => i.Name).ToArray();

        [Fact]
        public void Pages_and_page_sizes_show_the_right_items()
        {
            var vm = Open();
            // There are 12 items, so with 5 per page there are ceil(12/5) = 3 pages and the last
            // one holds 2.
            Assert.Equal(12, vm.TotalCount);

            vm.PageSize = 5;
            Assert.Equal(3, vm.TotalPage);
            Assert.Equal(new[] { "Tower", "Bridge", "Pavilion", "Stair", "Facade Panel" }, Names(vm));
            vm.GoToNextPageCommand.Execute(null);
            Assert.Equal(new[] { "Roof", "Column", "Bench", "Table", "Lamp" }, Names(vm));
            vm.GoToNextPageCommand.Execute(null);
            Assert.Equal(new[] { "Twisted Tower", "Vase" }, Names(vm));
            Assert.False(vm.HasNextPage);
            vm.GoToPreviousPageCommand.Execute(null);
            Assert.Equal(new[] { "Roof", "Column", "Bench", "Table", "Lamp" }, Names(vm));

            // The change is made while on page 2, and the page number is kept. At 10 per page,
            // page 2 shows items 11 and 12, and the total becomes ceil(12/10) = 2.
            vm.PageSize = 10;
            Assert.Equal(2, vm.TotalPage);
            Assert.Equal(new[] { "Twisted Tower", "Vase" }, Names(vm));
        }

        [Fact]
        public void Search_narrows_the_items_to_matching_names_from_the_first_page()
        {
            var vm = Open();
            vm.PageSize = 5;
            // Moving to page 2 first shows that a search goes back to the first page. The match
            // ignores case, so "tower" finds both "Tower" and "Twisted Tower".
            vm.GoToNextPageCommand.Execute(null);
            vm.Filter = "tower";
            vm.SearchCommand.Execute(null);
            Assert.Equal(new[] { "Tower", "Twisted Tower" }, Names(vm));
            Assert.Equal(1, vm.TotalPage);
        }

        [Fact]
        public void With_the_server_down_the_error_is_shown_and_loading_stops()
        {
            // The server is stopped before the view model exists, so its very first request fails.
            server.Dispose();
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                var vm = new GHLibraryDialogViewModel();
                // The failure is reported on the console, so the test waits for output containing
                // "[", then for loading to stop with no items.
                WaitFor(() => output.ToString().Contains("["));
                WaitFor(() => !vm.IsLoading);
                Assert.Empty(vm.PageItems);
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void The_picked_item_downloads_as_the_servers_file_and_loads()
        {
            var picked = Open().PageItems.Single(i => i.Name == "Stair");
            var saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gh");
            using var done = new ManualResetEventSlim();

            // The download runs asynchronously and the callback only signals the event. The
            // ten-second wait bounds how long the test can hang.
            HDWebClient.Instance.DownloadGrasshopperFileAsync($"{url}/grasshopper/download/{picked.Id}", saved, p => done.Set());

            Assert.True(done.Wait(10000));
            // The item named "Stair" is served from 04.xml, byte for byte.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Folder, "04.xml")), File.ReadAllBytes(saved));
            // Reading Host.Grasshopper runs its getter before the load, and KeepAlive keeps that
            // read from being dropped.
            GC.KeepAlive(Host.Grasshopper);
            using var doc = new GH_Parser().Load(saved, null, HGHDisplayMode.Web, true);
            Assert.Equal(new[] { "Height", "Label" }, doc.InputParams.Select(p => p.Name));
            Assert.Equal("Stair", doc.Input<HDPanelParam>("Label").RawVal);
            File.Delete(saved);

            // A file the server does not have is reported, and nothing is handed on to load.
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                var handed = false;
                // Id 99 is not on the server, so the 404 goes to the console and the callback is
                // never invoked.
                HDWebClient.Instance.DownloadGrasshopperFileAsync($"{url}/grasshopper/download/99", saved, p => handed = true);
                WaitFor(() => output.ToString().Contains("404"));
                Assert.False(handed);
            }
            finally
            {
                Console.SetOut(console);
                // The path is deleted here as well, whether or not the failed download left a file
                // behind.
                File.Delete(saved);
            }
        }
    }
}
