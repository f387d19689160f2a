/*
 * Entry login panel: quick login builds a random 12-character account and password from digits and
 * lowercase letters; the other buttons switch panels.
 */
using System.Security.Cryptography;
using UnityEngine;

public class CSLoginPanel_First : CSLoginPanel_Base
{
    public override void Show()
    {
    }

    public void Click_FastLogin()
    {
        string[] alphabet = new string[]
        {
            "0","1","2","3","4",
		    "5","6","7","8","9",
		    "a","b","c","d","e",
		    "f","g","h","i","j",
		    "k","l","m","n","o",
		    "p","q","r","s","t",
		    "u","v","w","x","y",
		    "z"
        };
        string account = string.Empty;
        string password = string.Empty;
        // 24 random bytes: the first 12 make the account and the last 12 make the password.
        byte[] bytes = new byte[24];
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(bytes);
        }
        for (int i = 0; i < 12; i++)
        {
            // Each byte modulo 36 picks a character; for example, byte 200 gives 200 % 36 = 20,
            // which is "k".
            account += alphabet[bytes[i] % alphabet.Length];
            password += alphabet[bytes[i + 12] % alphabet.Length];
        }
        // The generated password is passed as the fourth argument as well.
        this.m_InterfaceLogin.Login(account, password, 0, password);
    }

    public void ClickLogin()
    {
        this.m_InterfaceLogin.ChangeLoginPanel(CSLoginPanelType.Login);
    }

    public void ClickRegister()
    {
        this.m_InterfaceLogin.ChangeLoginPanel(CSLoginPanelType.Register);
    }
}
