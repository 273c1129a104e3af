/*
 * Creates a Rijndael cipher and prints the bytes of its generated key, then a row of asterisks,
 * then the bytes of its IV.
 */
using UnityEngine;

public class Debug_ShowResolution : MonoBehaviour
{
	void Start ()
	{
		System.Security.Cryptography.Rijndael rijndael = System.Security.Cryptography.Rijndael.Create();
		
		// Получаем используемые при создании ключ и инициализирующий вектор (IV)
		byte[] key = rijndael.Key;
		byte[] iv = rijndael.IV;
		
		foreach (var elem in key)
			print (elem.ToString());
		
		print ("**************************");
		
		foreach (var elem in iv)
			print (elem.ToString());	

	}
	
	void Update ()
	{

	}
}
