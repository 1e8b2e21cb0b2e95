// Stand-in for the Firebase Analytics service: LogEvent prints the event on one line and sends nothing.
using System;
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters) =>
            Console.WriteLine(string.Join(" ", "Analytics:", name, string.Join<Parameter>(" ", parameters)).TrimEnd());
    }
}
