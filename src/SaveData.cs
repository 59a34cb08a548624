/*
 * Saves player progress with BinaryFormatter to a file reached through a Documents path relative
 * to Application.dataPath. When written, SaveData's custom serialization takes its values from
 * define's static fields, and Load copies what it reads back into define. The binder lets
 * deserialization resolve only SaveData and the int, int[] and bool types it stores.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Matches only on the type's full name and ignores the assembly name. Any other type, or an empty
/// name, throws SerializationException, which makes Deserialize fail.
/// </summary>
public sealed class VersionDeserializationBinder : SerializationBinder
{
    private static readonly Type[] permittedTypes = { typeof(SaveData), typeof(int), typeof(int[]), typeof(bool) };

    public override Type BindToType(string assemblyName, string typeName)
    {
        if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
        {
			// Only the types stored in the save file are resolved, whatever assembly version wrote them.
			foreach (Type permitted in permittedTypes)
			{
				if (permitted.FullName == typeName)
					return permitted;
			}
        }
        throw new SerializationException("Unexpected type in save data: " + typeName);
    }
}


[System.Serializable]
public class SaveData : ISerializable
{
    /// <summary>
    /// These defaults are overwritten from define in GetObjectData before writing; only blank is
    /// written as held.
    /// </summary>
    public int mhp = 100;
    public int coin = 0;
    public int stageno = 0;
    public int[] upgradGunLv = new int[5];
    public int[] upgradStateLv = new int[4];
    public int bombcount = 2;
    public bool enablesound = true;
    public bool enablemusic = true;
    public int[] blank = new int[30];

    //constructor
    public SaveData()
    {
    }
    /// <summary>
    /// Reads each key by name, so a file that lacks any key written by GetObjectData fails to load.
    /// </summary>
    public SaveData(SerializationInfo info, StreamingContext ctxt)
    {

        mhp = (int)info.GetValue("mhp", typeof(int));
        coin = (int)info.GetValue("coin", typeof(int));
        stageno = (int)info.GetValue("stageno", typeof(int));
        bombcount = (int)info.GetValue("bombcount", typeof(int));
        enablesound = (bool)info.GetValue("enablesound", typeof(bool));
        enablemusic = (bool)info.GetValue("enablemusic", typeof(bool));

        upgradGunLv = (int[])info.GetValue("upgradGunLv", typeof(int[]));
        upgradStateLv = (int[])info.GetValue("upgradStateLv", typeof(int[]));
        blank = (int[])info.GetValue("blank", typeof(int[]));



    }

    /// <summary>
    /// Overwrites the object's fields from define first, so what is written is always define's
    /// current state; the two arrays become the same references define holds.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        mhp = define._mhp;
        coin = define._coin;
        stageno = define._stageno;
        bombcount = define._bombcount;
        enablesound = define._enablesound;
        enablemusic = define._enablemusic;
        upgradGunLv = define._upgradGunLv;
        upgradStateLv = define._upgradStateLv;
        
        info.AddValue("mhp", mhp);
        info.AddValue("coin", coin);
        info.AddValue("stageno", stageno);
        info.AddValue("bombcount", bombcount);
        
        info.AddValue("enablesound", enablesound);
        info.AddValue("enablemusic", enablemusic);

        info.AddValue("upgradGunLv", upgradGunLv, typeof(int[]));
        info.AddValue("upgradStateLv", upgradStateLv, typeof(int[]));
        info.AddValue("blank", blank, typeof(int[]));


    }

    /// <summary>
    /// Writes a fresh SaveData whose content comes from define through GetObjectData. File.Create
    /// replaces any existing file. Any exception is logged and swallowed, so the caller cannot tell
    /// whether the save failed.
    /// </summary>
    public void Save() {


        SaveData toSave = new SaveData();

        // Open the file, creating it if necessary
        try
        {
			Stream stream = File.Create(Application.dataPath+"/../../Documents/" + "unityasset.dll");

            // Create a BinaryFormatter
            BinaryFormatter bFormatter = new BinaryFormatter();

            bFormatter.Binder = new VersionDeserializationBinder();

            // Use the BinaryFormatter to serialize the data into the file
            Debug.Log("Writing Information");
            try
            {
                bFormatter.Serialize(stream, toSave);
            }
            finally
            {
                stream.Close();
            }
        }

        // if there were encountered, abort the save operation
        catch (Exception ex)
        {
            Debug.LogWarning("SaveLoad.Save(): Failed to deserialize a file  (Reason: " + ex.ToString() + ")");
            return;
        }
    }

    /// <summary>
    /// Does nothing when the file is absent. A failing Deserialize closes the stream and passes the
    /// exception up, leaving define unchanged. On success it overwrites define's fields, taking the
    /// loaded arrays by reference.
    /// </summary>
    public void Load()
    {
        SaveData tempdata = new SaveData();

        
        if (File.Exists(Application.dataPath+"/../../Documents/" + "unityasset.dll")) 
        {

			Stream stream = File.Open(Application.dataPath+"/../../Documents/" + "unityasset.dll", FileMode.Open);
			
			if (stream == null)return;
	
            BinaryFormatter bFormatter = new BinaryFormatter();

            bFormatter.Binder = new VersionDeserializationBinder();


            // Update the tempdata.
            Debug.Log("Reading Data");
            try
            {
                tempdata = (SaveData)bFormatter.Deserialize(stream);
            }
            finally
            {
                stream.Close();
            }

            define._mhp = tempdata.mhp;
            define._coin = tempdata.coin;
            define._stageno = tempdata.stageno;
            define._bombcount = tempdata.bombcount;
            define._enablesound = tempdata.enablesound;
            define._enablemusic = tempdata.enablemusic;

            define._upgradGunLv = tempdata.upgradGunLv;
            define._upgradStateLv = tempdata.upgradStateLv;
            blank = tempdata.blank;


            Debug.Log(mhp);
            Debug.Log(coin);
            Debug.Log(stageno);
            Debug.Log(bombcount);

            Debug.Log(upgradGunLv);
            Debug.Log(upgradStateLv);

        }
    }
}
