// Stand-in for Firebase Storage: download URLs answered from a local folder.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Firebase.Storage
{
    public sealed class FirebaseStorage
    {
        /// <summary>Stand-in hook: the folder files are answered from (null: every lookup faults).</summary>
        public static string LocalFolder;

        public static FirebaseStorage DefaultInstance { get; } = new FirebaseStorage();

        /// <summary>"gs://bucket/markers/x" names the file markers/x under LocalFolder.</summary>
        public StorageReference GetReferenceFromUrl(string url)
        {
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            string rest = scheme < 0 ? url : url.Substring(scheme + 3);
            int slash = rest.IndexOf('/');
            return new StorageReference(slash < 0 ? "" : rest.Substring(slash + 1));
        }
    }

    public sealed class StorageReference
    {
        readonly string path;

        internal StorageReference(string path)
        {
            this.path = path;
        }

        public Task<Uri> GetDownloadUrlAsync()
        {
            string folder = FirebaseStorage.LocalFolder;
            string file = folder == null ? null : Path.GetFullPath(Path.Combine(folder, path));
            if (file == null || !File.Exists(file))
            {
                return Task.FromException<Uri>(new FirebaseException("Object does not exist at location: " + path));
            }
            return Task.FromResult(new Uri("file://" + file));
        }
    }
}
