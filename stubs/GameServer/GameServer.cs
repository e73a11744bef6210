// Stand-in for the game's PHP server: the endpoints the game calls, answered from memory, seeded
// from the JSON file given with --data. Players are kept as JSON text and sent gzip-compressed.
//   dotnet run --project stubs/GameServer -- --urls http://127.0.0.1:5080 --data FILE
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public class GameServer
{
	public Dictionary<int, string> players = new Dictionary<int, string>();
	public Dictionary<int, string> fbids = new Dictionary<int, string>();
	private Dictionary<string, List<KeyValuePair<int, float>>> _records = new Dictionary<string, List<KeyValuePair<int, float>>>();
	public string products = "0";

	public static void Main(string[] args)
	{
		var builder = WebApplication.CreateBuilder(args);
		new GameServer(builder.Configuration["data"]).Build(builder).Run();
	}

	public GameServer(string dataFile)
	{
		var data = JsonDocument.Parse(File.ReadAllText(dataFile)).RootElement;
		foreach(var p in data.GetProperty("players").EnumerateObject())
		{
			players[int.Parse(p.Name)] = p.Value.GetRawText();
		}
		foreach(var m in data.GetProperty("records").EnumerateObject())
		{
			_records[m.Name] = m.Value.EnumerateArray().Select(r => new KeyValuePair<int, float>(r.GetProperty("id").GetInt32(), r.GetProperty("time").GetSingle())).ToList();
		}
		JsonElement list;
		if(data.TryGetProperty("products", out list)) products = list.GetRawText();
	}

	public WebApplication Build(WebApplicationBuilder builder)
	{
		builder.Logging.ClearProviders();
		var app = builder.Build();
		app.MapPost("/createplayertph.php", async (HttpRequest r) =>
		{
			int id = players.Count == 0 ? 1 : players.Keys.Max() + 1;
			players[id] = await ReadPlayer(r);
			return id.ToString();
		});
		app.MapGet("/getplayertph.php", (int id) =>
		{
			if(id == -1)
			{
				return Results.Json(players.Select(p => new Dictionary<string, string> {{"id", p.Key.ToString()}, {"data", Convert.ToBase64String(Compress(p.Value))}}));
			}
			return players.ContainsKey(id) ? Results.Bytes(Compress(players[id])) : Results.NotFound();
		});
		app.MapPost("/updateplayer.php", async (HttpRequest r) =>
		{
			players[int.Parse((await r.ReadFormAsync())["id"])] = await ReadPlayer(r);
			return "1";
		});
		app.MapPost("/savefacebookid.php", async (HttpRequest r) =>
		{
			var form = await r.ReadFormAsync();
			fbids[int.Parse(form["id"])] = form["fbid"];
			return "1";
		});
		app.MapGet("/getproducts.php", () => products);
		app.MapGet("/getrank.php", (int mountain, float time, int id) =>
		{
			var others = Records(mountain).Where(r => r.Key != id);
			return (1 + others.Count(r => time == 0 || r.Value < time)).ToString();
		});
		app.MapGet("/getrecords.php", (int mountain, float time) =>
		{
			var all = Records(mountain).OrderBy(r => r.Value).ToList();
			var above = all.Where(r => time == 0 || r.Value < time).ToList();
			return Results.Json(new Dictionary<string, object> {
				{"above", above.Skip(Math.Max(0, above.Count - 10)).Select(Row)},
				{"below", all.Skip(above.Count).Take(10).Select(Row)}});
		});
		return app;
	}

	private List<KeyValuePair<int, float>> Records(int mountain)
	{
		List<KeyValuePair<int, float>> records;
		return _records.TryGetValue(mountain.ToString(), out records) ? records : new List<KeyValuePair<int, float>>();
	}

	private static Dictionary<string, string> Row(KeyValuePair<int, float> r)
	{
		return new Dictionary<string, string> {{"id", r.Key.ToString()}, {"time", r.Value.ToString(CultureInfo.InvariantCulture)}};
	}

	private static async Task<string> ReadPlayer(HttpRequest r)
	{
		var file = (await r.ReadFormAsync()).Files["data"];
		using(var gzip = new GZipStream(file.OpenReadStream(), CompressionMode.Decompress))
		using(var reader = new StreamReader(gzip, Encoding.UTF8))
		{
			return await reader.ReadToEndAsync();
		}
	}

	private static byte[] Compress(string text)
	{
		var output = new MemoryStream();
		using(var gzip = new GZipStream(output, CompressionMode.Compress))
		{
			gzip.Write(Encoding.UTF8.GetBytes(text));
		}
		return output.ToArray();
	}
}
