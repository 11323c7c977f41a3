using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pathfinding : MonoBehaviour {

	/// <summary>
	/// Returns the cells from A to B in order, excluding A and including B, or an empty list when B
	/// cannot be reached.
	/// </summary>
	public static List<Vector2> findPath(Vector2 A, Vector2 B){


		buildMatrix();

		/*
		 * 
		 *  We are looking for a fastest path between coordinates A and B
		 * 
		 * */
		Vector2 t1 = Board.coordToAbstract(A), t2 = Board.coordToAbstract(B);

		// Cells are numbered row by row: on an 8-wide grid, x=3, y=2 is node 19.
		int src = (int)(t1.y * Board.gridSize + t1.x), dest = (int)(t2.y * Board.gridSize + t2.x);

		List<Vector2> pathToReturn = new List<Vector2>();


		/*
		 * We already know that node A is the root, so we begin a BFS starting from A
		 * until we encounter the first instance of node B
		 * 
		 * Then we build our path and return it
		 * 
		 * */
		bool reachedB = false;
		int[] prev = new int[Board.gridSize * Board.gridSize];
		bool[] visited = new bool[Board.gridSize * Board.gridSize];
		Queue<int> BFSq = new Queue<int>();

		visited[src] = true;
		BFSq.Enqueue (src);

		while(!reachedB && BFSq.Count > 0){


			int current = BFSq.Peek();


			for(int i = 0; (!reachedB) && (i < Board.gridSize * Board.gridSize); ++i){
				if(!reachedB && adjencyMatrix[current,i] && !visited[i]){


					prev[i] = current;
					// B is occupied by nothing but may be the target; stopping here keeps the
					// first, shortest route found.
					if(i == dest){
						reachedB = true;
						break;
					}


					visited[i] = true;
					BFSq.Enqueue(i);
				}
			}

			// The front node is dequeued only after all its neighbours are queued, since Peek was
			// used to read it.
			BFSq.Dequeue();
		}


		//build path
		if(reachedB){


			ArrayList nodeList = new ArrayList();

			int backtrack = dest;
			// Walks back through prev from B to A, so the list comes out reversed.
			while(backtrack != src){
				nodeList.Add (backtrack);
				backtrack = prev[backtrack];
			}

			nodeList.Reverse();


			foreach(int node in nodeList){

				pathToReturn.Add (Board.nodeToCoord(node));
			}
		}

		return pathToReturn;
	}
	
	//--------------------------------------------------//
	/*
	 * 
	 * Auxiliary method to which we create the adjency matrix*/
	static void buildMatrix(){

		// Two cells are linked only when both are free and they touch horizontally or vertically;
		// diagonal moves are not allowed.
		adjencyMatrix = new bool[Board.gridSize * Board.gridSize, Board.gridSize * Board.gridSize];

		//we take the currently selected ball and "remove" it from the table
		MouseControls.selectedBall.GetComponent<CircleCollider2D>().enabled=false;

		for(int node = 0; node < Board.gridSize * Board.gridSize; ++node){

			Vector2 C1 = Board.nodeToCoord(node);

			//Neighbour on the same row
			if(node % Board.gridSize < Board.gridSize - 1){
				int neighbour = node + 1;
				Vector2 C2 = Board.nodeToCoord(neighbour);

				adjencyMatrix[node, neighbour] = adjencyMatrix[neighbour, node] = (
				(!Board.isOccupied(C1) && !Board.isOccupied(C2))
				);
			}

			//Neighbour on the next row
			if(node < Board.gridSize * (Board.gridSize - 1)){
				int neighbour = node + Board.gridSize;
				Vector2 C2 = Board.nodeToCoord(neighbour);

				adjencyMatrix[node, neighbour] = adjencyMatrix[neighbour, node] = (
				(!Board.isOccupied(C1) && !Board.isOccupied(C2))
				);
			}

		}

		//Put the selected ball back on the table
		MouseControls.selectedBall.GetComponent<CircleCollider2D>().enabled=true;
	}

	static bool[,] adjencyMatrix;
}
