using UnityEngine;

public class PublicMethods : MonoBehaviour
{
    /// <summary>
    /// The map file of a level is this path, then the level, then ".map".
    /// </summary>
    public static string floorFilePath = "C:\\Users\\bradania\\Documents\\Unity Projects\\Roguelike\\map";

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Only tests whether the floor file exists and logs when it does not.
    /// </summary>
    public static bool loadFloorFile(int level){
        if(System.IO.File.Exists(floorFilePath + level + ".map"))
        {   
            return true;
        }
        print("Floor level " + level + " data does not exist.");
        return false;
    }
    
    /// <summary>
    /// The expected format is a first line holding "rows cols", then two grids of rows lines each.
    /// Every line holds cols space-separated integers. A short line or non-numeric text throws, and
    /// the reader is then left open.
    /// </summary>
    public static int[][,] getFloorFile(int level){
            System.IO.StreamReader reader = new System.IO.StreamReader(floorFilePath + level + ".map");
            string[] line = reader.ReadLine().Split(' ');
            int rows = int.Parse(line[0]);
            int cols = int.Parse(line[1]);
            int[][,] floor = new int[2][,];
            for(int i = 0; i < 2; i++){floor[i] = new int[rows, cols];}
            for(int i = 0; i < 2; i++){
                for(int j = 0; j < rows; j++){
                    line  = reader.ReadLine().Split(' ');
                    for(int k = 0; k < cols; k++){
                        floor[i][j,k] = int.Parse(line[k]);
                    }
                }
            }
            reader.Close();
            return floor;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
