// Stand-in for Firebase Unity SDK (Firebase, Firebase.Analytics): dependencies always available,
// LogEvent prints "analytics: <name>".
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavilableMissing, UnavailablePermission, UnavailableUpdaterequired, UnavailableUpdating, UnavailableOther }

    public sealed class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            // Always an already finished Available task; the real SDK first checks Google Play
            // services on Android.
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventAddPaymentInfo = "add_payment_info";
        public const string EventAppOpen = "app_open";
        public const string EventEcommercePurchase = "ecommerce_purchase";
        public const string EventLogin = "login";

        public static void LogEvent(string name)
        {
            Console.WriteLine("analytics: " + name);
        }
    }
}
