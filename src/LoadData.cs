/*
 * Saves and loads one string per file at path/filename.txt. The string is written with
 * BinaryWriter as a length-prefixed string, not as plain text, so BinaryReader.ReadString in Load
 * is the matching reader.
 */
using System.IO;
using UnityEngine;

public static class LoadData
{
    public static bool Load(ref string saveData, string path, string filename)
    {
        filename += ".txt";
        string filepath = string.Format("{0}/{1}", path, filename);
        // A missing file returns false and leaves saveData as it was.
        if (File.Exists(filepath))
        {
            FileStream file = new FileStream(filepath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(file);
            saveData = br.ReadString();
            br.Close();
            file.Close();
            return true;
        }
        else { return false; }
    }
    public static bool Save(string data, string path,  string filename)
    {
        filename += ".txt";
        string filepath = string.Format("{0}/{1}", path, filename);
        // Empties the file first because FileMode.OpenOrCreate does not truncate, so bytes from a
        // longer earlier save would otherwise remain after the new data.
        File.WriteAllText(filepath, string.Empty);

        FileStream file = new FileStream(filepath, FileMode.OpenOrCreate, FileAccess.Write);
        BinaryWriter bw = new BinaryWriter(file);
        bw.Write(data);
        bw.Flush();
        bw.Close();
        file.Close();
        return true;
    }
}
