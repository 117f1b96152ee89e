/*
 * Runs first-time onboarding. In the profile-and-tagging scene it checks the database for earlier
 * tag choices and either goes straight to the main scene or opens a profile form. Submitting the
 * form hands the name, and possibly an email, to UserProfileManager. Coroutines then poll shared
 * static flags until that work reports back, after which the tagging box opens. Tag tiles toggle
 * entries in UserProfileManager.userVector, and OnTagSubmit sends that vector, records tagging as
 * skipped and loads the main scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Database;
using Firebase.Extensions;

public class UserProfileUI : MonoBehaviour {
    public GameObject profoleBox;
    public GameObject taggingBox;
    public GameObject taggingTiles;
    public GameObject UILogText;
    public GameObject taggingWait;
    public static string _UILogText = string.Empty;
    const string BraviviaTag = "Bravivia: UserProfileUI:\t";
    private bool opendTaggingBox;
    // Use this for initialization
    void Start()
    {
        // Only the onboarding scene runs the check; in any other scene Start does nothing.
        if (SceneManager.GetActiveScene().name == "ProfileAndTagging")
        {
            FireBaseHandler.LinkToDatabase();

            // The continuation runs on the main thread, where Unity calls such as SetActive and
            // LoadScene work.
            FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/tagsoccurrences").GetValueAsync().ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted)
                {
                    Debug.Log(BraviviaTag + "Error: " + task.Exception);
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;
                    Debug.Log(BraviviaTag + "tagging done " + snapshot.ChildrenCount);
                    // Any stored tag occurrence means tagging was done before, so tagging is
                    // marked to skip and the main scene loads.
                    if (snapshot != null && snapshot.ChildrenCount > 0)
                    {
                        PlayerPrefsManager.SetTagging((int)Tagging.Skip);
                        SceneManager.LoadScene("MainApplication");
                    }
                    else
                    {
                        // One vector slot per tag tile, with one child of taggingTiles left out;
                        // with 11 children the vector holds 10 entries, indexed by tile name.
                        UserProfileManager.userVector = new float[taggingTiles.transform.childCount - 1];
                        ActivityBoxManager._openedBox = true;
                        profoleBox.SetActive(true);
                        
                    }
                }
            });
        }
    }

    public void ProfileSubmit(GameObject inputfields)
    {
        UILogText.GetComponent<Text>().text = "Please wait...";

        // A form with more than one child is treated as name plus email in children 0 and 1;
        // otherwise only child 0, the name, is read.
        if(inputfields.transform.childCount>1)
        {
            UILogText.SetActive(true);
            if (inputfields.transform.GetChild(0).GetComponent<InputField>().text == string.Empty || inputfields.transform.GetChild(1).GetComponent<InputField>().text == string.Empty)
            {
                UILogText.GetComponent<Text>().text = "Please fill empty fields!";
            }
            else
            {
                if (Utility.IsEmail(inputfields.transform.GetChild(1).GetComponent<InputField>().text))
                {
                    UserProfileManager.userName = inputfields.transform.GetChild(0).GetComponent<InputField>().text;
                    UserProfileManager.userPrimaryEmail = inputfields.transform.GetChild(1).GetComponent<InputField>().text;
                    UserProfileManager.UpdateUserProfile();
                    ActivityBoxManager._openedBox = false;
                    // Shows whatever status _UILogText holds at this moment.
                    UILogText.GetComponent<Text>().text = _UILogText;
                    // Coroutines are started by name, so renaming WaitingForUserIdFlag or
                    // WaitingForusernameUpdate breaks these calls.
                    StartCoroutine("WaitingForUserIdFlag");
                }
                else
                {
                    UILogText.GetComponent<Text>().text = "Invalid Email!";
                }
            }
        }
        else
        {
            if (inputfields.transform.GetChild(0).GetComponent<InputField>().text == string.Empty)
            {
                UILogText.GetComponent<Text>().text = "Please fill empty fields!";
            }
            else
            {
                UserProfileManager.userName = inputfields.transform.GetChild(0).GetComponent<InputField>().text;
                UserProfileManager.UserNameUpdate();
                StartCoroutine("WaitingForusernameUpdate");
            }
            
        }    
    }

    IEnumerator WaitingForUserIdFlag()
    {
        // Retries FetchUserId every half second until UserProfileManager._getUserIdFlag turns
        // true, then swaps the profile box for the tagging box.
        while (!UserProfileManager._getUserIdFlag)
        {
            print("in while");
            UserProfileManager.FetchUserId();
            yield return new WaitForSeconds(0.5f);
        }
        profoleBox.SetActive(false);
        taggingBox.SetActive(true);
    }

    IEnumerator WaitingForusernameUpdate()
    {
        Debug.Log("username updating waiting...");
        // Leaves the loop when _UILogText is "done" or "error"; "error" keeps the form open.
        while (_UILogText != "done" && _UILogText != "error")
        {
            print("in while");
            yield return new WaitForSeconds(0.5f);
        }
        if(_UILogText.Contains("error"))
        {
            UILogText.GetComponent<Text>().text = "Error in updating name, Try Again!";
        }
        else
        {
            profoleBox.SetActive(false);
        }
    }

    public void OnTagValueChange(GameObject g)
    {
        // The tile's GameObject name is its index into userVector. A non-numeric name throws
        // FormatException, and a name at or past the vector length throws
        // IndexOutOfRangeException.
        int tagIndex = Int32.Parse(g.name);
        // Selection is read from the tile colour, where a red channel of 1 means selected. A grey
        // tile turns orange and sets its slot to 1; an orange tile, with red 1, turns grey and
        // clears its slot to 0.
        if (g.GetComponent<Image>().color.r != 1)
        {
            g.GetComponent<Image>().color = new Color(1f, 0.6f, 0.11f);
            UserProfileManager.userVector[tagIndex] = 1;
            print(int.Parse(g.name));
        }
        else
        {
            g.GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f);
            UserProfileManager.userVector[tagIndex] = 0;
        }
    }

    public void OnTagSubmit()
    {
        foreach(float a in UserProfileManager.userVector)
        {
            print("userVector "+a);
        }
        
        // The scene loads straight after UserTagging is called, without waiting for any result
        // from it.
        UserProfileManager.UserTagging();
        taggingBox.SetActive(false);
        taggingWait.SetActive(true);
        PlayerPrefsManager.SetTagging((int)Tagging.Skip);
        PlayerPrefsManager.savedSession((int)SessionCount.Print1);
        Debug.Log(BraviviaTag + "user id after tagging: " + PlayerPrefsManager.GetUserDBId());
        SceneManager.LoadScene("MainApplication");
    }
}
