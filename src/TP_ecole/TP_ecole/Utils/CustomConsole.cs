using System;

namespace Utils
{
    public static class CustomConsole
    {
        // affiche le message puis attend que l'utilisateur appuie sur une touche
        public static void Pause(string message)
        {
            Console.WriteLine(message);
            Console.ReadKey(true);
        }
    }
}
