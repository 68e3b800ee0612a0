using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static int selectedLevelID = 1;

    /// <summary>The line of Resources "levels" whose first field is the id, read as StartLevel reads it.</summary>
    public string GetLevelData (int levelID)
    {
        string str = string.Empty;
        string[] lines = (Resources.Load("levels") as TextAsset).text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i] != string.Empty && int.Parse(lines[i].Split(',')[0]) == levelID)
            {
                str = lines[i].TrimEnd('\r');
            }
        }
        return str;
    }
}
