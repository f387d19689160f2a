/*
 * Builds an account name and password from the stored "username" preference, saves them as
 * "USERNAME" and "PASSWORD", and copies them into the assigned labels and inputs every frame.
 * While the "FaceBookLogin" key exists, it rebuilds them and sends "ClickEnter" to LogIn on every
 * frame. A "bypass" key triggers "ClickEnter" once and is then deleted.
 */
using UnityEngine;

public class AutoLoadField : MonoBehaviour {

    public GameObject Reg;
    public GameObject LogIn;

    public UILabel[] Password;
	public UILabel[] tx;

    public UIInput[] Account_;
	public UIInput[] Password_;

	public string[] GetName;

    public float LogInTmr;
    public float RegTmr;

    public static string bufferUsername;
    public static string bufferPassword;

    void Start()
    {
        bufferUsername = string.Empty;

        // Keeps at most the first 11 characters: "abcdefghijklmn" becomes "abcdefghijk".
        for (int i = 0; i < 11 && i < PlayerPrefs.GetString("username").Length; i++)
        {
            bufferUsername += PlayerPrefs.GetString("username").Substring(i, 1);
        }

        bufferPassword = string.Empty;

        // The password is the first 5 characters plus "PASS": "abcdefg" gives "abcdePASS".
        for (int i = 0; i < 5 && i < PlayerPrefs.GetString("username").Length; i++)
        {
            bufferPassword += PlayerPrefs.GetString("username").Substring(i, 1);
        }

        bufferPassword += "PASS";

        PlayerPrefs.SetString("USERNAME", bufferUsername);
        PlayerPrefs.SetString("PASSWORD", bufferPassword);
    }

    void Update () 
    {
		// tx and GetName are parallel arrays, so GetName must be at least as long as tx.
		for(int i = 0 ;i<tx.Length;i++)
		{
			tx[i].text = PlayerPrefs.GetString(GetName[i]);
		}
        
		for (int i = 0; i < Password.Length; i++ )
        {
            Password[i].text = bufferPassword;
        }

		for (int i = 0; i < Password_.Length;i++ )
		{
			Password_[i].value = bufferPassword;
		}

		for(int i = 0; i< Account_.Length;i++)
		{
			Account_[i].value = bufferUsername;
		}

        // The key is not deleted here, so this block repeats each frame while it exists.
        if (PlayerPrefs.HasKey("FaceBookLogin"))
        {
			print ("XXXXXXTEST");
            bufferUsername = string.Empty;

            for (int i = 0; i < 11 && i < PlayerPrefs.GetString("username").Length; i++)
            {
                bufferUsername += PlayerPrefs.GetString("username").Substring(i, 1);
            }

            bufferPassword = string.Empty;

            for (int i = 0; i < 5 && i < PlayerPrefs.GetString("username").Length; i++)
            {
                bufferPassword += PlayerPrefs.GetString("username").Substring(i, 1);
            }

            bufferPassword += "PASS";

            PlayerPrefs.SetString("USERNAME", bufferUsername);
            PlayerPrefs.SetString("PASSWORD", bufferPassword);
			LogIn.SendMessage ("ClickEnter");

        }
        if (PlayerPrefs.HasKey("bypass"))
        {
            LogIn.SendMessage("ClickEnter");
            PlayerPrefs.DeleteKey("bypass");
        }
        
    }
}
