// The host: plays Unity's part for the game's scripts. `dotnet run --project example [-- SCENE]`
// loads SCENE (a build index or a name; 0 by default), then runs the commands typed on standard
// input until `quit` or the end of the input, and saves PlayerPrefs.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public static class Game
{
    static void Main(string[] args)
    {
        Console.WriteLine("Commands: tap NAME, hold NAME, release NAME, wait SECONDS, drive KMH, touch NAME [OTHER], hit NAME, show, quit");
        Setup();
        if (Start(args.Length > 0 ? args[0] : "0"))
        {
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Do(line);
            }
        }
        PlayerPrefs.Save();
    }

    // A new start: the game is an Android build, and the store holds the seven products.
    public static void Setup()
    {
        Host.Reset();
        Application.platform = RuntimePlatform.Android;
        NPSettings.Billing.Products = Scenes.Products.Select(id => new BillingProduct(id)).ToArray();
        Scenes.Register();
    }

    // Loads a scene by build index or name and runs its first frame.
    public static bool Start(string scene)
    {
        if (int.TryParse(scene, out int index) && index >= 0 && index < Scenes.Names.Length)
        {
            scene = Scenes.Names[index];
        }
        if (!Scenes.Names.Contains(scene))
        {
            Console.WriteLine("There is no scene " + scene + ".");
            return false;
        }
        Host.LoadScene(scene);
        Host.Frame();
        return true;
    }

    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : "";
        bool isNumber = float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
        if (words.Length == 0)
        {
            return;
        }
        else if (words[0] == "tap")
        {
            Tap(name);
        }
        else if (words[0] == "hold" || words[0] == "release")
        {
            HoldButton button = Find<HoldButton>(name);
            if (!button)
            {
                Console.WriteLine("There is no button " + name + " to hold here.");
            }
            else
            {
                (words[0] == "hold" ? button.down : button.up)();
            }
        }
        else if ((words[0] == "wait" || words[0] == "drive") && !isNumber)
        {
            Console.WriteLine(words[0] + " takes a number.");
        }
        else if (words[0] == "wait")
        {
            Host.Run(number);
        }
        else if (words[0] == "drive")
        {
            RCC_CarControllerV3 car = UnityEngine.Object.FindObjectOfType<RCC_CarControllerV3>();
            if (!car)
            {
                Console.WriteLine("There is no car to drive here.");
            }
            else
            {
                car.throttle = number;
            }
        }
        else if (words[0] == "touch" || words[0] == "hit")
        {
            Contact(words[0], name, words.Length > 2 ? words[2] : null);
        }
        else if (words[0] == "show")
        {
            Show();
        }
        else
        {
            Console.WriteLine("Unknown command: " + line);
        }
    }

    // The first active object called name that has a T.
    static T Find<T>(string name) where T : Component
    {
        return Host.AllObjects.Where(go => go.name == name && go.activeInHierarchy).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c);
    }

    static void Tap(string name)
    {
        Button button = Find<Button>(name);
        if (!button)
        {
            Console.WriteLine("There is no button " + name + " here.");
        }
        else if (!button.interactable)
        {
            Console.WriteLine(name + " can't be pressed.");
        }
        else
        {
            button.onClick.Invoke();
        }
    }

    // other (by default the player car) enters the trigger called name, or the car hits name.
    static void Contact(string command, string name, string otherName)
    {
        Collider target = Find<Collider>(name);
        RCC_CarControllerV3 car = UnityEngine.Object.FindObjectOfType<RCC_CarControllerV3>();
        Collider other = otherName != null ? Find<Collider>(otherName) : car ? car.GetComponent<Collider>() : null;
        if (!target || !other)
        {
            Console.WriteLine("There is no " + (target ? otherName ?? "player car" : name) + " here.");
        }
        else if (command == "touch")
        {
            Host.Touch(target, other);
        }
        else
        {
            Host.Hit(other.gameObject, target.gameObject);
        }
    }

    // The scene, its active objects as a tree, then every PlayerPref.
    static void Show()
    {
        Console.WriteLine("Scene: " + Host.SceneName);
        foreach (GameObject root in Host.AllObjects.Where(go => go.transform.parent == null && go.activeInHierarchy).ToArray())
        {
            Print(root.transform, "  ");
        }
        Console.WriteLine("PlayerPrefs: " + string.Join(", ", Host.Prefs.Select(p => p.Key + "=" + p.Value)));
    }

    static void Print(Transform item, string indent)
    {
        string line = indent + item.name;
        if (item.position.magnitude > 0f)
        {
            line += " at " + item.position;
        }
        if (item.GetComponent<Text>())
        {
            line += ": \"" + item.GetComponent<Text>().text + "\"";
        }
        if (item.GetComponent<Slider>())
        {
            line += ": " + item.GetComponent<Slider>().value.ToString("0.##", CultureInfo.InvariantCulture);
        }
        if (item.GetComponent<Button>())
        {
            line += item.GetComponent<Button>().interactable ? " [button]" : " [button, can't be pressed]";
        }
        Console.WriteLine(line);
        for (int i = 0; i < item.childCount; i++)
        {
            if (item.GetChild(i).gameObject.activeInHierarchy)
            {
                Print(item.GetChild(i), indent + "  ");
            }
        }
    }
}
