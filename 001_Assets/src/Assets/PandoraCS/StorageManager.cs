/*
 * Stores a weapon configuration and other data as files under Unity's persistent data path. Static
 * helpers build each path from one cached prefix, write and read strings or raw bytes, and delete
 * files. Objects become bytes through BinaryFormatter, and Base64 text when stored as a string;
 * WeaponConfig chooses its own field keys through ISerializable. saveConfig Base64-encodes the
 * config held by the scene's StorageManager into a one-line file, and loadConfig reads that line
 * back, or creates a fresh config marked new when no file exists.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class StorageManager : MonoBehaviour
{
   

    /// <summary>
    /// Snapshot of one weapon's attachments, upgrades, camouflage and multipliers. GetObjectData
    /// saves each field under a string key and the protected constructor reads it back, so the two
    /// key lists must stay identical; renaming or dropping a key makes older save files fail to
    /// load, because SerializationInfo.GetValue throws when a key is absent.
    /// </summary>
    [System.Serializable]
    public class WeaponConfig:System.Runtime.Serialization.ISerializable
    {

        public bool isNew = false;

        /// <summary>
        /// Not a parameter of the full constructor, so it stays 0 there unless set afterwards; the
        /// serializer still writes and reads it.
        /// </summary>
        public int weaponIndex = 0;        
       
        public int versionReference = 1; //each weapon, if major changes happen, has differnt versions from 0-x

        //weapons only 
        public string[] railNames;
        public string[] railAttachmentNames;

        public string[] upgradeNames;
        public string[] upgradeRails;
        public string[] upgradeRailAttachmentNames;

        //new customized components
        public string[] customComponents;

        //handguns only
        public string nativeStock; //used for handguns with or without expansion packs, xbow

        public string ammunitionUpgrade;

        //camouflage        
        public string camouflageTexture;
        public float camouflageTiling;
        
        //upgrade operations settings
        public float reloadSpeedMultiplier;
        public float sightingSpeedMultiplier;
        public float actionSpeedMultiplier;

        //accuracy setting with or without expantions
        public float accuracyMultiplier;
        public float holdBreathMultiplier;
        


        /// <summary>
        /// Copies each argument into its matching field; arrays are reference types, so the caller
        /// and the config share the same array instances after this call.
        /// </summary>
        public WeaponConfig(bool data_isNew,int data_versionReference, string[] data_railNames, string[] data_railAttachmentNames, string[] data_upgradeNames, string[] data_upgradeRails, string[] data_upgradeRailAttachmentNames,  string[] data_customComponents, string data_nativeStock, string data_ammunitionUpgrade,string data_camouflageTexture,float data_camouflageTiling, float data_reloadSpeedMultiplier, float data_sightingSpeedMultiplier, float data_actionSpeedMultiplier,float data_accuracyMultiplier, float data_holdBreathMultiplier  )
        {

            isNew = data_isNew;

            versionReference = data_versionReference;

            railNames = data_railNames;
            railAttachmentNames = data_railAttachmentNames;

            upgradeNames = data_upgradeNames;
            upgradeRails = data_upgradeRails;
            upgradeRailAttachmentNames = data_upgradeRailAttachmentNames;

            customComponents = data_customComponents;
            nativeStock = data_nativeStock;

            ammunitionUpgrade = data_ammunitionUpgrade;
            
            

            camouflageTexture = data_camouflageTexture;

        
            
            camouflageTiling = data_camouflageTiling;

            reloadSpeedMultiplier = data_reloadSpeedMultiplier;
            sightingSpeedMultiplier = data_sightingSpeedMultiplier;
            actionSpeedMultiplier = data_actionSpeedMultiplier;
            accuracyMultiplier = data_accuracyMultiplier;
            holdBreathMultiplier = data_holdBreathMultiplier;

        }
        /// <summary>
        /// Leaves every field at its default (arrays and strings null, multipliers 0,
        /// versionReference 1); loadConfig uses this for a first-time config.
        /// </summary>
        public WeaponConfig()
        {
            
        }

        // Special Constructor for Serialization
        protected WeaponConfig(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Called by BinaryFormatter during Deserialize; value types are unboxed with a cast,
            // while arrays and strings use as, so a null saved value stays null.
            isNew = (bool)info.GetValue("isNew", typeof(bool));

            versionReference = (int)info.GetValue("versionReference", typeof(int));

            weaponIndex = (int)info.GetValue("weaponIndex",typeof(int));

            railNames = info.GetValue("railNames", typeof(string[])) as string[];
            railAttachmentNames = info.GetValue("railAttachmentNames", typeof(string[])) as string[];

            upgradeNames = info.GetValue("upgradeNames", typeof(string[])) as string[];
            upgradeRails = info.GetValue("upgradeRails", typeof(string[])) as string[];
            upgradeRailAttachmentNames = info.GetValue("upgradeRailAttachmentNames", typeof(string[])) as string[];

            customComponents = info.GetValue("customComponents", typeof(string[])) as string[];
            nativeStock = info.GetValue("nativeStock", typeof(string)) as string;

            ammunitionUpgrade = info.GetValue("ammunitionUpgrade", typeof(string)) as string;
            
            
            camouflageTexture = info.GetValue("camouflageTexture", typeof(string)) as string;

            camouflageTiling = (float)info.GetValue("camouflageTiling", typeof(float));
            
            reloadSpeedMultiplier = (float)info.GetValue("reloadSpeedMultiplier", typeof(float));
            sightingSpeedMultiplier = (float)info.GetValue("sightingSpeedMultiplier", typeof(float));
            actionSpeedMultiplier = (float)info.GetValue("actionSpeedMultiplier", typeof(float));

            accuracyMultiplier = (float)info.GetValue("accuracyMultiplier", typeof(float));
            holdBreathMultiplier = (float)info.GetValue("holdBreathMultiplier", typeof(float));

        }

        // Implementation of ISerializable
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {

            // Each key added here must match one read in the serialization constructor.
            info.AddValue("isNew", isNew);
            info.AddValue("versionReference", versionReference);

            info.AddValue("weaponIndex", weaponIndex, typeof(int));
           
            info.AddValue("railNames", railNames, typeof(string[]));
            info.AddValue("railAttachmentNames", railAttachmentNames, typeof(string[]));
            info.AddValue("upgradeNames", upgradeNames, typeof(string[]));
            info.AddValue("upgradeRails", upgradeRails, typeof(string[]));
            info.AddValue("upgradeRailAttachmentNames", upgradeRailAttachmentNames, typeof(string[]));
            
            info.AddValue("customComponents", customComponents, typeof(string[]));
            info.AddValue("nativeStock", nativeStock);

            info.AddValue("ammunitionUpgrade", ammunitionUpgrade);

            info.AddValue("camouflageTexture", camouflageTexture);

            info.AddValue("camouflageTiling", camouflageTiling);   

            info.AddValue("reloadSpeedMultiplier", reloadSpeedMultiplier);
            info.AddValue("sightingSpeedMultiplier", sightingSpeedMultiplier);
            info.AddValue("actionSpeedMultiplier", actionSpeedMultiplier);
            info.AddValue("accuracyMultiplier", accuracyMultiplier);
            info.AddValue("holdBreathMultiplier", holdBreathMultiplier);

        }
        
   
        
    }

    public WeaponConfig weaponConfig;

    private static StorageManager instance;
    /// <summary>
    /// Found with FindObjectOfType on first access and then cached; loadConfig and saveConfig need
    /// a StorageManager in the loaded scene, otherwise Instance is null when they use it.
    /// </summary>
    public static StorageManager Instance
    {
        get
        {
            return instance ?? (instance = GameObject.FindObjectOfType(typeof(StorageManager)) as StorageManager);
        }

    }

    private static string _saveLocationPrefix;
    /// <summary>
    /// Computes Application.persistentDataPath plus a slash once and caches it; each file helper
    /// prefixes fileName with it, so file names are relative to that folder.
    /// </summary>
    public static string GetSaveLocationPrefix()
    {
        if (string.IsNullOrEmpty(_saveLocationPrefix))
        {
            _saveLocationPrefix = Application.persistentDataPath + "/";
        }

        return _saveLocationPrefix;

    }

    /// <summary>
    /// Escapes only plus, double quote and single quote as percent codes; for example a+b becomes
    /// a%2Bb. Other characters, including spaces and percent signs, pass unchanged.
    /// </summary>
    public static string UrlEncodeString(string str)
    {
        return str.Replace("+", "%2B").Replace("\"", "%22").Replace("'", "%27");

    }

    /// <summary>
    /// FileMode.Create truncates an existing file, and WriteLine adds a line terminator after str.
    /// The writer is closed before the stream so its buffered text is flushed.
    /// </summary>
    public static void WriteStringToFile(string str, string fileName)
    {
        FileStream fs = new FileStream(GetSaveLocationPrefix() + fileName, FileMode.Create, FileAccess.Write);

        StreamWriter sw = new StreamWriter(fs);
        sw.WriteLine(str);

        sw.Close();
        fs.Close();

    }

    public static string ReadStringFromFile(string fileName)
    {

        // A missing file gives null instead of an exception.
        if (!File.Exists(GetSaveLocationPrefix() + fileName)) return null;

        FileStream fs = new FileStream(GetSaveLocationPrefix() + fileName, FileMode.Open, FileAccess.Read);
        StreamReader sr = new StreamReader(fs);

       

        // Returns only the first line, which matches what WriteStringToFile produces for text
        // without line breaks, such as the Base64 from SerializeToString.
        string readLine = sr.ReadLine();
        sr.Close();
        fs.Close();
        return readLine;

    }
    /// <summary>
    /// Overwrites any existing file with exactly these bytes.
    /// </summary>
    public static void WriteBytesToFile(byte[] bytes, string fileName)
    {
        FileStream fs = new FileStream(GetSaveLocationPrefix() + fileName, FileMode.Create, FileAccess.Write);

        fs.Write(bytes, 0, bytes.Length);
        fs.Close();

    }
    public static byte[] ReadBytesFromFile(string fileName)
    {

        // With no existence check here, a missing file throws FileNotFoundException from
        // File.OpenRead.
        FileStream fs = System.IO.File.OpenRead(GetSaveLocationPrefix() + fileName);

        byte[] bytes = new byte[fs.Length];

        
        fs.Read(bytes, 0, Convert.ToInt32(fs.Length));
        fs.Close();
        return bytes;

    }
    public static void removeFile(string fileName)
    {
        string savedFole = GetSaveLocationPrefix() + fileName;

        // Does nothing when the file is absent.
        if (File.Exists(savedFole))
            File.Delete(savedFole);

    }
    /// <summary>
    /// Deletes each file directly inside the save folder; subfolders and their contents stay in
    /// place.
    /// </summary>
    public static void RemoveAllFiles()
    {
        DirectoryInfo di = new DirectoryInfo(GetSaveLocationPrefix());
        foreach (FileInfo fi in di.GetFiles())
        {
            fi.Delete();
        }

    }

    // BINARY SERIALIZATION
    public static byte[] SerializeToBytes(object obj)
    {
        // A null object gives null instead of bytes, and Deserialize(byte[]) turns null back into
        // null.
        if (obj == null)
            return null;

        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();

        // BinaryFormatter needs every object in the graph to be serializable, as WeaponConfig is.
        bf.Serialize(ms, obj);

        return ms.ToArray();
    }

    public static string SerializeToString(object obj)
    {

        BinaryFormatter bf = new BinaryFormatter();
        using (var ms = new MemoryStream())
        {
            bf.Serialize(ms, obj);

            // Base64 keeps the binary output printable and free of line breaks, so it fits the
            // single-line text file that ReadStringFromFile reads.
            string strValue = Convert.ToBase64String(ms.ToArray());
            ms.Close();
            return strValue;

            
        }

    }
    // END BINARY SERIALIZATIONS

    // DESERIALIZATIONS

    public static object Deserialize(byte[] bytes)
    {
        if (bytes == null)
            return null;

        MemoryStream ms = new MemoryStream(bytes);
        BinaryFormatter bf = new BinaryFormatter();
        return bf.Deserialize(ms);
    }

    public static object Deserialize(string serializedObj)
    {
        try
        {
            // An empty string is rejected with NullReferenceException, and a null string also
            // throws NullReferenceException at the Length access; the catch below handles neither.
            if (serializedObj.Length == 0)
                throw new System.NullReferenceException("Attempted to desierialize null object");
            byte[] bytes = System.Convert.FromBase64String(serializedObj);

            object obj = Deserialize(bytes);
            return obj;
        }
        catch (System.FormatException e)
        {
            // Invalid Base64 is rethrown as a FormatException whose message holds the original
            // exception text followed by the input length.
            throw new System.FormatException(e + " " + serializedObj.Length, e.InnerException);
        }
       
}
    // END DESERIALIZATIONS


    public static WeaponConfig loadConfig(string fileName)
    {

        // When the file exists, the config comes from its first line and is returned without being
        // assigned to Instance.weaponConfig; only the fresh-config branch stores it on the
        // instance. A file holding another type yields null through the as cast.
        if (File.Exists(StorageManager.GetSaveLocationPrefix() + fileName))
        {
            return Deserialize(ReadStringFromFile(fileName)) as WeaponConfig;
        }
        else
        {
            WeaponConfig newWeaponConfig = new WeaponConfig();
            // Marks the config as created here instead of loaded from disk.
            newWeaponConfig.isNew = true;
            Instance.weaponConfig = newWeaponConfig;
            return newWeaponConfig;
        }
        
    }

    public static void saveConfig(string fileName)
    {
        // Saves nothing when no config is held; otherwise overwrites fileName with the Base64 text
        // of the current Instance.weaponConfig.
        if (Instance.weaponConfig!=null)
        {
            WriteStringToFile(SerializeToString(Instance.weaponConfig), fileName);
        }
        else
        {
        }
    }

}
