/*
 * Encrypts a string with Crypto and encryptKey into encrypt.bytes in the streaming assets folder,
 * and reads that file back to decrypt it, through one component that survives scene loads.
 */
using easy;
using System.IO;
using UnityEngine;

public class CryptoUtils: MonoBehaviour
{
    public static CryptoUtils Instance = null;
    public string encryptKey = "12345678901234567890123456789012";
    private void Awake()
    {
        // A later copy destroys its own GameObject, so Instance stays on the first.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public string DecryptContent()
    {
        string filePath = Application.streamingAssetsPath + "/";
        string filename = "encrypt.bytes";
        // EncryptContent must have written this file with the same key.
        var data = File.ReadAllBytes(filePath + filename);

        return DecryptContent(data);
    }

    public string DecryptContent(byte[] encrypted)
    {
        string decrypted = Crypto.decrypt(encrypted, encryptKey);
        Debug.Log("Decrypted : " + decrypted);
        return decrypted;
    }

    public void EncryptContent(string data)
    {
        byte[] encrypted = Crypto.encrypt(data, encryptKey);
        string filePath = Application.streamingAssetsPath + "/";
        string filename = "encrypt.bytes";
        File.WriteAllBytes(filePath + filename, encrypted);//Save file in StreamingAssets Folder
    }
}
