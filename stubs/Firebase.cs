// Stand-in for Firebase: dependencies are always available; analytics calls print what they get.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        /// <summary>
        /// Always Available here, while Firebase checks and may fix Android's Google Play services
        /// first.
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";
        public static void SetAnalyticsCollectionEnabled(bool enabled) => Debug.Log("Firebase collection enabled: " + enabled);
        public static void SetUserProperty(string name, string property) => Debug.Log("Firebase user property " + name + ": " + property);
        public static void SetUserId(string id) => Debug.Log("Firebase user id: " + id);
    }
}
