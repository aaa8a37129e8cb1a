using System;
using System.IO;
using System.Threading.Tasks;
using Parse;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralleria.Tests
{
	/// <summary>The game as a player runs it: fresh data and backend folders, the host's scenes, its commands.</summary>
	public sealed class World : IDisposable
	{
		public readonly string Data = Folder(), Backend = Folder();
		public Host Host;

		public World() { Start(); }

		/// <summary>Starts (or restarts) the program on the same folders; answers what it printed.</summary>
		public string Start()
		{
			EngineHost.Reset();
			EngineHost.DataPath = Data;
			ParseServer.Folder = Backend;
			Host = new Host();
			return Host.Boot();
		}

		public string Run(params string[] commands)
		{
			string output = "";
			foreach (string c in commands) output += Host.Run(c);
			return output;
		}

		public string Show() { return Host.Run("show"); }

		/// <summary>A backend call of the test's own: the game runs until the backend has answered it.</summary>
		public static void Answer(Task call)
		{
			EngineHost.Run(ParseServer.Latency);
			Assert.True(call.IsCompleted);
			call.GetAwaiter().GetResult();
		}

		public static T Answer<T>(Task<T> call) { Answer((Task)call); return call.Result; }

		public void Dispose()
		{
			EngineHost.Reset();
			foreach (string d in new[] { Data, Backend }) try { Directory.Delete(d, true); } catch (IOException) { }
		}

		static string Folder()
		{
			string d = Path.Combine(Path.GetTempPath(), "ralleria-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(d);
			return d;
		}
	}
}
