using easy;
using UnityEngine;

/// <summary>
/// Ciphertext is rarely valid UTF-8, so this text is for display only; decryption below uses the
/// original bytes.
/// </summary>
public class CryptoSample : MonoBehaviour
{
    public static string encryptKey = "12345678901234567890123456789012";

    // Start is called before the first frame update
    void Start()
    {
        string value = "EasyCrypto is very simple and easy.";
        byte[] encrypted = Crypto.encrypt(value, encryptKey);
        Debug.Log("Encrypted : " + System.Text.Encoding.UTF8.GetString(encrypted));
        string decrypted = Crypto.decrypt(encrypted, encryptKey);
        Debug.Log("Decrypted : " + decrypted);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
