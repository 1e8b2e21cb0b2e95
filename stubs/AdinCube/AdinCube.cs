// Stand-in for the AdinCube ad service: no ad is ever ready unless a test says so; none completes by itself.
using System;
public static class AdinCube
{
    public static void SetAndroidAppKey(string key) { }
    public static void SetIOSAppKey(string key) { }
    public static class Interstitial
    {
        static bool ready;
        public static void Init() { }
        public static bool IsReady() => ready;
        public static void SetReadyForTest(bool r) => ready = r;
        public static void Show() { Console.WriteLine("AdinCube: interstitial " + (ready ? "shown" : "not ready")); ready = false; }
    }
    public static class Rewarded
    {
        static bool ready;
        public static void Fetch() { }
        public static bool IsReady() => ready;
        public static void SetReadyForTest(bool r) => ready = r;
        public static void Show() { Console.WriteLine("AdinCube: rewarded video " + (ready ? "shown" : "not ready")); ready = false; }
    }
}
