// Stand-in for the Firebase Analytics event Parameter (name and a long, double or string value).
using System.Globalization;
namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string s;
        public Parameter(string name, long value) { s = name + "=" + value; }
        public Parameter(string name, double value) { s = name + "=" + value.ToString(CultureInfo.InvariantCulture); }
        public Parameter(string name, string value) { s = name + "=" + value; }
        public override string ToString() => s;
    }
}
