// The stand-in game server's machine files: the asset list the game's MachineDownLoader asks for
// (api/v1/machines/{n}/assets) and the files it names, built from the game's Resources folder in the engine stand-in's
// bundle form: the graphics bundle (a zip of TextAsset BundleInfo, the machine's reel, bonus and dialog prefabs and
// what they reference), the math bundle (a zip whose first file is the machine's math model) and the bonus table text.
// Publish lists a newer version of one of a machine's files. The tools scene's test download (assets/games/...) gets
// a graphics bundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace SlotsServer
{
    /// <summary>One file of a machine as the asset list names it: Graphics{n}_v{version}, m{n}_v{version} or Mini{n}_v{version}.</summary>
    public class MachineFile
    {
        public int Machine, Version = 1;
        public string Type;
        /// <summary>The content; null when the file is missing on the server.</summary>
        public byte[] Bytes;
        /// <summary>The size the asset list gives for the file.</summary>
        public long Size;
        public DateTime Updated = DateTime.UtcNow;

        public string Name
        {
            get
            {
                switch (Type)
                {
                    case "GRAPHIC_ASSET": return "Graphics" + Machine + "_v" + Version + ".unity3d";
                    case "MATH_MODEL_ASSET": return "m" + Machine + "_v" + Version + ".unity3d";
                    default: return "Mini" + Machine + "_v" + Version + ".txt";
                }
            }
        }
    }

    public partial class GameServer
    {
        /// <summary>The game's Resources folder the machines' files are built from: the one beside this program, else src/Resources.</summary>
        public string ResourcesFolder = Directory.Exists(Path.Combine(AppContext.BaseDirectory, "Resources"))
            ? Path.Combine(AppContext.BaseDirectory, "Resources") : Path.GetFullPath(Path.Combine("src", "Resources"));

        Dictionary<int, List<MachineFile>> machineFiles;

        /// <summary>A machine's file of a bundle type (GRAPHIC_ASSET, MATH_MODEL_ASSET, MINI_GAME_ASSET); null if it has none.</summary>
        public MachineFile MachineAsset(int machine, string type)
        {
            lock (sync) return Machines().GetValueOrDefault(machine)?.Find(f => f.Type == type);
        }

        /// <summary>Lists a newer version of a machine's file, built again from the Resources folder.</summary>
        public void Publish(int machine, string type)
        {
            lock (sync)
            {
                MachineFile file = Machines()[machine].Find(f => f.Type == type);
                file.Bytes = Build(machine, type);
                file.Size = file.Bytes.Length;
                file.Version++;
                file.Updated = DateTime.UtcNow;
            }
        }

        /// <summary>Every machine folder of Resources/Machines, with its files, built the first time they are asked for.</summary>
        Dictionary<int, List<MachineFile>> Machines()
        {
            if (machineFiles != null) return machineFiles;
            machineFiles = new Dictionary<int, List<MachineFile>>();
            foreach (string folder in Directory.GetDirectories(Path.Combine(ResourcesFolder, "Machines")))
            {
                if (!int.TryParse(Path.GetFileName(folder), out int machine)) continue;
                machineFiles[machine] = new[] { "GRAPHIC_ASSET", "MATH_MODEL_ASSET", "MINI_GAME_ASSET" }
                    .Select(type => new MachineFile { Machine = machine, Type = type, Bytes = Build(machine, type) })
                    .Where(f => f.Bytes != null).ToList();
                machineFiles[machine].ForEach(f => f.Size = f.Bytes.Length);
            }
            return machineFiles;
        }

        /// <summary>
        /// A file's content as the offline loader reads the machine's folder: the graphics bundle holds the prefabs named
        /// reel_, minigame_ and the dialogs (every other prefab but the loading screen's), the math bundle the first math
        /// model asset, the bonus table is the first text file. Null when the machine has no such file.
        /// </summary>
        byte[] Build(int machine, string type)
        {
            string folder = Path.Combine(ResourcesFolder, "Machines", machine.ToString());
            string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            switch (type)
            {
                case "MATH_MODEL_ASSET":
                    return Zip(files.Where(f => f.EndsWith(".asset")).Take(1), null);
                case "MINI_GAME_ASSET":
                    string table = files.FirstOrDefault(f => f.EndsWith(".txt"));
                    return table != null ? File.ReadAllBytes(table) : null;
            }
            string[] prefabs = files.Where(f => f.EndsWith(".prefab")).ToArray();
            string Named(string part) => prefabs.Select(Path.GetFileNameWithoutExtension).LastOrDefault(n => n.ToLower().Contains(part)) ?? "";
            string[] dialogs = prefabs.Select(Path.GetFileNameWithoutExtension)
                .Where(n => !n.ToLower().Contains("reel_") && !n.ToLower().Contains("minigame_") && !n.ToLower().Contains("screen")).ToArray();
            var info = new JsonObject
            {
                ["Reel"] = Named("reel_"), ["MiniGame"] = Named("minigame_"),
                ["DialogueBoxes"] = new JsonArray(dialogs.Select(d => (JsonNode)d).ToArray()),
            };
            return Zip(prefabs.Where(p => !Path.GetFileName(p).ToLower().Contains("screen")), info.ToJsonString());
        }

        /// <summary>A bundle: BundleInfo first when given, the files, and every file they reference ({"asset": path}), once each.</summary>
        byte[] Zip(IEnumerable<string> files, string bundleInfo)
        {
            var added = new HashSet<string>();
            var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                void Add(string name, byte[] content)
                {
                    ZipArchiveEntry entry = zip.CreateEntry(name);
                    entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                    using Stream s = entry.Open();
                    s.Write(content, 0, content.Length);
                }
                void AddFile(string file)
                {
                    if (!added.Add(file)) return;
                    byte[] content = File.ReadAllBytes(file);
                    Add(Path.GetRelativePath(ResourcesFolder, file).Replace('\\', '/'), content);
                    foreach (Match m in Regex.Matches(Encoding.UTF8.GetString(content), "\"asset\"\\s*:\\s*\"([^\"]+)\""))
                    {
                        string dir = Path.Combine(ResourcesFolder, Path.GetDirectoryName(m.Groups[1].Value) ?? "");
                        if (!Directory.Exists(dir)) continue;
                        foreach (string referenced in Directory.GetFiles(dir, Path.GetFileName(m.Groups[1].Value) + ".*").Where(f => !f.EndsWith(".meta")))
                            AddFile(referenced);
                    }
                }
                if (bundleInfo != null) Add("BundleInfo.txt", Encoding.UTF8.GetBytes(bundleInfo));
                foreach (string file in files) AddFile(file);
            }
            return stream.ToArray();
        }

        partial void AnswerMore(HttpListenerContext context, string[] path, ref bool answered)
        {
            answered = ServeAssets(context);
        }

        /// <summary>Answers the asset list and the files; false for any other request.</summary>
        bool ServeAssets(HttpListenerContext context)
        {
            string[] path = context.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            byte[] body;
            string contentType = "application/octet-stream";
            lock (sync)
            {
                if (path.Length == 5 && path[2] == "machines" && path[4] == "assets" && int.TryParse(path[3], out int machine))
                {
                    string files = context.Request.Url.GetLeftPart(UriPartial.Authority) + "/assets/machines/";
                    body = Encoding.UTF8.GetBytes(new JsonArray(Machines().GetValueOrDefault(machine, new List<MachineFile>()).Select(f => (JsonNode)new JsonObject
                    {
                        ["bundle_type"] = f.Type, ["version"] = f.Version.ToString(), ["file_file_size"] = f.Size,
                        ["file_updated_at"] = f.Updated.ToString("o"), ["url"] = files + f.Name,
                    }).ToArray()).ToJsonString());
                    contentType = "application/json";
                }
                else if (path.Length == 3 && path[0] == "assets" && path[1] == "machines")
                {
                    body = Machines().Values.SelectMany(m => m).FirstOrDefault(f => f.Name == path[2])?.Bytes;
                }
                else if (path.Length == 3 && path[0] == "assets" && path[1] == "games")
                {
                    body = Machines().OrderBy(m => m.Key).Select(m => m.Value.Find(f => f.Type == "GRAPHIC_ASSET")?.Bytes).FirstOrDefault();
                }
                else
                {
                    return false;
                }
            }
            context.Response.StatusCode = body != null ? 200 : 404;
            context.Response.ContentType = contentType;
            if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            return true;
        }
    }
}
