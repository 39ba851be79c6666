// The start, doing Unity's part: loads the Stats scene, then takes one action of the player a line.
using System;
using System.Reflection;
using UnityEngine;

Scenes.Register();
Host.LoadScene("Stats");
// LoadScene only queues the scene; this first frame builds the Stats scene and wakes and starts
// its scripts before any input is read.
Host.Frame();
Vector2 stick = new Vector2(0, 0);
string line;
while ((line = Console.ReadLine()) != null)
{
    // The split gives at most three parts, so the text of a type command keeps its spaces: "type
    // PlayerNameInputField big tank" gives words[2] = "big tank".
    string[] words = line.Split(' ', 3);
    Console.WriteLine("> " + line);
    switch (words[0])
    {
        case "click": Scenes.Click(words[1]); break;
        case "type": Scenes.Type(words[1], words[2]); break;
        // The stick stays set for every later wait command until the next stick line.
        case "stick": stick = new Vector2(float.Parse(words[1]), float.Parse(words[2])); break;
        case "wait": Scenes.Wait(float.Parse(words[1]), stick); break;
        case "show": Show(GameObject.Find(words[1])); break;
    }
}

static void Show(GameObject go)
{
    Console.WriteLine(go.name + " at " + go.transform.position);
    foreach (Component c in go.GetComponents<Component>())
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            object value = f.GetValue(c);
            Console.WriteLine("  " + c.GetType().Name + "." + f.Name + " = " + ((value as UnityEngine.Object)?.name ?? value ?? "None"));
        }
    }
}
