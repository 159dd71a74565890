/*
 * Reads paint map data from a text resource into the static map grid, either for a random picture
 * or for a chosen index. The first line holds the picture count, row count and column count
 * separated by commas. Each picture then appears as a line holding only its index, followed by one
 * line per row of space-separated integers. Both parse methods overwrite map, numberOfPicture,
 * rows and cols.
 */
using UnityEngine;
using System;

public class PaintBombData {
    public static PaintBombData Instance = null;

    /// <summary>
    /// Rows by columns; replaced on every load, and left all zeros if no picture header matches.
    /// </summary>
    public static int[,] map;
    public static int numberOfPicture;
    private static int rows;
    private static int cols;

    //Hàm load data từ local
    public static void LoadDataFromLocal()
    {
        TextAsset textAsset = Resources.Load("PaintBomb/paint_data") as TextAsset;
        ProcessGameDataFromString(textAsset.text);
    }
    private static void ProcessGameDataFromString(string mapText)
    {
        // Blank lines are dropped, so they are not counted when rows are read after a header; a
        // trailing carriage return stays on each line and is removed later by Trim.
        string[] lines = mapText.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        // For a first line "3,4,5" this gives 3 pictures, 4 rows and 5 columns.
        numberOfPicture = int.Parse(lines[0].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)[0].Trim());
        rows = int.Parse(lines[0].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)[1].Trim());
        cols = int.Parse(lines[0].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)[2].Trim());

        //Lấy ngẫu nhiên một maps
        int randomIndex = UnityEngine.Random.Range(0, numberOfPicture);
        if (randomIndex > numberOfPicture - 1 || randomIndex < 0)
        {
            randomIndex = 0;
        }
        map = new int[rows, cols];

        for (int i = 0; i < lines.Length; i++)
        {
            // Only a line whose trimmed text equals the index exactly counts as that picture's
            // header; the first match wins because of the break.
            if (lines[i].Trim() == randomIndex.ToString())
            {
                for (int j = 0; j < rows; j++)
                {
                    // Row j of the picture is the (j + 1)th line after its header; too few lines
                    // or values throw an index exception.
                    string[] values = lines[i + j + 1].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    for (int k = 0; k < cols; k++)
                    {
                        map[j, k] = int.Parse(values[k].Trim());
                    }
                }
                break;
            }
        }

    }
    //Hàm load data từ local
    public static void LoadDataFromLocal(int pictureIndex)
    {
        TextAsset textAsset = Resources.Load("PaintBomb/paint_data") as TextAsset;
        ProcessGameDataFromString(textAsset.text, pictureIndex);
    }
    /// <summary>
    /// Same parsing as the random version, but the caller picks the picture; an index outside 0 to
    /// numberOfPicture - 1, such as 5 with 3 pictures, falls back to 0.
    /// </summary>
    private static void ProcessGameDataFromString(string mapText, int pictureIndex)
    {
        string[] lines = mapText.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        numberOfPicture = int.Parse(lines[0].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)[0].Trim());
        rows = int.Parse(lines[0].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)[1].Trim());
        cols = int.Parse(lines[0].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)[2].Trim());

        if (pictureIndex > numberOfPicture - 1 || pictureIndex < 0)
        {
            pictureIndex = 0;
        }
        map = new int[rows, cols];

        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim() == pictureIndex.ToString())
            {
                for (int j = 0; j < rows; j++)
                {
                    string[] values = lines[i + j + 1].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    for (int k = 0; k < cols; k++)
                    {
                        map[j, k] = int.Parse(values[k].Trim());
                    }
                }
                break;
            }
        }

    }
}
