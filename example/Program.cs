/*
 * Runs a text-driven session against the built scene: it sets the invariant culture, builds the
 * scene, prints each screen change through the controller's onScreenSelect event, then reads
 * commands line by line until input ends. Each recognised command is echoed, passed to Scene and
 * followed by a dump of every label's text, while unknown commands print the usage and skip the
 * dump.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs frames and reads commands from standard input until its end:
/// click NAME, drag NAME DX, key NAME, wait SECONDS.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Both the default for new threads and the current thread use the invariant culture, so
        // numbers print and parse as '1.5' whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene.Build();
        ScreenController.instance.onScreenSelect += screen => Console.WriteLine("== screen: " + screen.name);
        Console.WriteLine("== screen: " + ScreenController.instance.currentScreen.name);
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits at the first space only, so 'drag CarListScrollView -3' gives the command
            // 'drag' and the rest 'CarListScrollView -3'.
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            if (parts[0].Length == 0 || parts[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            var arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (parts[0])
            {
                case "click":
                    if (!Scene.Click(arg))
                    {
                        Console.WriteLine("nothing to tap: " + arg);
                    }
                    break;
                case "drag":
                    var drag = arg.Split(' ');
                    if (!Scene.Drag(drag[0], float.Parse(drag[1], CultureInfo.InvariantCulture)))
                    {
                        Console.WriteLine("nothing to drag: " + drag[0]);
                    }
                    break;
                case "key":
                    Scene.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    break;
                case "wait":
                    Scene.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                default:
                    Console.WriteLine("commands: click NAME, drag NAME DX, key NAME, wait SECONDS");
                    continue;
            }
            Console.WriteLine("   labels: " + string.Join(" | ", Scene.Labels()));
        }
    }
}
