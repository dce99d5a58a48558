/*
 * Drives a hosted game client through its start-up version check, serving a server list and
 * bundles from the host's web root. Each test writes a ServerList whose Version array chooses the
 * outcome, starts the host, waits for the UI that results, then clicks through it. The outcomes
 * covered are a maintenance notice, a new-package box, and a bundle-update download that ends in
 * login.
 */
using System.IO.Compression;
using System.Text;

public class VersionCheckTests
{
	private const string Box = "UI_MessageBox/Anchor_Center/FR_MessageBox/";

	private static void ServerList(GameHost host, string version)
	{
		string dir = Path.Combine(host.Www, "AssetBundle", "Android");
		Directory.CreateDirectory(dir);
		string url = "http://127.0.0.1:" + host.HttpPort;
		// Version is spliced in raw, so callers pass comma-separated numbers such as "101,1,0,0",
		// which yields the array [101,1,0,0].
		string entry = "{\"IPAddress\":\"127.0.0.1\",\"Port\":5001,\"ResoucresAddress\":\"" + url + "/AssetBundle/\",\"PackageAddress\":\"" + url + "/Package/game.apk\",\"Version\":[" + version + "]}";
		// The same entry appears twice in List, and rewriting this file mid-test changes what the
		// next check reads.
		File.WriteAllText(Path.Combine(dir, "ServerList.txt"), "{\"List\":[" + entry + "," + entry + "]}");
	}

	private static void Bundle(string path, string entry, string text)
	{
		// Each bundle is a zip holding a single entry, written as UTF-8 without a byte order mark.
		using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
		using (StreamWriter w = new StreamWriter(zip.CreateEntry(entry).Open(), new UTF8Encoding(false)))
			w.Write(text);
	}

	[Fact]
	public void Maintenance_ShowsTheNoticeAndStartChecksAgainUntilItIsLiftedAndThenLogsIn()
	{
		using (GameHost host = new GameHost())
		{
			ServerList(host, "101,1,0,0");
			host.Start();
			string label = "UI_Message/Anchor_Top/FR_MessageLabel(Clone)";
			Assert.True(host.Player.RunUntil(() => host.Player.Find(label) != null, 10));
			Assert.Equal("The servers are under maintenance. Please try again later.", host.Label(label + "/Label"));

			Assert.True(host.Player.Click("UI_Start/Anchor_Center/Start/BT_Start"));
			// Clicking Start runs the check again; while maintenance holds, it adds a second
			// notice label, which is found by the "[2]" suffix.
			Assert.True(host.Player.RunUntil(() => host.Player.Find(label + "[2]") != null, 10));
			Assert.True(Globals.MVersionManager.IsMaintaining);

			// Setting the first Version number back to 0 is what lifts maintenance here, so the
			// next Start click goes on to login.
			ServerList(host, "0,1,0,0");
			Assert.True(host.Player.Click("UI_Start/Anchor_Center/Start/BT_Start"));
			host.StartToLoginFrom(host.Player);
			host.LoginToMap();
		}
	}

	[Fact]
	public void NewPackage_BoxOpensThePackageAddress()
	{
		using (GameHost host = new GameHost())
		{
			ServerList(host, "0,2,0,0");
			host.Start();
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Box + "Buttons/Button(Clone)") != null, 10));
			Assert.Equal("A new version of the game is out. Please download the full package.", host.Label(Box + "Label"));
			Assert.True(host.Player.Click(Box + "Buttons/Button(Clone)"));
			Assert.Equal("http://127.0.0.1:" + host.HttpPort + "/Package/game.apk", Application.lastOpenedURL);
		}
	}

	[Fact]
	public void BundleUpdate_DownloadsChangedBundlesAndTheTablesComeFromThem()
	{
		using (GameHost host = new GameHost())
		{
			ServerList(host, "0,1,1,0");
			string dir = Path.Combine(host.Www, "AssetBundle", "Android");
			Bundle(Path.Combine(dir, "itemconfig.ab"), "itemconfig.xml", "<Items><Item Id=\"999\" Icon=\"Crate\" Type=\"1\" FuncType=\"0\" Function=\"\" Price=\"1\" StoreLimit=\"0\" Rank=\"1\"/></Items>");
			Bundle(Path.Combine(dir, "language.ab"), "language.xml", "<Items><Item ID=\"1000001\" Text=\"Fine\"/></Items>");
			// The manifest lists one bundle per line, with its name and a second value separated
			// by tabs.
			Bundle(Path.Combine(dir, "AssetBundles"), "AssetBundleManifest", "itemconfig.ab\t1a\t\nlanguage.ab\t2b\t\n");
			// The sizes add up to 300 + 200 = 500 bytes, the total that the update box must show
			// in the assertion below.
			File.WriteAllText(Path.Combine(dir, "_FileSize.txt"), "itemconfig.ab:300\nlanguage.ab:200\n");

			host.Start();
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Box + "Buttons/Button(Clone)") != null, 10));
			Assert.Contains("Size: 500Bytes", host.Label(Box + "Label"));
			Assert.True(host.Player.Click(Box + "Buttons/Button(Clone)"));
			Assert.NotNull(host.Player.Find("UI_Upgrade/Downloading"));
			host.StartToLoginFrom(host.Player);

			Assert.True(File.Exists(Path.Combine(host.Data, "ABs", "itemconfig.ab")));
			Assert.Equal(new[] { 0, 1, 1, 0 }, GameDefine.Version);
			Assert.NotNull(Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(999));
			Assert.Equal("Fine", Language.Instance.GetWord(1000001));
		}
	}
}
