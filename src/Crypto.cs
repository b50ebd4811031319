using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class Crypto : MonoBehaviour
{
	public static string Encrypt(string toEncrypt, string key, bool useHashing)
	{
		byte[] keyArray;
		byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
		
		if(useHashing)
		{
			MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
			keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(key));
			hashmd5.Clear();
			// DES takes an 8-byte key: the hash's first 8 bytes.
			Array.Resize(ref keyArray, 8);
		}
		else
		{
			keyArray = Encoding.UTF8.GetBytes(key);
		}
		
		DESCryptoServiceProvider tdes = new DESCryptoServiceProvider();
		tdes.Key = keyArray;
		tdes.Mode = CipherMode.ECB;
		tdes.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = tdes.CreateEncryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		tdes.Clear();
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}
	
	public static string Decrypt(string cipherString, string key, bool useHashing)
	{
		byte[] keyArray;
		byte[] toEncryptArray = Convert.FromBase64String(cipherString);
		
		if(useHashing)
		{
			MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
			keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(key));
			hashmd5.Clear();
			// DES takes an 8-byte key: the hash's first 8 bytes.
			Array.Resize(ref keyArray, 8);
		}
		else
		{
			keyArray = Encoding.UTF8.GetBytes(key);
		}
		
		DESCryptoServiceProvider tdes = new DESCryptoServiceProvider();
		tdes.Key = keyArray;
		tdes.Mode = CipherMode.ECB;
		tdes.Padding = PaddingMode.PKCS7;
		
		ICryptoTransform cTransform = tdes.CreateDecryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		tdes.Clear();
		return Encoding.UTF8.GetString(resultArray);
	}
}
