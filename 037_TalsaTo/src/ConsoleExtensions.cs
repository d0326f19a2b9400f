using System;

namespace TalsaTo
{
    public static class ConsoleExtensions
    {
        public static void WriteClrd(string text, ConsoleColor color)
        {
            Console.ForegroundColor = color;
            Console.Write(text);
            Console.ResetColor();
        }
        public static void WriteLineClr(string text, ConsoleColor color)
        {
            var savedColor = Console.ForegroundColor;
            Console.ForegroundColor = color;
            Console.WriteLine(text);
            Console.ForegroundColor = savedColor;
        }
        public static void WriteLinePipe(string text) => WriteLineClr(text, ConsoleColor.Yellow);
        public static void WriteLineSolver(string text) => WriteLineClr(text, ConsoleColor.Blue);
        public static void WriteLineTCP(string text) => WriteLineClr(text, ConsoleColor.Gray);
    }
}
