/*
 * Moves an enemy one tile toward a target cell over floor and door tiles, or triggers its attack
 * animation when the target is next to it. Update derives the enemy's grid cell from its position.
 * When the enemy is active and in vision, huntPlayer runs a breadth-first search from the target
 * over map to fill step with distances, then steps to a neighbour that is one closer through the
 * Move coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
	public int row;
	public int col;
	public bool isActive;
	public bool inVision;
	public int[,] map;
	public int[,] step;
	private Animator animator;
	private BoxCollider2D boxCollider;
	private Rigidbody2D rb2D;
	void Awake()
    {
    	animator = GetComponent<Animator>();
		boxCollider = GetComponent<BoxCollider2D>();
		rb2D = GetComponent<Rigidbody2D>();
		isActive = false;
		inVision = false;
		// Calling Update here sets row and col before any hunt, since Update otherwise waits for
		// the first frame.
		Update();
    }

    // Update is called once per frame
    void Update()
    {
		// The sprite sits .3 below its cell, so y+.3 rounds to the row.
		row = Mathf.RoundToInt(transform.position.y+.3f);
		col = (int)(transform.position.x);
    }

	public void huntPlayer(int trow, int tcol) {
		if (isActive && inVision) {
			bool found = false;
			step = new int[map.GetLength(0),map.GetLength(1)];
			// final distance while going down to 0 from current positoon to player position
			for (int m = 0; m < map.GetLength(0); m++) {
				for (int n = 0; n < map.GetLength(1); n++) {
					// Marks a cell as unreached; every real distance is far smaller.
					step[m,n] = 1073741824;
				}
			}
			step[trow,tcol] = 0;
			// cascading go through
			List<int> tempq = new List<int>();
			List<int> tempp = new List<int>();
			tempq.Add(trow); tempp.Add(tcol);
			// If this enemy's cell cannot be reached, the queue empties and the enemy stays where it is.
			while(found == false && tempq.Count > 0) {
				int q = tempq[0];	int p = tempp[0];
				tempq.RemoveAt(0); tempp.RemoveAt(0);
				// reached this enemy
				if (q == row && p == col) {
					break;
				}
				// previous row
				if (q > 0) {
					if (map[q-1,p] == 2 || map[q-1,p] == 3) {
						if (step[q-1,p] > (step[q,p]+1)) {
							step[q-1,p] = step[q,p]+1;
							tempq.Add(q-1); tempp.Add(p);
						}
					}
				}

				// next row
				if (q < map.GetLength(0)-1) {
					if (map[q+1,p] == 2 || map[q+1,p] == 3) {
						if (step[q+1,p] > (step[q,p]+1)) {
							step[q+1,p] = step[q,p]+1;
							tempq.Add(q+1); tempp.Add(p);
						}
					}
				}
				// previous column
				if (p > 0) {
					if (map[q,p-1] == 2 || map[q,p-1] == 3) {
						if (step[q,p-1] > (step[q,p]+1)) {
							step[q,p-1] = step[q,p]+1;
							tempq.Add(q); tempp.Add(p-1);
						}
					}
				}
				// next column
				if (p < map.GetLength(1)-1) {
					if (map[q,p+1] == 2 || map[q,p+1] == 3) {
						if (step[q,p+1] > (step[q,p]+1)) {
							step[q,p+1] = step[q,p]+1;
							tempq.Add(q); tempp.Add(p+1);
						}
					}
				}

			}
			
		}
		// The step grid left by the last search is used here. A neighbour whose distance is one
		// less lies on a shortest path. If that neighbour is the target, the attack plays and the
		// other directions are still checked.
		if (isActive) {
			print(row + "," + col);
			print(Player.row + "," + Player.col);
			if (row > 0) { 
				if (step[row-1,col] == step[row,col]-1) {
					if ((map[row-1,col] == 2 || map[row-1,col] == 3)) {
						if (trow != row-1 || tcol != col) {
							StartCoroutine(Move(0,-1));
							return;
						}
						else {
							playattack();
						}
					}
				}
			}
			if (row < map.GetLength(0)-1) { 
				if (step[row+1,col] == step[row,col]-1) {
					if ((map[row+1,col] == 2 || map[row+1,col] == 3)) {
						if (trow != row+1 || tcol != col) {
							StartCoroutine(Move(0,1));
							return;
						}
						else {
							playattack();
						}
					}
				}
			}
			if (col > 0) { 
				if (step[row,col-1] == step[row,col]-1) {
					if ((map[row,col-1] == 2 || map[row,col-1] == 3)) {
						if (trow != row || tcol != col-1) {
							StartCoroutine(Move(-1,0));
							return;
						}
						else {
							playattack();
						}
					}
				}
			}
			if (col < map.GetLength(1)-1) { 
				if (step[row,col+1] == step[row,col]-1) {
					if ((map[row,col+1] == 2 || map[row,col+1] == 3)) {
						if (trow != row || tcol != col+1) {
							StartCoroutine(Move(1,0));
							return;
						}
						else {
							playattack();
						}
					}
				}
			}
			
		}
		
	}

	void playattack() {
		animator.SetTrigger("EnemyAttack");
	}

	IEnumerator Move(int xdir, int ydir) {

		Vector3 movement = new Vector2(xdir, ydir);
		Vector3 destination = transform.position + movement;
		float sqrRemainingDistance = (transform.position - movement).sqrMagnitude;
		
		while (transform.position != destination) {
			// Speed is rounded down to steps of 1/50 unit: with a frame time of 0.016, 10 × 0.016
			// × 50 is 8, so the enemy moves 0.16 units that frame.
			Vector3 newpos = Vector3.MoveTowards(rb2D.position, destination, Mathf.Floor(10f * Time.deltaTime * 50f)/50f);
			rb2D.MovePosition(newpos);
			sqrRemainingDistance = (transform.position - movement).sqrMagnitude;
			yield return null;
		}
		
		yield return new WaitForSeconds(.1f);

	}
}
