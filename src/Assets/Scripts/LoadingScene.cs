/*
 * Requests Android external-storage write permission when the scene starts, logs the returned
 * state, then moves on to scene index 1.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour {
    // Use this for initialization
    void Start ()
    {
        AndroidRuntimePermissions.Permission result = AndroidRuntimePermissions.RequestPermission("android.permission.WRITE_EXTERNAL_STORAGE");
        if (result == AndroidRuntimePermissions.Permission.Granted)
            Debug.Log("We have permission to access external storage!");
        else
            Debug.Log("Permission state: " + result);

        // Runs whatever the permission result was.
        Application.LoadLevel(1);
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
