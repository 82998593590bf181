/*
 * Models a rectangular grid of cells and fills it step by step from one start cell, spreading over
 * the eight surrounding cells. setGridWidthAndHeight builds the cells row by row, and startSpread
 * marks the first cell and sets isSpreading. Each spreadGrid call is one step: every active cell
 * fills at most one free neighbour, and new cells become active for the next step. spreadPath runs
 * resetGrid, startSpread and then spreadGrid until no active cell is left, and returns the cells
 * filled at each step. While isSpreading is set, resetGrid and startSpread do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay{
	public class SpaceGridData{
		int _randomSeed;
		List<SpaceOneGridData> _grids;
		List<SpaceOneGridData> _currentSpreadingGrids;
		/// <summary>
		/// Four straight offsets, then four diagonal ones; the order matters because spreadGrid
		/// picks among free neighbours by list index.
		/// </summary>
		List<Vector2> _directions;
		bool isSpreading;

		uint _gridWidth;
		uint _gridHeight;
		uint _gridCount;

		public SpaceGridData()
		{
			_grids = new List<SpaceOneGridData> ();
			_currentSpreadingGrids = new List<SpaceOneGridData> ();
			_directions = new List<Vector2> ();
			_directions.Add (new Vector2(0,-1));
			_directions.Add (new Vector2(0,1));
			_directions.Add (new Vector2(1,0));
			_directions.Add (new Vector2(-1,0));
			_directions.Add (new Vector2(-1,-1));
			_directions.Add (new Vector2(1,-1));
			_directions.Add (new Vector2(1,1));
			_directions.Add (new Vector2(-1,1));
		}

		public uint gridWidth
		{
			get{ return _gridWidth;}
			set{ _gridWidth = value; }
		}

		public uint gridHeight
		{
			get{ return _gridHeight;}
			set { _gridHeight = value; }
		}

		public uint gridCount
		{
			get{ return _gridCount;}
			set { _gridCount = value; }
		}

		/// <summary>
		/// Cells are added row after row, so the cell at (x, y) ends up at index y * width + x,
		/// which is the index gridAtPos uses.
		/// </summary>
		public void setGridWidthAndHeight(uint width, uint height)
		{
			this.gridWidth = width;
			this.gridHeight = height;
			this.gridCount = width * height;
			for(uint i = 0; i < _gridHeight; i ++)
			{
				for(uint j = 0; j < _gridWidth; j ++)
				{
					SpaceOneGridData grid = new SpaceOneGridData();
					grid.x = (int)j;
					grid.y = (int)i;
					grid.filled = false;
					grid.gridData = this;
					_grids.Add (grid);
				}
			}
		}

		/// <summary>
		/// Returns null outside the grid; for example (2, 1) on a width of 4 gives index 1 * 4 + 2
		/// = 6. The int casts truncate toward zero, so -0.5 becomes 0 and counts as inside.
		/// </summary>
		SpaceOneGridData gridAtPos(Vector2 pos)
		{
			int x = (int)pos.x;
			if(x < 0 || x > _gridWidth - 1)
			{
				return null;
			}
			int y = (int)pos.y;
			if(y < 0 || y > _gridHeight - 1)
			{
				return null;
			}
			int index = y * (int)gridWidth + x;
			// With a width or height of zero, the uint subtraction above wraps to its maximum and
			// lets any coordinate through; this list-size check is what still rejects it.
			if(index < 0 || index > _grids.Count - 1)
			{
				return null;
			}
			return _grids[index];
		}

		public void resetGrid()
		{
			if(isSpreading)
			{
				return;
			}
			// Clears the active cells, every fill flag and the seed, so the next startSpread
			// begins from an empty grid.
			_randomSeed = 0;
			_currentSpreadingGrids.Clear ();
			foreach(SpaceOneGridData grid in _grids)
			{
				grid.filled = false;
			}
		}

		public SpaceOneGridData startSpread(Vector3 pos)
		{
			if(isSpreading)
			{
				return null;
			}
			// The seed drives which neighbour is picked when a cell has several free ones, so
			// spreads from the same start can take different shapes.
			_randomSeed = (int)FloatConvert.toCCRandom01 (100);
			// The position must lie inside the grid: gridAtPos returns null otherwise and the next
			// line dereferences it. The Vector3 is converted to Vector2, so z is dropped.
			SpaceOneGridData startGrid = gridAtPos (pos);
			startGrid.filled = true;
			this._currentSpreadingGrids.Add (startGrid);
			this.isSpreading = true;
			return startGrid;
		}

		public List<SpaceOneGridData> spreadGrid()
		{
			List<SpaceOneGridData> spreadGrids = new List<SpaceOneGridData>();
			// Collects active cells to retire; it is applied only after the loop so removing them
			// does not shift indices during iteration.
			List<SpaceOneGridData> indexSet = new List<SpaceOneGridData>();
			List<SpaceOneGridData> allNeighbours = new List<SpaceOneGridData>();
			for(int i = 0; i < _currentSpreadingGrids.Count; i ++)
			{
				SpaceOneGridData grid = _currentSpreadingGrids[i];
				allNeighbours.Clear();
				foreach(Vector2 dir in _directions)
				{
					SpaceOneGridData neighbour = gridAtPos(new Vector2(grid.x, grid.y) + dir);
					if(neighbour == null || neighbour.filled)
					{
						continue;
					}
					allNeighbours.Add(neighbour);
				}
				// A cell with no free neighbour has nothing left to fill, so it is retired.
				if(allNeighbours.Count == 0)
				{
					if(!indexSet.Contains(grid))
					{
						indexSet.Add(grid);
					}
				}
				else if(allNeighbours.Count == 1)
				{
					// With a single free neighbour, that cell is filled and the parent is retired,
					// since filling it used up the parent's last free neighbour.
					SpaceOneGridData spreadGrid = allNeighbours[0];
					spreadGrid.filled = true;
					spreadGrids.Add(spreadGrid);
					if(!indexSet.Contains(grid))
					{
						indexSet.Add(grid);
					}
				}
				else
				{
					// With several free neighbours, the seed picks one and the parent stays
					// active. For example, seed 37 with 3 choices picks index 1; the seed then
					// becomes 38 for the next cell that has a choice.
					int index = _randomSeed % allNeighbours.Count;
					SpaceOneGridData spreadGrid = allNeighbours[index];
					spreadGrid.filled = true;
					spreadGrids.Add(spreadGrid);
					_randomSeed += 1;
				}
			}
			_currentSpreadingGrids.RemoveAll (delegate(SpaceOneGridData doneGrid) {
				return indexSet.Contains(doneGrid);
			});
			// Cells filled in this step become the active cells of the next step.
			_currentSpreadingGrids.AddRange (spreadGrids);
			// The spread ends once no active cell is left; isCompleteSpread reads this flag.
			if(_currentSpreadingGrids.Count == 0)
			{
				isSpreading = false;
			}
			return spreadGrids;
		}

		/// <summary>
		/// Element 0 holds the start cell, and each later element holds the cells filled in one
		/// step. If a spread is already running, the reset and start are skipped, element 0 is null
		/// and the loop just finishes the running spread.
		/// </summary>
		public List<List<SpaceOneGridData>> spreadPath(Vector2 pos)
		{
			List<List<SpaceOneGridData>> path = new List<List<SpaceOneGridData>> ();
			this.resetGrid ();
			SpaceOneGridData filledGrid = this.startSpread (pos);
			path.Add (new List<SpaceOneGridData> (){ filledGrid } );
			while(!isCompleteSpread())
			{
				List<SpaceOneGridData> stepFilledGrid = spreadGrid ();
				path.Add (stepFilledGrid);
			}
			return path;
		}

		public bool isCompleteSpread()
		{
			return !isSpreading;
		}

		bool isFilledAt(Vector2 pos)
		{
			SpaceOneGridData grid = gridAtPos (pos);
			return grid.filled;
		}
	}
}
