/*
 * Persists objects as JSON files, with optional encryption. Save and JDSave serialise with LitJson
 * and write the text, or Base64-encoded ciphertext when isEncrypt is true; Load and JDLoad read it
 * back the same way. The isEncrypt flag must match between saving and loading, since the loaders
 * decrypt only when told to. SharedInstance lazily creates one shared processor, and no state is
 * kept between calls.
 */
using System;
using LitJson;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class DataStoreProcessor {

    private static DataStoreProcessor _dataStoreProcessor = null;
    public static DataStoreProcessor SharedInstance
    {
        get
        {
            if (_dataStoreProcessor == null)
            {
                _dataStoreProcessor = new DataStoreProcessor();
            }
            return _dataStoreProcessor;
        }
    }

    public DataStoreProcessor() {
    
    }
    //加密
    public string EncryptData(string dataToEncrypt)
    {
        // UTF-8 bytes pass through an encryptor from GlobalDataHelper.DataEncryptAlgorithm in a
        // single TransformFinalBlock. Base64 then turns the ciphertext into text that can be
        // written to a file.
        byte[] bytIn = UTF8Encoding.UTF8.GetBytes(dataToEncrypt);
        ICryptoTransform transform = GlobalDataHelper.DataEncryptAlgorithm().CreateEncryptor();
        byte[] bytOut=transform.TransformFinalBlock(bytIn,0,bytIn.Length);
        return Convert.ToBase64String(bytOut, 0, bytOut.Length);
    }
    //解密
    public string DecryptData(string dataToDecrypt)
    {
        // This reverses EncryptData; text that is not valid Base64, such as plain JSON, throws
        // FormatException here before any decryption.
        byte[] bytIn = Convert.FromBase64String(dataToDecrypt);
        ICryptoTransform transform = GlobalDataHelper.DataEncryptAlgorithm().CreateDecryptor();
        byte[] bytOut = transform.TransformFinalBlock(bytIn, 0, bytIn.Length);
        string orignalData = UTF8Encoding.UTF8.GetString(bytOut);
        return orignalData;
    }

    // 保存数据
    public void Save(object tobject,string path,bool isEncrypt = true)
    {
        //object对象
        string jsonString = JsonMapper.ToJson(tobject); // 转换后的json
        // File.CreateText creates the file or overwrites an existing one, so each save replaces
        // the whole file.
        using (StreamWriter sw = File.CreateText(path)) // 向该目录下，写入数据文件--相对路径  
        {
            if (isEncrypt)
            {
                sw.Write(EncryptData(jsonString));
            }
            else 
            {
                sw.Write(jsonString);
            }
        }
    }
   
    // 读取数据
    public T Load<T>(string path, bool isEncrypt = true) 
    {
        // A missing file and an empty file both yield default(T), which is null for reference
        // types, so callers must check the result.
        if (!File.Exists(path))
        {
             return default(T);
        }
        using (StreamReader sr = File.OpenText(path)) // 打开文件  
        { 
           string infoJson = sr.ReadToEnd();  // 读取文件
           if (string.IsNullOrEmpty(infoJson))
                return default(T);
           return isEncrypt ? JsonMapper.ToObject<T>(DecryptData(infoJson)) : JsonMapper.ToObject<T>(infoJson);
        }
    }

    //保存一个可变的对象
    public void JDSave(JsonData jd, string path, bool isEncrypt = true)
    {
        string jsonString = jd.ToJson();
        using (StreamWriter sw = File.CreateText(path)) // 向该目录下，写入数据文件--相对路径  
        {
            if (isEncrypt)
            {
                sw.Write(EncryptData(jsonString));
            }
            else 
            {
                sw.Write(jsonString);
            }
        }
    }
    //获取一个可变对象
    public JsonData JDLoad(string path, bool isEncrypt = true)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        using (StreamReader sr = File.OpenText(path)) // 打开文件  
        {
            string infoJson = sr.ReadToEnd();  // 读取文件
            if (string.IsNullOrEmpty(infoJson))
                return null;
            return isEncrypt?JsonMapper.ToObject(DecryptData(infoJson)):JsonMapper.ToObject(infoJson);
        }
    }

}
