using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[Serializable()]
[XmlRoot("SingletonSaver")]
public class SingletonSaverData
{
}

/// <summary>
/// Keeps the first instance per T across scene loads and destroys later duplicates. T must be the
/// subclass itself, or the cast in Awake throws.
/// </summary>
public abstract class SingletonSaver<T> : MonoBehaviour
{    
    private static T instance;
    private string fileSavePath;

    public string FileSavePath
    {
        get
        {
            return fileSavePath;
        }
    }

    public static T Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// init must set fileName and serializedData. The runtime type of serializedData selects the
    /// serializer, so saving or loading throws while it is null.
    /// </summary>
    protected string fileName;
    protected SingletonSaverData serializedData;

    private void Awake()
    {
        if (instance == null)
        {
            instance = (T)(object)this;
            DontDestroyOnLoad(gameObject);
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // fileSavePath ends in "Saves/", so file names are appended by plain
                // concatenation.
                fileSavePath = Path.Combine(Application.persistentDataPath, "Saves/");
            }
            else if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                fileSavePath = Path.Combine(Application.persistentDataPath, "Saves/");
            }
            else
            {
                fileSavePath = Path.Combine(Application.dataPath, "Saves/");
            }
            // init runs after the path is set, so it can load from it.
            init();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public abstract void init();
    public abstract void setToDefaults();
    public abstract SingletonSaverData getData();
    public abstract void setData(SingletonSaverData data);

    public void save()
    {
        saveToXml();
        // The .dat file is written by the same XmlSerializer, so both files hold XML.
        saveToBinary();
    }

    public void load()
    {
        loadFromXml();
    }

    public void saveToXml()
    {
        //First of all we save eventually list in the Data class
        SingletonSaverData data = getData();
        if (!Directory.Exists(fileSavePath))
        {
            Directory.CreateDirectory(fileSavePath);
        }
        XmlSerializer serializer = new XmlSerializer(serializedData.GetType());
        // File.Create overwrites an existing file.
        FileStream stream = File.Create(fileSavePath + fileName + ".xml");
        try
        {
            serializer.Serialize(stream, data);
        }
        finally
        {
            stream.Close();
        }
    }

    public void loadFromXml()
    {
        if (File.Exists(fileSavePath + fileName + ".xml"))
        {
            XmlSerializer xmlser = new XmlSerializer(serializedData.GetType());
            FileStream stream = File.Open(fileSavePath + fileName + ".xml", FileMode.Open);
            try
            {
                // Only these two data types are read. Any other logs an error, and setData then
                // receives the unchanged serializedData.
                if (serializedData.GetType() == typeof(EinstellungenData))
                {
                    serializedData = xmlser.Deserialize(stream) as EinstellungenData;
                }
                else if (serializedData.GetType() == typeof(StatesData))
                {
                    serializedData = xmlser.Deserialize(stream) as StatesData;
                }
                else
                {
                    Debug.LogError("The Type of serializedData is not known in SingletonSaver");
                }
            }
            catch (InvalidOperationException)
            {
                //a file in an unreadable format: the default states, as when there is no file
                stream.Close();
                setToDefaults();
                saveToXml();
                return;
            }
            stream.Close();
            setData(serializedData);
        }
        else
        {
            //There is no file we have to create it with default states(don't do a reset because the default state is not like after a reset)
            setToDefaults();
            saveToXml();
        }
    }

    public void saveToBinary()
    {
        //First we create a serializer for the .dat file type
        XmlSerializer serializer = new XmlSerializer(serializedData.GetType());
        //Check if the path for our save exist 
        if (!Directory.Exists(fileSavePath))
        {
            Directory.CreateDirectory(fileSavePath);
        }
        //Create a file with our path	
        FileStream fileStream = File.Create(fileSavePath + fileName + ".dat");
        try
        {
            SingletonSaverData data = getData();
            //We write in this file
            serializer.Serialize(fileStream, data);
        }
        finally
        {
            fileStream.Close();
        }
    }

    public void loadFromBinary()
    {
        //Check if a file with this path already exist
        if (File.Exists(fileSavePath + fileName + ".dat"))
        {
            XmlSerializer serializer = new XmlSerializer(serializedData.GetType());
            FileStream fileStream = File.Open(fileSavePath + fileName + ".dat", FileMode.Open);
            //We read it; a file in an unreadable format gives no data
            SingletonSaverData data = null;
            try
            {
                // A file holding a different type also ends up as null through "as", and is
                // treated like an unreadable file.
                data = serializer.Deserialize(fileStream) as SingletonSaverData;
            }
            catch (InvalidOperationException)
            {
            }
            fileStream.Close();
            if (data != null)
            {
                setData(data);
            }
            else
            {
                setToDefaults();
                saveToBinary();
            }
        }
        else
        {
            //There is no file, so we create it with the default states from our classes
            setToDefaults();
            saveToBinary();
        }
    }
}
