using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;

namespace HexViewer
{
	/// <summary>
	/// What NewVersionDownload_WPF shows: the latest version on offer and the running one. It is
	/// read from a small version document of "key=value" lines ('#' starts a comment):
	/// LatestVersion=2.0.0.0, ReleaseDate=2026-12-01 (yyyy-MM-dd), DownloadURL=..., ProductHomePage=...
	/// </summary>
	public class ProgramVersionUpdate
	{
		public Version LatestVersion { get; set; }
		public Version CurrentVersion { get; set; }
		public DateTime ReleaseDate { get; set; }
		public string DownloadURL { get; set; }
		public string ProductHomePage { get; set; }

		public bool IsNewerVersionAvailable
		{
			get { return LatestVersion > CurrentVersion; }
		}

		/// <summary>
		/// The check the program runs: with no address in Settings.NewestVersionInfoAddress it does
		/// nothing and gives null. Otherwise it records the time in
		/// Settings.CheckForNewestVersionTimestamp and fetches the document; an error is logged and
		/// gives null.
		/// </summary>
		public static async Task<ProgramVersionUpdate> CheckAsync()
		{
			string address = Settings.Instance.NewestVersionInfoAddress;
			if (string.IsNullOrWhiteSpace(address))
				return null;
			Settings.Instance.CheckForNewestVersionTimestamp = DateTime.Now;
			try
			{
				return await FetchAsync(address);
			}
			catch (Exception ex)
			{
				LogServices.Log.LogThis("Cannot check for a newer version at " + address + ": " + ex.Message, LogServices.eloglevel.error);
				return null;
			}
		}

		/// <summary>
		/// Fetches the version document at address (any address WebClient reads: http, https,
		/// file) and compares it with the version of this program's assembly. Network and format
		/// errors are thrown to the caller.
		/// </summary>
		public static async Task<ProgramVersionUpdate> FetchAsync(string address)
		{
			string document;
			using (WebClient webClient = new WebClient())
			{
				document = await webClient.DownloadStringTaskAsync(new Uri(address));
			}

			Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string line in document.Split('\n'))
			{
				int separator = line.IndexOf('=');
				if (line.TrimStart().StartsWith("#") || separator < 1)
					continue;
				values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
			}

			Func<string, string> value = key =>
			{
				string found;
				if (!values.TryGetValue(key, out found))
					throw new FormatException(string.Format("Version document at {0} has no {1}.", address, key));
				return found;
			};

			return new ProgramVersionUpdate()
			{
				LatestVersion = Version.Parse(value("LatestVersion")),
				ReleaseDate = DateTime.ParseExact(value("ReleaseDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture),
				DownloadURL = value("DownloadURL"),
				ProductHomePage = value("ProductHomePage"),
				CurrentVersion = typeof(ProgramVersionUpdate).Assembly.GetName().Version
			};
		}
	}
}
