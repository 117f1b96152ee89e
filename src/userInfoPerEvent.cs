/*
 * Writes the user's points, level and update date for the current event, then the profile's total
 * points, as four separate writes that are not awaited.
 */
using UnityEngine;

using Firebase.Database;
public class userInfoPerEvent {
    private int points;
    private int level;
	private string dateUpdated;
	private string otp = string.Empty;
	public userInfoPerEvent(string otp, int points, int level, string dateUpdated) {
		this.otp = otp;
        this.points = points;
        this.level = level;
		this.dateUpdated = dateUpdated;
    }

    public void writeUserEventInfo() {
        FireBaseHandler.LinkToDatabase();//linked Database
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
		reference.Child(EventManager.pathToEventInUserId + "/" + EventManager.eventId + "/userinfo/points").SetValueAsync(points);
		reference.Child(EventManager.pathToEventInUserId + "/" + EventManager.eventId + "/userinfo/level").SetValueAsync(level);
		// The date is stored under the child key 'dateUpdat', and readers must use that exact key.
		reference.Child(EventManager.pathToEventInUserId + "/" + EventManager.eventId + "/userinfo/dateUpdat").SetValueAsync(dateUpdated);
		// The total comes from UserProfileManager.userPoints, not from the points passed to the
		// constructor.
		reference.Child ("users/"+PlayerPrefsManager.GetUserDBId()+"/profile/points").SetValueAsync(UserProfileManager.userPoints);
    }
}
