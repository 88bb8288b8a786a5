// Stand-in for the game's server: the seed data (seed.json, embedded): the system tables the client downloads, in the
// rows its parsers read, and the few values the routes start an account with.
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Seed
	{
		public JsonObject Root;

		public static Seed Load()
		{
			using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("seed.json"))
			using (StreamReader r = new StreamReader(s))
				return new Seed { Root = (JsonObject)JsonNode.Parse(r.ReadToEnd(), null, new System.Text.Json.JsonDocumentOptions { CommentHandling = System.Text.Json.JsonCommentHandling.Skip, AllowTrailingCommas = true }) };
		}

		/// <summary>A part of the seed by its name (a deep copy, so that a route may change what it answers).</summary>
		public JsonNode this[string name] { get { JsonNode n = Root[name]; return n == null ? null : n.DeepClone(); } }
	}
}
