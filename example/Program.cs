// The start of the game. Unity can't run here, so this console program plays the Unity player's part: it loads
// the scenes that Scenes.cs builds, sends the engine's messages, and takes clicks as typed lines:
//   OBJECT MEMBER [ARG...]   calls the public method MEMBER of the scripts on OBJECT (a button's click),
//                            or sets their public field MEMBER to ARG (the inspector, a slider moved)
//   wait SECONDS             lets that much time pass
//   deflate TEXT             writes TEXT as a stored deflate block and reads it back with a standard inflater
// After each line it runs a frame and prints the screen, until input ends or the game quits.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using RGSK;
using Unity.IO.Compression;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const float Step = 0.125f;

    static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Load(0);
        Console.Write(Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            if (Engine.quit) break;
            Engine.Step(Step);
            Console.Write(Screen());
        }
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "wait")
        {
            for (float t = Step; t < float.Parse(words[1]); t += Step) Engine.Step(Step);
            return;
        }
        if (words.FirstOrDefault() == "deflate")
        {
            Console.WriteLine(Deflate(string.Join(" ", words.Skip(1))));
            return;
        }
        var target = Engine.objects.FirstOrDefault(g => g.name == words.FirstOrDefault());
        if (target == null || words.Length < 2) throw new ArgumentException("Type OBJECT MEMBER [ARG...] with an object of this scene, wait SECONDS or deflate TEXT.");
        var args = words.Skip(2).ToArray();
        foreach (var script in target.GetComponents<Component>())
        {
            var field = script.GetType().GetField(words[1]);
            if (field != null && args.Length == 1)
            {
                field.SetValue(script, Convert.ChangeType(args[0], field.FieldType));
                return;
            }
            var method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == args.Length);
            if (method != null)
            {
                var values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray();
                method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, values, null);
                return;
            }
        }
        throw new ArgumentException(words[0] + " has no " + words[1] + " that takes " + args.Length + " argument(s).");
    }

    static string Deflate(string text)
    {
        var data = Encoding.UTF8.GetBytes(text);
        var block = new byte[data.Length + 16];
        var output = new OutputBuffer(block);
        new CopyEncoder().GetBlock(new DeflateInput { Buffer = data, Count = data.Length }, output, true);
        using var inflater = new DeflateStream(new MemoryStream(block, 0, output.BytesWritten), CompressionMode.Decompress);
        return BitConverter.ToString(block, 0, output.BytesWritten) + " -> " + new StreamReader(inflater).ReadToEnd();
    }

    // The loaded scene and each active object, indented under its parent, with what it shows.
    static string Screen() => "== " + Engine.scenes[Application.loadedLevel].name + "\n" +
        string.Concat(Engine.objects.Where(g => g.transform.parent == null).Select(g => Tree(g, "")));

    static string Tree(GameObject g, string indent) => !g.activeSelf ? "" :
        indent + g.name + string.Concat(g.GetComponents<Component>().Select(Show)) + "\n" +
        string.Concat(Enumerable.Range(0, g.transform.childCount).Select(i => Tree(g.transform.GetChild(i).gameObject, indent + "  ")));

    static string Show(Component c) => c switch
    {
        Text t => $" \"{t.text}\"",
        Slider s => $" slider {s.value:0.##}",
        Image i => $" [{i.sprite?.name}{(i.fillAmount < 1 ? $" {i.fillAmount:0.##}" : "")}]",
        AudioSource a => $" sound {a.volume:0.##}{(a.isPlaying ? " playing " + a.clip?.name : "")}{(a.mute ? " muted" : "")}{(a.spatialBlend > 0 ? $" blend {a.spatialBlend:0.##}" : "")}",
        Transform t when !(t.position.Equals(default(Vector3)) && t.eulerAngles.Equals(default(Vector3))) => $" at {t.position} turned {t.eulerAngles}",
        Statistics s => $" rank {s.rank} lap {s.lap} time {s.totalRaceTime}",
        RaceUI r => r.paused ? " PAUSED" : "",
        PlayerCamera p => " view " + p.views[p.current],
        MobileControlManager m => " controls " + m.controlType,
        _ => "",
    };
}
