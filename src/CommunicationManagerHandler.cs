using System.IO;
using UnityEngine;

/// <summary>
/// The link with the patient software: Variables comes in and goes out as JSON through two files
/// beside the data folder, where gp.lock also sits.
/// </summary>
public class CommunicationManagerHandler : MonoBehaviour
{
    public string inputFileName = "input.json";
    public string outputFileName = "output.json";

    /// <summary>
    /// The fields that the input file names change, the others stay.
    /// </summary>
    public void RefreshInputFile()
    {
        string path = Application.dataPath + "/../" + inputFileName;
        if (!File.Exists(path))
        {
            Debug.LogError("Input file not found : " + path);
            return;
        }
        JsonUtility.FromJsonOverwrite(File.ReadAllText(path), Variables.Instance);
    }

    public void RefreshOutputFile()
    {
        File.WriteAllText(Application.dataPath + "/../" + outputFileName, JsonUtility.ToJson(Variables.Instance));
    }
}
