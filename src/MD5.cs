using UnityEngine;
using System;
using System.Security.Cryptography;


// you have to import System.Text in order to use the StringBuilder below, 
using System.Text;

public class MD5 : MonoBehaviour {



	/// <summary>
	/// Hashes the UTF-8 bytes. Each byte becomes two lowercase hex characters (0x0a gives "0a"), so
	/// the 16-byte digest is already 32 characters long.
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();

		byte[] bytes = ue.GetBytes(strToEncrypt);



		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);



		// Convert the hash bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}
	
}
