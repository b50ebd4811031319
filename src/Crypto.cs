/*
 * Turns a string into Base64 DES ciphertext and back, using ECB mode and PKCS7 padding. Text is
 * UTF-8 encoded before encryption and decoded after decryption. Both methods derive the DES key
 * the same way, so Decrypt recovers the text only with the key and useHashing flag that Encrypt
 * used.
 */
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
			// Without hashing, the key's UTF-8 bytes go straight to DES, so the key must encode to
			// exactly 8 bytes or setting des.Key throws.
			keyArray = Encoding.UTF8.GetBytes(key);
		}
		
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		des.Key = keyArray;
		des.Mode = CipherMode.ECB;
		des.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = des.CreateEncryptor();
		// PKCS7 pads to the next 8-byte block: a 3-byte input becomes 8 bytes, which Base64 turns
		// into 12 characters, and an 8-byte input gains a whole extra block.
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		des.Clear();
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}
	
	public static string Decrypt(string cipherString, string key, bool useHashing)
	{
		byte[] keyArray;
		// Throws a FormatException unless cipherString is valid Base64.
		byte[] toDecryptArray = Convert.FromBase64String(cipherString);
		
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
		
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		des.Key = keyArray;
		des.Mode = CipherMode.ECB;
		des.Padding = PaddingMode.PKCS7;
		
		ICryptoTransform cTransform = des.CreateDecryptor();
		// A key or flag different from the one used at encryption normally leaves invalid padding,
		// and this call then throws instead of returning text.
		byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
		des.Clear();
		return Encoding.UTF8.GetString(resultArray);
	}
}
