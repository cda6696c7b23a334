/*
 * Builds, saves and draws grid floors made of tile codes, and keeps a darkness overlay for line of
 * sight. generatefloor either loads a stored floor or builds one: it places rooms on odd cells,
 * carves mazes between them with mazebfs, floods outward from the start while opening doors one
 * region at a time, prunes dead ends, then rings open cells with walls. It writes both grids to a
 * .map file and stores them in mazes and mazefloortype. buildfloor must run after generatefloor
 * for the same level; it turns codes into GameObjects and calls filldark, after which showvision
 * and invision read the overlay. AddEnemies draws its cells from the spawnareas list that
 * generatefloor fills.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BoardManager : MonoBehaviour
{
	public GameObject[] floorTiles;
	/// <summary>
	/// wallTiles needs at least nine entries: buildfloor uses indices 0, 2, 5 and 7 for corners and
	/// 8 for every other wall.
	/// </summary>
	public GameObject[] wallTiles;
	public GameObject[] enemyTiles;
	public GameObject door;
	public GameObject darkness;
	public GameObject debugtile;
	public GameObject stairs;

	/// <summary>
	/// Indexed by level, so only levels 0 to 9 fit; each entry is the layer 0 code grid that
	/// generatefloor stores and buildfloor draws.
	/// </summary>
	public int[][,] mazes = new int[10][,];
	int[][,] mazefloortype = new int[10][,];
	
	/// <summary>
	/// Layer 0 holds tile codes: -2 undug, -3 maze grown from the start, 0 other maze, -1 first
	/// room, 1 wall, 2 floor, 3 door, 4 stairs. Layer 1 marks cell kinds: 4 start room, 5 first
	/// room, 2 spawnable room cell, 3 door, 1 maze seed, 0 pruned.
	/// </summary>
	int[][,] floordata = new int[2][,];
	GameObject[,] currentfloor = new GameObject[0,0];
	
	/// <summary>
	/// One darkness object per cell; a cell counts as seen when its sprite renderer is disabled.
	/// </summary>
	GameObject[,] outofvision = new GameObject[0,0];

	public List<int[]> spawnareas = new List<int[]>();
	public List<int[]> enemies = new List<int[]>();
	/// <summary>
	/// Never assigned, so it stays 0, the code buildfloor draws as darkness; maze cells the door
	/// flood never reaches keep this value.
	/// </summary>
	private int temproom;
	/// <summary>
	/// Working codes used only during generation; cells still at -2 afterwards match no branch in
	/// buildfloor and get no object.
	/// </summary>
	int tempdark = -2;
	int tempfloor = -3;
	List<GameObject> debugrays = new List<GameObject>();

	public void filldark() {
		// Clears the previous darkness tiles
		for (int m = 0; m  < outofvision.GetLength(0); m++) {
				for (int n = 0; n < outofvision.GetLength(1); n++) {
					if (outofvision[m,n] != null) {
						Destroy(outofvision[m,n]);
						outofvision[m,n] = null;
					}
				}
			}

		// Sized from floordata, meaning the floor most recently generated or loaded, not from a
		// level index.
		outofvision = new GameObject[floordata[0].GetLength(0), floordata[0].GetLength(1)];
		for (int row = 0; row < floordata[0].GetLength(0); row++) {
			for (int col = 0; col < floordata[0].GetLength(1); col++) {
				outofvision[row,col] = Instantiate(darkness, new Vector2(col, row), Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// When enabled is false, every darkness sprite is hidden so the whole floor shows. Otherwise
	/// every sprite is shown again and then rays from (row, col) clear cells up to range tiles
	/// away.
	/// </summary>
	public void showvision(bool enabled, int row, int col, int range) {
		// turns vison of everything off
		if (enabled == false) {
			for (int m = 0; m  < outofvision.GetLength(0); m++) {
				for (int n = 0; n < outofvision.GetLength(1); n++) {
					outofvision[m,n].GetComponent<SpriteRenderer>().enabled = false;
				}
			}
		}
		else {
			// Destroys map to rays
			int rays = debugrays.Count;
			for (int i = 0; i < rays; i++) {
				Destroy(debugrays[0]);
				debugrays.RemoveAt(0);
			}

			int[,] floorsteps = new int[floordata[0].GetLength(0), floordata[0].GetLength(1)];
			List<int> tempq = new List<int>();
			List<int> tempp = new List<int>();

			for (int m = 0; m < floorsteps.GetLength(0); m++) {
				for (int n = 0; n < floorsteps.GetLength(1); n++) {
					outofvision[m,n].GetComponent<SpriteRenderer>().enabled = true;
					floorsteps[m,n] = range;
				}
			}
			
			// The caller's own cell is always revealed, even though the rays start sampling one
			// tile out.
			outofvision[row,col].GetComponent<SpriteRenderer>().enabled = false;
			// Casts visions by checking from sector from .3 degrees across 360 degrees
			for (float a = 0; a < 360f; a+=.3f) {
				// Rotating up about the z axis sweeps counterclockwise; world y is the row and x
				// the column, so 0 degrees points at the next row. About 1200 rays are cast.
				Vector3 dirvec = Quaternion.AngleAxis(a,Vector3.forward) * Vector3.up;
				// Borrowed ray point to float of x passed from the origin to break through walls
				Ray ray = new Ray(new Vector2(col, row),dirvec);

				// Percision for float of ray
				float percision = 2;
				// With percision 2, samples fall every half tile from 1 tile to just short of range.
				for (float b = 1 * percision; b < range * percision; b++) {
					// Rounding picks the nearest cell. With range 4 the samples fall at 1, 1.5, 2,
					// 2.5, 3 and 3.5 tiles.
					int ceilx = Mathf.RoundToInt(ray.GetPoint(b/percision).x);
					int ceily = Mathf.RoundToInt(ray.GetPoint(b/percision).y);
					// toggles light off
					outofvision[ceily,ceilx].GetComponent<SpriteRenderer>().enabled = false;
					// The blocking cell is revealed before the break, so walls and doors that stop
					// a ray are still shown.
					if (floordata[0][ceily,ceilx] != 2) {
						break;
					}
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// The second element is true only when the cell is uncovered. The first is also true for a
	/// covered cell when active is set, and false for a covered cell when it is not.
	/// </summary>
	public bool[] invision(int row, int col, bool active) {
		if (active == true) {
			if (outofvision[row,col].GetComponent<SpriteRenderer>().enabled == true) {
				return new bool[]{true,false};
			}
			return new bool[]{true, true};
		}
		else {
			if (outofvision[row,col].GetComponent<SpriteRenderer>().enabled == true) {
				return new bool[]{false,false};
			}
			return new bool[]{true, true};
		}
	}
	
	public void generatefloor(int level, int rows, int columns, int rooms) {
		spawnareas = new List<int[]>();
		// A stored floor is reused as is; only its layer 1 cells marked 2 become spawn points.
		if (PublicMethods.loadFloorFile(level)) {
			floordata = PublicMethods.getFloorFile(level);
			for (int m = 0; m < floordata[1].GetLength(0); m++) {
				for (int n = 0; n < floordata[1].GetLength(1); n++) {
					if (floordata[1][m,n] == 2) {
						spawnareas.Add(new int[]{m,n});
					}
				}
			}
		}
		else {
			// Gets rid of previous floor
			floordata[0] = new int[rows, columns];
			floordata[1] = new int[rows, columns];

			bool firstroom = false;


			// Fills the whole floor with darkness
			for (int row = 0; row < rows; row++) {
				for (int col = 0; col < columns; col++) {
					floordata[0][row,col] = tempdark;
				}
			}

			// Builds floor layout for start of level

			//Start of whole room build
			for (int row = 1; row <= 3; row++) {
				// The start room spans rows 1 to 3 and five columns around the middle; with
				// columns 21, (21+1)/2 is 11, giving columns 8 to 12 and a door at row 4, column
				// 10.
				for (int col = (columns+1)/2-3; col <= (columns+1)/2+1; col++) {
					floordata[0][row,col] = 2;
					floordata[1][row,col] = 4;
				}
			}
			floordata[0][4,(columns+1)/2-1] = 3;
			floordata[1][4,(columns+1)/2-1] = 3;

			// generates rooms
			for (int i = 0; i < rooms; i++) {
				// initialized variables
				int rowlen, collen;
				// The first room stays 3 by 3 until one has actually been placed, because
				// firstroom changes only after a successful build.
				if (firstroom == false) {
					rowlen = 3;
					collen = 3;
					
				}
				else {
					// Random.Range with int bounds excludes the upper value, so each side is 3 or
					// 5.
					rowlen = Random.Range(2,4)*2-1;
					collen = Random.Range(2,4)*2-1;
				}
				// Starts are odd. With rows 21 and collen 5, the range is Range(1, 8) giving 1 to
				// 7, so the room starts on rows 1 to 13. Note that collen counts rows and rowlen
				// counts columns here.
				int roomrow = Random.Range(1,(rows-collen)/2)*2-1;
				int roomcol = Random.Range(1,(columns-rowlen)/2)*2-1;
				bool validarea = true;
				// check random coordinate to see if its valid area
				for (int m = roomrow-1; m < roomrow+collen+1; m++) {
					for (int n = roomcol-1; n < roomcol+rowlen+1; n++) {
						// The room plus a one-cell margin must be undug, and must avoid the maze
						// start at row 5; otherwise this attempt is dropped, so rooms is a number
						// of tries, not a count of rooms.
						if (floordata[0][m,n] != tempdark || m == 5 && n == (columns+1)/2 - 1) {
							validarea = false;
							break;
						}
					}
					if (validarea == false) {
						break;
					}
				}
				
				// build the room
				
				if (validarea == true) {
					for (int p = roomrow; p < roomrow+collen; p++) {
						for (int q = roomcol; q < roomcol+rowlen; q++) {
							if (firstroom == false) {
								// Initializes room at start
								floordata[0][p,q] = -1;
								floordata[1][p,q] = 5;
							}
							else {
								// Changes flag
								floordata[0][p,q] = temproom;
								floordata[1][p,q] = 2;
								spawnareas.Add(new int[]{p,q});
							}
						}
					}
					if (firstroom == false) {
						firstroom = true;
					}
				}
			}
			// Create maze fill options for rest of level
			mazebfs(5, (columns+1)/2-1, tempfloor);
			
			// Every odd cell still undug seeds another maze, so the leftover space is filled with
			// separate regions coded 0.
			for (int row = 1; row < rows; row+=2) {
				for (int col = 1; col < columns; col+=2) {
					if (floordata[0][row,col] == tempdark) {
						mazebfs(row, col, temproom);
					}
				}
			}

			// Flood from the maze start: every dequeued cell becomes floor 2. Cells are not marked
			// when they are queued, so one cell may be queued more than once.
			List<int[]> doorlist = new List<int[]>();
			List<int> tempq = new List<int>();
			List<int> tempp = new List<int>();
			tempq.Add(5);
			tempp.Add((columns+1)/2-1);
			bool extradoor = false;
			while (tempq.Count > 0) {
				int q = tempq[0];	int p = tempp[0];
				tempq.RemoveAt(0); tempp.RemoveAt(0);

				floordata[0][q,p] = 2;

				// Add spots to visit
				// Moves up
				if (floordata[0][q-1,p] == temproom || floordata[0][q-1,p] == tempfloor) {
					tempq.Add(q-1);
					tempp.Add(p);
				}
				// Moves down
				if (floordata[0][q+1,p] == temproom || floordata[0][q+1,p] == tempfloor) {
					tempq.Add(q+1);
					tempp.Add(p);
				}
				// Moves left
				if (floordata[0][q,p-1] == temproom || floordata[0][q,p-1] == tempfloor) {
					tempq.Add(q);
					tempp.Add(p-1);
				}
				// Moves right
				if (floordata[0][q,p+1] == temproom || floordata[0][q,p+1] == tempfloor) {
					tempq.Add(q);
					tempp.Add(p+1);
				}

				// Add doors to jump
				// Check up
				if (q > 2) {
					// A door candidate is an undug cell with the current cell on one side and an
					// unflooded maze or the first room on the other; the third value records its
					// direction (0 up, 1 down, 2 left, 3 right).
					if (floordata[0][q-2,p] == temproom || floordata[0][q-2,p] == -1) {
						if (floordata[0][q-1,p] == tempdark) {
							doorlist.Add(new int[]{q-1,p,0});
						}
					}
				}

				// Check down
				if (q < rows-2) {
					if (floordata[0][q+2,p] == temproom || floordata[0][q+2,p] == -1) {
						if (floordata[0][q+1,p] == tempdark) {
							doorlist.Add(new int[]{q+1,p,1});
						}
					}
				}

				// Check left
				if (p > 2) {
					if (floordata[0][q,p-2] == temproom || floordata[0][q,p-2] == -1) {
						if (floordata[0][q,p-1] == tempdark) {
							doorlist.Add(new int[]{q,p-1,2});
						}
					}
				}
				
				// Check right
				if (p < columns-2) {
					if (floordata[0][q,p+2] == temproom || floordata[0][q,p+2] == -1) {
						if (floordata[0][q,p+1] == tempdark) {
							doorlist.Add(new int[]{q,p+1,3});
						}
					}
				}

				// Opens doors only once the reachable area is fully visited
				if (tempq.Count > 0) {
					// Doors are considered only after everything reachable so far has been
					// flooded; opening one queues the far cell and restarts the flood.
					continue;
				}
				
				while (doorlist.Count > 0) {
					
					// Candidates are taken at random; stale ones, whose far side is already floor,
					// are simply discarded.
					int index = Random.Range(0, doorlist.Count);
					int q2 = doorlist[index][0];
					int p2 = doorlist[index][1];
					int dir = doorlist[index][2];
					// possibility of making a door create another extra opening
					if (extradoor == true && Random.Range(0, 100) < 5 && floordata[0][q2-1,p2] != 3 && floordata[0][q2+1,p2] != 3 && floordata[0][q2,p2-1] != 3 && floordata[0][q2,p2+1] != 3) {
						doorlist.RemoveAt(index);
						floordata[0][q2,p2] = 3;
						floordata[1][q2,p2] = 3;
					}
					// Checks specific directions
					else if (dir == 0) {
						// Check up
						if (floordata[0][q2-1,p2] == temproom && floordata[0][q2+1,p2] == 2) {
							// Door into a fresh maze region: the region beyond is queued and the
							// break returns to the flood.
							doorlist.RemoveAt(index);
							floordata[0][q2,p2] = 3;
							floordata[1][q2,p2] = 3;
							tempq.Add(q2-1); tempp.Add(p2);
							break;
						}
						else if (extradoor == false && floordata[0][q2-1,p2] == -1 && floordata[0][q2+1,p2] == 2) {
							// The first room gets exactly one ordinary door; extradoor also
							// unlocks the random extra openings.
							doorlist.RemoveAt(index);
							floordata[0][q2,p2] = 3;
							floordata[1][q2,p2] = 3;
							extradoor = true;
						}
						else {
							doorlist.RemoveAt(index);
						}
					}
					else if (dir == 1) {
						// Check down
						if (floordata[0][q2+1,p2] == temproom && floordata[0][q2-1,p2] == 2) {
							doorlist.RemoveAt(index);
							floordata[0][q2,p2] = 3;
							floordata[1][q2,p2] = 3;
							tempq.Add(q2+1); tempp.Add(p2);
							break;
						}
						else if (extradoor == false && floordata[0][q2+1,p2] == -1 && floordata[0][q2-1,p2] == 2) {
							doorlist.RemoveAt(index);
							floordata[0][q2,p2] = 3;
							floordata[1][q2,p2] = 3;
							extradoor = true;
						}
						else {
							doorlist.RemoveAt(index);
						}
					}
					else if (dir == 2) {
						// Check left
						if (floordata[0][q2,p2-1] == temproom && floordata[0][q2,p2+1] == 2) {
							doorlist.RemoveAt(index);
							floordata[0][q2,p2] = 3;
							floordata[1][q2,p2] = 3;
							tempq.Add(q2); tempp.Add(p2-1);
							break;
						}
						else if (extradoor == false && floordata[0][q2,p2-1] == -1 && floordata[0][q2,p2+1] == 2) {
							doorlist.RemoveAt(index);
							floordata[0][q2,p2] = 3;
							floordata[1][q2,p2] = 3;
							extradoor = true;
						}
						else {
							doorlist.RemoveAt(index);
						}
					}
					else if (dir == 3) {
						// Check right
						if (floordata[0][q2,p2+1] == temproom && floordata[0][q2,p2-1] == 2) {
							doorlist.RemoveAt(index);
							floordata[0][q2,p2] = 3;
							floordata[1][q2,p2] = 3;
							tempq.Add(q2); tempp.Add(p2+1);
							break;
						}
						else if (extradoor == false && floordata[0][q2,p2+1] == -1 && floordata[0][q2,p2-1] == 2) {
							doorlist.RemoveAt(index);
							floordata[0][q2,p2] = 3;
							floordata[1][q2,p2] = 3;
							extradoor = true;
						}
						else {
							doorlist.RemoveAt(index);
						}
					}
				}
			}

			// Fills in dead ends
			for(int row = 1; row < rows-1; row++) {
				for (int col = 1; col < columns-1; col++) {
					if (checkconnections(row,col) == 3) {
						floordata[0][row,col] = tempdark;
						floordata[1][row,col] = 0;
					}
				}
			}
			for(int row = 1; row < rows-1; row++) {
				for (int col = columns-2; col > 0; col--) {
					if (checkconnections(row,col) == 3) {
						floordata[0][row,col] = tempdark;
						floordata[1][row,col] = 0;
					}
				}
			}
			for(int row = rows-2; row > 0; row--) {
				for (int col = 1; col < columns-1; col++) {
					if (checkconnections(row,col) == 3) {
						floordata[0][row,col] = tempdark;
						floordata[1][row,col] = 0;
					}
				}
			}
			for(int row = rows-2; row > 0; row--) {
				for (int col = columns-2; col > 0; col--) {
					if (checkconnections(row,col) == 3) {
						floordata[0][row,col] = tempdark;
						floordata[1][row,col] = 0;
					}
				}
			}

			int temproomtype = 0;
			for (int row = 0; row < rows; row++) {
				for (int col = 0; col < columns; col++) {
					// Layer 1 still marks the first room with 5. For a 3 by 3 room the fifth cell
					// in scan order is its centre, which becomes the stairs, and the other eight
					// become floor.
					if (floordata[1][row,col] == 5) {
						temproomtype++;
						if (temproomtype == 5) {
							floordata[0][row,col] = 4;
						}
						else {
							floordata[0][row,col] = 2;
						}
					}
					// Any undug cell that touches floor or first-room cells, including diagonally,
					// becomes wall 1; the first neighbour found ends the checks.
					if (floordata[0][row,col] == tempdark) {
						if (col > 0) { 
							if (floordata[0][row,col-1] == 2 || floordata[0][row,col-1] == -1) {
								floordata[0][row,col] = 1;
								continue;
							}
						}
						if (col < columns-1) { 
							if (floordata[0][row,col+1] == 2 || floordata[0][row,col+1] == -1) {
								floordata[0][row,col] = 1;
								continue;
							}
						}
						if (row > 0) { 
							if (floordata[0][row-1,col] == 2 || floordata[0][row-1,col] == -1) {
								floordata[0][row,col] = 1;
								continue;
							}
							if (col > 0) { 
								if (floordata[0][row-1,col-1] == 2 || floordata[0][row-1,col-1] == -1) {
									floordata[0][row,col] = 1;
									continue;
								}
							}
							if (col < columns-1) { 
								if (floordata[0][row-1,col+1] == 2 || floordata[0][row-1,col+1] == -1) {
									floordata[0][row,col] = 1;
									continue;
								}
							}
						}
						if (row < rows-1) {  
							if (floordata[0][row+1,col] == 2 || floordata[0][row+1,col] == -1) {
								floordata[0][row,col] = 1;
								continue;
							}
							if (col > 0) { 
								if (floordata[0][row+1,col-1] == 2 || floordata[0][row+1,col-1] == -1) {
									floordata[0][row,col] = 1;
									continue;
								}
							}
							if (col < columns-1) { 
								if (floordata[0][row+1,col+1] == 2 || floordata[0][row+1,col+1] == -1) {
									floordata[0][row,col] = 1;
									continue;
								}
							}
						}
					}
				}
			}
		}
		
		// The file starts with "rows columns", then layer 0 and layer 1 as space-separated rows.
		// The rows and columns arguments are written even when the floor was loaded.
		StreamWriter sw = new StreamWriter(PublicMethods.floorFilePath + level + ".map");
		sw.WriteLine(rows + " " + columns);
		
		for (int i = 0; i < rows; i++) {
			for (int j = 0; j < columns; j++) {
				sw.Write(floordata[0][i,j] + " ");
			}
			sw.Write("\n");
		}
		
		for (int i = 0; i < rows; i++) {
			for (int j = 0; j < columns; j++) {
				sw.Write(floordata[1][i,j] + " ");
			}
			sw.Write("\n");
		}
		sw.Close();
		mazes[level] = floordata[0];
		mazefloortype[level] = floordata[1];
	}

	/// <summary>
	/// Picks up to amount distinct cells, removing each from spawnareas so no two enemies share a
	/// cell; if the list runs out, fewer are added.
	/// </summary>
	public void AddEnemies(int currentlevel, int amount) {
		enemies = new List<int[]>();
		for (int m = 0; m < amount; m++) {
			if (spawnareas.Count > 0) {
				int index = Random.Range(0, spawnareas.Count);
				int row = spawnareas[index][0];
				int col = spawnareas[index][1];
				spawnareas.RemoveAt(index);
				enemies.Add(new int[]{row,col});
			}
		}
	}

	/// <summary>
	/// Counts the orthogonal neighbours still undug (-2); the caller needs an interior cell because
	/// the four neighbours are read unchecked.
	/// </summary>
	int checkconnections(int row, int column) {
		int total = 0;
		if (floordata[0][row-1,column] == tempdark) {
			total++;
		}
		if (floordata[0][row+1,column] == tempdark) {
			total++;
		}
		if (floordata[0][row,column-1] == tempdark) {
			total++;
		}
		if (floordata[0][row,column+1] == tempdark) {
			total++;
		}
		return total;
	}

	/// <summary>
	/// Grows a maze from (row, column) by repeatedly picking a random frontier cell and carving two
	/// cells toward an undug cell two steps away; a frontier cell with no such option is dropped.
	/// Cells that border the first room are refused through startcheck.
	/// </summary>
	void mazebfs(int row, int column, int floor) {
		floordata[0][row,column] = floor;
		floordata[1][row,column] = 1;
		
		List<int> tempq = new List<int>();
		List<int> tempp = new List<int>();
		tempq.Add(row); tempp.Add(column);
		
		while (tempq.Count > 0) {
			// Choosing a random cell, rather than the newest or the oldest, produces a mix of long
			// corridors and branches.
			int index = Random.Range(0, tempq.Count);
			int q = tempq[index];	int p = tempp[index];

			List<int> tempadd = new List<int>();
			// Add spots to visit
			// Check up
			if (q > 2) {
				if (floordata[0][q-2,p] == tempdark && startcheck(q-2,p)) {
					tempadd.Add(0);
				}
			}
			// Check down
			if (q < floordata[0].GetLength(0)-2) {
				if (floordata[0][q+2,p] == tempdark && startcheck(q+2,p)) {
					tempadd.Add(1);
				}
			}
			// Check left
			if (p > 2) {
				if (floordata[0][q,p-2] == tempdark && startcheck(q,p-2)) {
					tempadd.Add(2);
				}
			}
			// Check right
			if (p < floordata[0].GetLength(1)-3) {
				if (floordata[0][q,p+2] == tempdark && startcheck(q,p+2)) {
					tempadd.Add(3);
				}
			}
			// wall
			if (tempadd.Count == 0) {
				tempq.RemoveAt(index);
				tempp.RemoveAt(index);
			}
			else {
				// Both the gap cell and the target are carved, so passages stay on one parity of
				// the cell it started from and are one cell wide.
				index = Random.Range(0, tempadd.Count);
				int option = tempadd[index];
				// choice up
				if (option == 0) {
					floordata[0][q-1,p] = floor;
					floordata[0][q-2,p] = floor;
					tempq.Add(q-2); tempp.Add(p);
				}
				// choice down
				else if (option == 1) {
					floordata[0][q+1,p] = floor;
					floordata[0][q+2,p] = floor;
					tempq.Add(q+2); tempp.Add(p);
				}
				// choice left
				else if (option == 2) {
					floordata[0][q,p-1] = floor;
					floordata[0][q,p-2] = floor;
					tempq.Add(q); tempp.Add(p-2);
				}
				// choice right
				else if (option == 3) {
					floordata[0][q,p+1] = floor;
					floordata[0][q,p+2] = floor;
					tempq.Add(q); tempp.Add(p+2);
				}
			}
		}
		
	}

	/// <summary>
	/// False when any orthogonal neighbour belongs to the first room (-1), which keeps mazes one
	/// cell away from it.
	/// </summary>
	public bool startcheck(int row, int col) {
		if (floordata[0][row-1,col] == -1 || floordata[0][row+1,col] == -1 ||
			floordata[0][row,col-1] == -1 || floordata[0][row,col+1] == -1) {
				return false;
		}
		return true;
	}


	/// <summary>
	/// Clears the previous level's objects and creates one per cell from mazes[level]; that entry
	/// must already be filled by generatefloor.
	/// </summary>
	public void buildfloor(int level) {
		for (int m = 0; m  < currentfloor.GetLength(0); m++) {
			for (int n = 0; n < currentfloor.GetLength(1); n++) {
				if (currentfloor[m,n] != null) {
					Destroy(currentfloor[m,n]);
				}
			}
		}
		currentfloor = new GameObject[mazes[level].GetLength(0),mazes[level].GetLength(1)];
		for (int row = 0; row < mazes[level].GetLength(0); row++) {
			for (int col = 0; col < mazes[level].GetLength(1); col++) {
				// Draws courtains of darkness
				if (mazes[level][row,col] == 0) {
					currentfloor[row,col] = Instantiate(darkness, new Vector3(col,row,0), Quaternion.identity);
				}
				// Draws walls
				else if (mazes[level][row,col] == 1) {
					// Wall shapes depend on neighbouring walls; the first match wins, so a wall
					// with walls on all four sides takes wallTiles[0]. Row-1 is the row below in
					// world space.
					if ((row-1 >= 0 && col+1 < mazes[level].GetLength(1)) && (mazes[level][row-1,col] == 1) && (mazes[level][row,col+1] == 1)) {
						currentfloor[row,col] = Instantiate(wallTiles[0], new Vector3(col, row, 0), Quaternion.identity);
						continue;
					}
					if ((row-1 >= 0 && col-1 >= 0) && (mazes[level][row-1,col] == 1) && (mazes[level][row,col-1] == 1)) {
						currentfloor[row,col] = Instantiate(wallTiles[2], new Vector3(col, row, 0), Quaternion.identity);
						continue;
					}
					if ((row+1 < mazes[level].GetLength(0) && col+1 < mazes[level].GetLength(1)) && (mazes[level][row+1,col] == 1) && (mazes[level][row,col+1] == 1)) {
						currentfloor[row,col] = Instantiate(wallTiles[5], new Vector3(col, row, 0), Quaternion.identity);
						continue;
					}
					if ((row+1 < mazes[level].GetLength(0) && col-1 >= 0) && (mazes[level][row+1,col] == 1) && (mazes[level][row,col-1] == 1)) {
						currentfloor[row,col] = Instantiate(wallTiles[7], new Vector3(col, row, 0), Quaternion.identity);
						continue;
					}
					currentfloor[row,col] = Instantiate(wallTiles[8], new Vector3(col, row, 0), Quaternion.identity);
				}
				// Draws floors
				else if (mazes[level][row,col] == 2) {
					currentfloor[row,col] = Instantiate(floorTiles[0], new Vector3(col,row,0), Quaternion.identity);
				}
				else if (mazes[level][row,col] == -1) {
					currentfloor[row,col] = Instantiate(debugtile, new Vector3(col,row,0), Quaternion.identity);
				}
				else if (mazes[level][row,col] == 3) {
					currentfloor[row,col] = Instantiate(door, new Vector3(col,row,0), Quaternion.identity);
				}
				else if (mazes[level][row,col] == 4) {
					currentfloor[row,col] = Instantiate(stairs, new Vector3(col,row,0), Quaternion.identity);
					// Other code can find the way down by this tag.
					currentfloor[row,col].gameObject.tag = "Stairs/Down";
				}
			}
		}
		filldark();
	}

	/// <summary>
	/// Returns the stored array itself, so any change a caller makes alters the level's data.
	/// </summary>
	public int[,] getfloor(int level) {
		return mazes[level];
	}


}
