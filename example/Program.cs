using System;

// Starts a level (LEVEL 0 to 15, default 1; MODE 0 is the story, any other free play) and plays it
// from commands on standard input, printing a status line after each.
int level = 1, mode = 0;
if (args.Length > 0 && !(int.TryParse(args[0], out level) && level >= 0 && level <= 15)
    || args.Length > 1 && !int.TryParse(args[1], out mode)) {
    Console.WriteLine("usage: dotnet run --project example -- [LEVEL 0-15] [MODE]");
    return 1;
}
Scene scene = Scene.Load(level, mode);
Console.WriteLine(scene.Status());
string line;
while ((line = Console.ReadLine()) != null) {
    string said = scene.Do(line);
    if (said != null) Console.WriteLine(said);
    Console.WriteLine(scene.Status());
}
return 0;
