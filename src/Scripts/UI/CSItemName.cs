/*
 * Shows an item's frame, icon, fragment badge and name, without any count.
 */
using UnityEngine;

public class CSItemName : CSItemBase
{
	public void Init(string infoId)
	{
        ParseInfo(infoId);
        SetImgFragment();
        SetImgFrame();
        SetImgIcon();
        SetTxtName();
	}
}
