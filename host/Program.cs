// Starts the game: builds the scene and runs one frame for each line the player types, until the
// input ends.
using System;

Host host = new Host();
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.Write(host.Run(line));
}
