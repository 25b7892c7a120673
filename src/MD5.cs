using UnityEngine;
using System;
using System.Security.Cryptography;


// you have to import System.Text in order to use the UTF8Encoding below, 
using System.Text;

public class MD5 : MonoBehaviour {



	/// <summary>
	/// Hashes the UTF-8 bytes. Each byte becomes two lowercase hex characters (0x0a gives "0a"), so
	/// the 16-byte digest is already 32 characters long.
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding encoding = new UTF8Encoding();

		byte[] bytes = encoding.GetBytes(strToEncrypt);



		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);



		// Convert the hash bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}
	
}
