using System.Security.Cryptography;
using UnityEngine;

public class CSLoginPanel_First : CSLoginPanel_Base
{
    public override void Show()
    {
    }

    public void Click_FastLogin()
    {
        string[] array = new string[]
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
        string text = string.Empty;
        string text2 = string.Empty;
        byte[] bytes = new byte[24];
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(bytes);
        }
        for (int i = 0; i < 12; i++)
        {
            text += array[bytes[i] % array.Length];
            text2 += array[bytes[i + 12] % array.Length];
        }
        this.m_InterfaceLogin.Login(text, text2, 0, text2);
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
