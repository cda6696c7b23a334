/*
 * Reads the arrow and WASD keys, moves the player one grid cell per turn and hands control to
 * GameManager after each step. Update records held keys, and while playerturn is set it first runs
 * any pending NewTurn and then tries a step in the newest held direction. AttemptMove checks the
 * target cell in floor, clears playerturn and starts the Move coroutine. Move slides the body one
 * cell, waits 0.1 s and raises newturn and playerturn again. Touching the down stairs reloads
 * scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class Player : MonoBehaviour
{

    
    public bool playerturn;
    private Animator animator;
    private BoxCollider2D boxCollider;
    private Rigidbody2D rb2D;
    public Camera cam;
    
    public GameManager gameManager;
    
    public List<string> movement;
    
    [HideInInspector] public int rows;
    [HideInInspector] public int columns;
    
    public static int row;
    public static int col;
    
    public int[,] floor;
    
    private bool newturn;
    
    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
        movement = new List<string>();
        animator = GetComponent<Animator>();
        boxCollider = GetComponent <BoxCollider2D> ();
        rb2D = GetComponent <Rigidbody2D>();
    }
    
    /// <summary>
    /// Called from GameManager.NewLevel, and handing the turn back here also unlocks input after
    /// GameManager stops a step that was under way.
    /// </summary>
    public void NewLevel(int[,] map){
        playerturn = true;
        floor = map;
    }
    
    public void NewTurn(){
        gameManager.NewTurn();
    }
    
    // Update is called once per frame
    void Update()
    {
        DetectMove();
        if(playerturn){
            if(newturn){NewTurn();}
            newturn = false;
            AttemptMove();
        }
    }
    
    private void OnTriggerEnter2D (Collider2D other)
    {
        //Check if the tag of the trigger collided with is Stairs/Down.
        if(other.tag == "Stairs/Down"){
            Invoke ("Restart", 0);
        }
    }
    void Restart(){
        SceneManager.LoadScene(0);
    }
    
    private void DetectMove(){
        if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)){
            // The newest key goes to index 0 and AttemptMove reads only index 0, so the last
            // pressed held direction wins, and releasing it falls back to the one held before;
            // Contains keeps each direction listed at most once.
            if(!movement.Contains("Up")){movement.Insert(0, "Up");}
        }
        if(Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)){
            if(!movement.Contains("Left")){movement.Insert(0, "Left");}
        }
        if(Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)){
            if(!movement.Contains("Down")){movement.Insert(0, "Down");}
        }
        if(Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)){
            if(!movement.Contains("Right")){movement.Insert(0, "Right");}
        }
        
        if(Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow)){
            if(movement.Contains("Up")){movement.Remove("Up");}
        }
        if(Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow)){
            if(movement.Contains("Left")){movement.Remove("Left");}
        }
        if(Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow)){
            if(movement.Contains("Down")){movement.Remove("Down");}
        }
        if(Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow)){
            if(movement.Contains("Right")){movement.Remove("Right");}
        }
    }
    
    /// <summary>
    /// The grid row under the player is (int)y+1, because the player sits 0.25 below its row: with
    /// y=1.75 the row is 2, Up checks row 3, Down row 1, and Left and Right check row 2 beside it.
    /// A cell holding 1 blocks the step.
    /// </summary>
    private void AttemptMove(){
        if(movement.Count > 0){
            if(movement[0] == "Up"){
                if(floor[(int)transform.position.y+2, (int)transform.position.x] != 1){
                    animator.SetTrigger("PlayerMove");
                    // Cleared before the coroutine starts so that Update tries no further step
                    // until Move finishes.
                    playerturn = false;
                    StartCoroutine(Move(0, 1));
                }
            }
            else if(movement[0] == "Down"){
                if(floor[(int)transform.position.y, (int)transform.position.x] != 1){
                    animator.SetTrigger("PlayerMove");
                    playerturn = false;
                    StartCoroutine(Move(0, -1));
                }
            }
            else if(movement[0] == "Left"){
                if(floor[(int)transform.position.y+1, (int)transform.position.x-1] != 1){
                    animator.SetTrigger("PlayerMove");
                    playerturn = false;
                    transform.eulerAngles = new Vector3(0, 180, 0);
                    // Local angle -180 and local z 10 cancel the player's 180-degree turn for a
                    // camera placed under it, so the view stays unmirrored and on the same side.
                    cam.transform.localEulerAngles = new Vector3(0, -180, 0);
                    cam.transform.localPosition = new Vector3(0, 0.3f, 10);
                    StartCoroutine(Move(-1, 0));
                }
            }
            else if(movement[0] == "Right"){
                if(floor[(int)transform.position.y+1, (int)transform.position.x+1] != 1){
                    animator.SetTrigger("PlayerMove");
                    playerturn = false;
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    cam.transform.localEulerAngles = new Vector3(0, 0, 0);
                    cam.transform.localPosition = new Vector3(0, 0.3f, -10);
                    StartCoroutine(Move(1, 0));
                }
            }
        }
        row = (int)(transform.position.y + 0.25f);
        col = (int)(transform.position.x);
    }
    
    //Co-routine for moving units from one space to next, takes a parameter for direction.
    private IEnumerator Move (int xdir, int ydir)
    {
        //Calculate end position based on the direction parameters passed in when calling Move.
        Vector3 movement = new Vector2(xdir, ydir);
        // The destination is one whole unit away, so the 0.25 row offset is kept.
        Vector3 destination = transform.position + movement;

        //While the destination has not been reached:
        while(transform.position != destination)
        {
            //Find a new position a step closer to the end, based on the frame time
            Vector3 newPostion = Vector3.MoveTowards(rb2D.position, destination, Mathf.Floor(10 * Time.deltaTime*50)/50);
            
            //Call MovePosition on attached Rigidbody2D and move it to the calculated position.
            rb2D.MovePosition (newPostion);
            
            // Waits a frame per step, and each step covers the frame's share of 10 units per
            // second cut to a multiple of 0.02: at 0.0167 s that is 8.35 floored to 8, or 0.16
            // units, and a frame shorter than 0.002 s moves nothing.
            yield return null;
        }
        
        yield return new WaitForSeconds (0.1f);
        // newturn makes the next Update call GameManager.NewTurn before the player may move again.
        newturn = true;
        playerturn = true;
        
    }
    
}
