using System;
using System.IO;

namespace Game.Tests
{
	/// <summary>Where the tests find the game's assets, and a fresh folder for each run's saved data.</summary>
	static class Paths
	{
		public static readonly string Root = FindRoot();
		public static string Assets { get { return Path.Combine(Root, "002_Assets"); } }

		public static string NewDataFolder()
		{
			// A new Guid folder on each call, so runs never share saved data.
			string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		static string FindRoot()
		{
			// Walks up from the test binaries to the first folder holding Game.csproj; if none is
			// found, it throws.
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
			throw new DirectoryNotFoundException("Game.csproj");
		}
	}
}
