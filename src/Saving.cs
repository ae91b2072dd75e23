using UnityEngine;
using System.IO;

/// <summary>
/// Persists four values in a binary file and survives scene loads.
/// </summary>
public class Saving : MonoBehaviour {
    public static Saving saveController;

    public bool started;
    public bool normalWin;
    public bool extremeWin;
    public int enduranceHi;

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        // A first launch writes an empty save so that Load has a file to read; later launches keep
        // what is stored.
        if (!File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            SaveStuff(-1, -1, -1, -1);
        }
        Load();
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Each flag: -1 clears it, 0 keeps the current value, anything else sets it. For the best
    /// time, -1 clears it and any other value is stored only if higher. The fields are reloaded
    /// from the file afterwards, so the next save starts from what was just written.
    /// </summary>
    public void SaveStuff(int _started, int _normalWin, int _extremeWin, int _enduranceHi)
    {
        // File.Create truncates the file; the field order below must match Load exactly.
        FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");

        PlayerData data = new PlayerData();

        if (_started == -1)
        {
            data.started = false;
        }
        else
        {
            if (_started == 0)
            {
                data.started = started;
            }
            else
            {
                data.started = true;
            }
        }

        if (_normalWin == -1)
        {
            data.normalWin = false;
        }
        else
        {
            if (_normalWin == 0)
            {
                data.normalWin = normalWin;
            }
            else
            {
                data.normalWin = true;
            }
        }

        if (_extremeWin == -1)
        {
            data.extremeWin = false;
        }
        else
        {
            if (_extremeWin == 0)
            {
                data.extremeWin = extremeWin;
            }
            else
            {
                data.extremeWin = true;
            }
        }

        if (_enduranceHi == -1)
        {
            data.enduranceHi = 0;
        }
        else
        {
            if (_enduranceHi > enduranceHi)
            {
                data.enduranceHi = _enduranceHi;
            }
            else
            {
                data.enduranceHi = enduranceHi;
            }
        }

        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(data.started);
        writer.Write(data.normalWin);
        writer.Write(data.extremeWin);
        writer.Write(data.enduranceHi);
        writer.Close();
        Load();
    }

    public void Load()
    {
        // Throws if the file is missing; Awake writes it first to make sure it exists.
        FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
        BinaryReader reader = new BinaryReader(file);
        PlayerData data = new PlayerData();
        data.started = reader.ReadBoolean();
        data.normalWin = reader.ReadBoolean();
        data.extremeWin = reader.ReadBoolean();
        data.enduranceHi = reader.ReadInt32();
        reader.Close();

        started = data.started;
        normalWin = data.normalWin;
        extremeWin = data.extremeWin;
        enduranceHi = data.enduranceHi;
    }
}

[System.Serializable]
class PlayerData
{
    public bool started;
    public bool normalWin;
    public bool extremeWin;
    public int enduranceHi;
}
