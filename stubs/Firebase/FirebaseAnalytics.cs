// Stand-in for Firebase Analytics (Firebase.Analytics): each event or user property is printed as one line; nothing is sent.
using System;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string text;

        public Parameter(string parameterName, string parameterValue) { text = parameterName + "=" + parameterValue; }
        public Parameter(string parameterName, long parameterValue) { text = parameterName + "=" + parameterValue.ToString(CultureInfo.InvariantCulture); }
        public Parameter(string parameterName, double parameterValue) { text = parameterName + "=" + parameterValue.ToString(CultureInfo.InvariantCulture); }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { LogEvent(name, new Parameter[0]); }

        public static void LogEvent(string name, string parameterName, int parameterValue) { LogEvent(name, new Parameter(parameterName, parameterValue)); }

        public static void LogEvent(string name, string parameterName, string parameterValue) { LogEvent(name, new Parameter(parameterName, parameterValue)); }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Console.Out.WriteLine(string.Join(" ", new[] { "[Firebase]", name }.Concat(parameters.Select(p => p.text))));
        }

        public static void SetUserProperty(string name, string property)
        {
            // A null property prints as an empty value here, whereas the real SDK removes the user
            // property when given null.
            Console.Out.WriteLine("[Firebase] user property " + name + "=" + property);
        }
    }
}
