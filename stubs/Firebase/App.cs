// Stand-in for Firebase's app object, its exception type and the editor's database-URL extension.
using System;

namespace Firebase
{
    public sealed class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
    }

    public class FirebaseException : Exception
    {
        public FirebaseException(string message) : base(message)
        {
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        /// <summary>No-op: the stand-in database needs no URL.</summary>
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
        {
        }
    }
}
