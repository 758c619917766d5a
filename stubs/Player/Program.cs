// Stand-in for the host part of the Unity player: boots the game on the first scene of Assets/Views.txt,
// runs frames (about 30 a second) and reads typed commands from standard input, one a line:
//   call <Component>.<Method> [args]   what a button or toggle wired in the inspector calls (active instance;
//                                      <object>:<Component>.<Method>, or <object>#<n>:..., picks the object
//                                      where several have it)
//   type <object> <text>               the value of the UIInput on that object
//   key <KeyCode> [down|up]            a key pressed and released over one frame (Escape is the Back
//                                      key), or held down / let go until the next key command
//   show                               the active objects under the UI roots, with their labels' text
//   wait <seconds>                     run frames for that long before the next command
//   quit                               quit the game (also at the end of the input)
// The game's log goes to standard error. Usage: Player [--data <persistent folder>]
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ymgame");
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length)
				data = args[++i];
			else
			{
				Console.Error.WriteLine("Usage: Player [--data <persistent folder>]");
				return 2;
			}
		}

		ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
				commands.Enqueue(line);
			commands.Enqueue("quit");
		});
		reader.IsBackground = true;

		string assets = ViewFile.FindAssets();
		if (!File.Exists(Path.Combine(assets, "Views.txt")))
		{
			Console.Error.WriteLine("Player: no Views.txt in " + assets + " (run it from the repository, or set YM_ASSETS)");
			return 1;
		}
		ViewFile.Boot(assets, data, typeof(YMManagerOfManager).Assembly);
		reader.Start();
		while (!Application.isQuitRequested)
		{
			string line;
			if (commands.TryDequeue(out line))
				Run(line.Trim());
			else
				ViewFile.Frame();
		}
		return 0;
	}

	static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		if (Console.IsInputRedirected)
			Console.WriteLine("> " + line);
		try
		{
			switch (words[0])
			{
				case "call":
					if (words.Length < 2)
						throw new ArgumentException("call <Component>.<Method> [args]");
					object result = ViewFile.Call(words[1], words[2..]);
					if (result != null)
						Console.WriteLine(result);
					break;
				case "type":
					if (words.Length < 2)
						throw new ArgumentException("type <object> <text>");
					ViewFile.TypeText(words[1], string.Join(" ", words, 2, words.Length - 2));
					break;
				case "key":
					if (words.Length < 2)
						throw new ArgumentException("key <KeyCode> [down|up]");
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
					if (words.Length < 3 || words[2] == "down")
						Input.SetKey(key, true);
					if (words.Length < 3)
						ViewFile.Frame();
					if (words.Length < 3 || words[2] == "up")
						Input.SetKey(key, false);
					break;
				case "show":
					Console.Write(ViewFile.Show());
					break;
				case "wait":
					ViewFile.RunUntil(() => false, words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					throw new ArgumentException("commands: call <Component>.<Method> [args], type <object> <text>, key <KeyCode> [down|up], show, wait <seconds>, quit");
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException || e is InvalidCastException)
		{
			Console.WriteLine("error: " + e.Message);
		}
	}
}
