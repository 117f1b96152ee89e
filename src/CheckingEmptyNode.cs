using UnityEngine;
using Firebase.Database;
using Firebase.Extensions;

public class CheckingEmptyNode : MonoBehaviour
{
    public bool isEmpty;

    /// <summary>
    /// The result lands in isEmpty later, on the task's continuation, for the caller to read. It
    /// is true when the read fails or the node has no children, and false otherwise. The
    /// continuation runs on Unity's main thread.
    /// </summary>
    public void CheckingNode(string path)
    {

        FireBaseHandler.LinkToDatabase();
        FirebaseDatabase.DefaultInstance
                .GetReference(path)
                .GetValueAsync().ContinueWithOnMainThread(task =>
                {
                    if (task.IsFaulted)
                    {
                        Debug.Log("Error: " + task.Exception);

                        isEmpty =  true;
                    }
                    else if (task.IsCompleted)
                    {
                        DataSnapshot snapshot = task.Result;
                        if (snapshot != null && snapshot.ChildrenCount > 0)
                        {
                            isEmpty = false;
                            Debug.Log("getting all vouchers" + isEmpty);
                        }
                        else
                        {
                            isEmpty = true;
                            Debug.Log("no voucher found" + isEmpty);
                        }
                        Debug.Log("no voucher found end" + isEmpty);

                    }
                });
    }
}
