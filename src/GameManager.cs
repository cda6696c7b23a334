/*
 * Keeps one GameManager alive across scene reloads to build each floor and to run the world's side
 * of every turn. Awake builds floor number level through NewLevel and then advances the static
 * counter, so the floor on screen is level-1. NewLevel clears old enemies, has the BoardManager
 * generate and lay out the floor, hands its grid to Player and spawns enemies. NewTurn, started by
 * Player after each finished step, may add an enemy, refreshes vision and lets every enemy react.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{

    public BoardManager boardScript;
    public static GameManager instance;
    /// <summary>
    /// Static so the floor count survives scene reloads; it starts at 0, so the first floor built
    /// is floor 0.
    /// </summary>
    public static int level;
    public int rows;
    public int columns;
    public int rooms;
    public Camera cam;
    public GameObject player;
    public GameObject enemy;
    public Player playerscript; 
    public int visionrange;
    public bool fogofwar;
    public bool regenerate;

    public List<GameObject> enemies;
    
    void Awake ()
    {
        print(level);
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            // This copy is discarded, and the surviving GameManager builds the next floor.
            Destroy(gameObject);
            // Rerunning Awake on the survivor resets its player position and enemy list, then
            // builds the floor that the earlier Awake already counted up to.
            instance.Awake();
            return;
        }
        DontDestroyOnLoad(gameObject); 
        playerscript = player.GetComponent<Player>();
        // Ends a step that is still under way, so that it does not carry the player on.
        playerscript.StopAllCoroutines();
        boardScript = GetComponent<BoardManager>();
        cam = Camera.main;
        // A y of 1.75 puts the player on grid row 2: NewTurn reads (int)(1.75+0.25)=2 and Player
        // reads (int)1.75+1=2.
        player.transform.position = new Vector2(Mathf.Ceil(columns / 2), 1.75f);
        enemies = new List<GameObject>();
        NewLevel(level);
        level++;
    }
    
    public void NewLevel(int lvl){
        for(int i = enemies.Count - 1; i >= 0; i--){
            Destroy(enemies[i]);
            enemies.RemoveAt(i);
        }
        boardScript.generatefloor(lvl, rows, columns, rooms);
        boardScript.AddEnemies(lvl, 2);
        boardScript.buildfloor(lvl);
        playerscript.rows = rows;
        playerscript.columns = columns;
        playerscript.NewLevel(boardScript.getfloor(lvl));
        boardScript.showvision(fogofwar,(int)player.transform.position.y+1,(int)player.transform.position.x,visionrange+1);
        CreateEnemies();
        NewTurn();
    } 
    
    private void CreateEnemies(){
        for(int i = 0; i < boardScript.enemies.Count; i++){
            // Each board entry is [row, col], and the enemy is drawn 0.3 below its row, which
            // NewTurn adds back before rounding.
            enemies.Add(Instantiate(enemy, new Vector2(boardScript.enemies[i][1], boardScript.enemies[i][0]-0.3f), Quaternion.identity));
            // The new enemy gets the floor on screen, which the player walks.
            enemies[enemies.Count-1].GetComponent<Enemy>().map = playerscript.floor;
        }
    }
    
    // Update is called once per frame
    void Update ()
    {
        if(regenerate){
            regenerate = false;
            NewLevel(level-1);
        }
    }
    
    public void NewTurn(){
        int row = (int)(player.transform.position.y + 0.25f);
        int col = (int)(player.transform.position.x);
        // Integer odds in percent: at level 8 the chance is 8/4=2, so 2 draws in 100 add an enemy,
        // and below level 4 none are ever added.
        if(Random.Range(0, 100) < level/4){
            boardScript.AddEnemies(level-1, 1);
            CreateEnemies();
        }
        boardScript.showvision(fogofwar, row, col, visionrange+1);
        player.transform.position = new Vector2(col, row-0.25f);
        for(int i = 0; i < enemies.Count; i++){
            bool[] enemyvision 
            = boardScript.invision(Mathf.RoundToInt(enemies[i].transform.position.y + 0.3f),(int)(enemies[i].transform.position.x), enemies[i].GetComponent<Enemy>().isActive);
            enemies[i].GetComponent<Enemy>().isActive  = enemyvision[0];
            enemies[i].GetComponent<Enemy>().inVision  = enemyvision[1];
            enemies[i].GetComponent<Enemy>().huntPlayer(row, col); 
        }
    }
}
