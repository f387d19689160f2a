/*
 * Manages archives kept as name + ".ab" in the app's temporary cache folder. It checks for them,
 * deletes them, and extracts them into that same folder with lzip.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 解壓縮
/// </summary>
public class CSZip : MonoBehaviour {
	
	static public string GetZipPath( string zipName )
	{
		return Path.Combine(Application.temporaryCachePath, zipName +".ab"); 
	}
	
	static public bool IsExit(string zipName)
	{
		if(File.Exists( GetZipPath(zipName) ))
		{
			return true;
		}
		return false;
	}
	
	static public void DeleteZip(string zipName)
	{
		if(File.Exists( GetZipPath(zipName) ))
		{
			// A missing archive is only logged, so deleting twice is harmless.
			File.Delete(GetZipPath(zipName));
		}
		else
		{
			Debug.Log("DeleteZip...not found zip data:" + zipName);
		}
	}
	
	static public int Unzip(string zipName)
	{
		string local = GetZipPath(zipName);	
		if(File.Exists(local))
		{
			// Returns lzip's own result code. A missing archive returns −4 without calling lzip.
			int result = lzip.decompress_File(local, Application.temporaryCachePath);
			return result;
		}
		else
		{
			Debug.Log("Unzip...not found zip data:" + zipName);
			return -4;
		}		
	}
	
	static void TestShow()
	{
		string fileName = "entertain_info";
		string file = Path.Combine(Application.temporaryCachePath, "Data/" + fileName + ".txt");
		
		// Logs Data/entertain_info.txt from the cache when it exists, and does nothing otherwise.
		if (File.Exists(file) == false) return ;
		
		using (FileStream stream = new FileStream(file, FileMode.Open))
		{   
			StreamReader reader = new StreamReader(stream);
			string text = reader.ReadToEnd();
			
			stream.Close();
			
			if (text != null)
			{
				Debug.Log("=================Read File:     " + fileName + "=========================================");
				
				Debug.Log(text);
			}
		}
	}
	
	void LoadFinish()
	{
		// Extracts Data.ab into the temporary cache and ignores the result code.
		Unzip("Data");
	}
}
