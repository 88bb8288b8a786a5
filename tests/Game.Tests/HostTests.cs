using System.Collections.Concurrent;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class HostTests
	{
		[Fact]
		public void HostStartsAndAnswersTreeAndQuit()
		{
			var input = new BlockingCollection<string> { "tree", "quit" };
			var output = new StringWriter();
			Host.Program.Run(Paths.Assets, Paths.NewDataFolder(), input, output, false);
			Assert.Contains("Commands:", output.ToString());
			Assert.Contains("UILogin [UILoginScript]", output.ToString());
			Assert.True(UnityEngine.Engine.QuitRequested);
		}
	}
}
