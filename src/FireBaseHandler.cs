using Firebase;
using Firebase.Unity.Editor;

/// <summary>
/// The project's database and file storage addresses; LinkToDatabase points the app at the database
/// before a read or write.
/// </summary>
public class FireBaseHandler
{
    public static string fireBaseDBUrl = "https://sample-db.example/";
    public static string fireBaseDBFileUrl = "gs://sample-db.example/";

    public static void LinkToDatabase()
    {
        FirebaseApp.DefaultInstance.SetEditorDatabaseUrl(fireBaseDBUrl);
    }
}
