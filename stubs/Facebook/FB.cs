// Stand-in for the Facebook SDK (Facebook.Unity.FB.LogPurchase): each purchase is printed as one line; nothing is sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            string line = "[Facebook] LogPurchase " + logPurchase.ToString(CultureInfo.InvariantCulture) + " " + currency;
            if (parameters != null) line += " {" + string.Join(", ", parameters.Select(kv => kv.Key + "=" + kv.Value)) + "}";
            Console.Out.WriteLine(line);
        }
    }
}
