/*
 * Finds a free spot for a rectangle of a given size inside a search area that holds obstacle
 * rectangles. PlaceRectangle builds a Raster grid for the search area and marks obstacle cells in
 * it. Search then sends a breadth-first wave out from the start cell, and from every free cell it
 * reaches it tests whether the rectangle fits. If no spot is found, NextDirection picks another
 * direction and the search runs again on a fresh grid. The grid, start cell and current direction
 * are fields shared by all the private steps.
 */
using System.Collections;
using System.Drawing;
using System;
using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	/// <summary>
	///  class to be able to autoplace bit chart objects
	/// </summary>
	internal class Autoplace
	{

		#region Raster

		/// <summary>
		/// One cell per unit of the search area, indexed [x, y] from the area's top-left corner.
		/// </summary>
		private class Raster
		{
			/// <summary>
			/// Occupied is what TestPosition rejects. CanVisit is what EnqueueNextPoints may spread
			/// into. Obstacle cells are part of both, so the wave passes through obstacles but a
			/// rectangle never covers one.
			/// </summary>
			[Flags]public enum State
			{
				None			= 0x0000,
				Free			= 0x0001,
				ToVisit			= 0x0002,
				Obstacle		= 0x0004,
				ObstacleVisited = 0x0008,
				Visited			= 0x0010,
				Overflow		= 0x0020,
				Occupied		= Obstacle|ObstacleVisited|Overflow,
				CanVisit		= Free|Obstacle
			}
				
			private State [,] m_Points;
			public Raster(Rectangle rect, IList<Rectangle> obstacles)
			{
				m_Points = new State [rect.Width, rect.Height];
				for (int i = 0; i < m_Points.GetLength(0); ++i)
				{
					for (int j = 0; j < m_Points.GetLength(1); ++j)
					{
						m_Points[i, j] = State.Free;
					}
				}

				// Obstacles are shifted into grid coordinates and clipped to the grid. Example:
				// area at (100,50) sized 40x30 and obstacle (130,40,20,20) give iMax 50, cut to
				// 40, and jMax 10. Rows from -10 to -1 are skipped, so cells x 30..39, y 0..9 are
				// marked.
				foreach(Rectangle rectObstacle in obstacles)
				{
					int iMax = rectObstacle.Right - rect.X;
					int jMax = rectObstacle.Bottom - rect.Y;

					if(iMax > m_Points.GetLength(0))
					{
						iMax = m_Points.GetLength(0);
					}
					if(jMax > m_Points.GetLength(1))
					{
						jMax = m_Points.GetLength(1);
					}
					for (int i = rectObstacle.X - rect.X; i < iMax; ++i)
					{
						if(i >= 0 && i < m_Points.GetLength(0))
						{
							for (int j = rectObstacle.Y - rect.Y; j < jMax; ++j)
							{
								if(j >= 0 && j < m_Points.GetLength(1))
								{
									m_Points[i, j] = State.Obstacle;
								}
							}
						}
					}
				}
			}


			/// <summary>
			/// A point outside the grid reads as Overflow, which is part of Occupied, so a
			/// candidate that sticks out of the search area is rejected.
			/// </summary>
			public State GetState(Point pt)
			{
				if((pt.X >= 0) && (pt.Y >= 0)
					&& (pt.X < m_Points.GetLength(0)) && (pt.Y < m_Points.GetLength(1)))
				{
					return m_Points[pt.X, pt.Y];
				}
				return State.Overflow;
			}
			
			public State GetState(int x, int y)
			{
				if((x >= 0) && (y >= 0) 
					&& (x < m_Points.GetLength(0)) && (y < m_Points.GetLength(1)))
				{
					return m_Points[x, y];
				}
				return State.Overflow;
			}
			
			/// <summary>
			/// Writes outside the grid are ignored.
			/// </summary>
			public void SetState(Point pt, State state)
			{
				if((pt.X >= 0) && (pt.Y >= 0)
					&& (pt.X < m_Points.GetLength(0)) && (pt.Y < m_Points.GetLength(1)))
					
				{
					m_Points[pt.X, pt.Y] = state;
				}
			}
			
			public void SetState(int x, int y, State state)
			{
				if((x >= 0) && (y >= 0) 
					&& (x < m_Points.GetLength(0)) && (y < m_Points.GetLength(1)))
			
				{
					m_Points[x, y] = state;
				}
			}

		}

		#endregion
		
		/// <summary>
		/// Up lowers Y and Down raises it, as GetNextPoints steps.
		/// </summary>
		public enum Direction
		{
			Right, Left, Up, Down, DownRight, DownLeft, UpRight, UpLeft
		}

		#region Internal methods
		/// <summary>
		/// Must be assigned before AddObstacles or PlaceRectangle is called, because the field
		/// starts unset.
		/// </summary>
		public IList<Rectangle> Obstacles
		{
			get 
			{
				return m_Obstacles;
			}
			set
			{
				m_Obstacles = value;
			}
		}
		public Autoplace()
		{
			m_Raster = null;
		}

		public void AddObstacles(Rectangle rect)
		{
			m_Obstacles.Add(rect);
		}

		/// <summary>
		/// The start is converted to grid coordinates. The location it returns stays relative to
		/// searchRect's top-left corner and is (-1,-1) when nothing fits.
		/// </summary>
		public bool PlaceRectangle(Point start, Size size, Rectangle searchRect, Direction direction, out Point location)
		{
			int redirectionCount = 0;
			m_Direction = direction;
			m_Raster = new Raster(searchRect, m_Obstacles);
			m_Start = new Point(start.X - searchRect.X , start.Y - searchRect.Y);
					
			bool retVal = Search(size, out location);
			// A new grid is built each time because Search overwrites cell states. Starting from
			// Right, the directions tried are Right, Down, Up, Left, so there are at most four
			// searches.
			while(NextDirection(ref redirectionCount) && !retVal)
			{
				m_Raster = new Raster(searchRect, m_Obstacles);
				retVal = Search(size, out location);
			}
			return retVal;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Breadth-first flood, so the first cell that fits is one of the fewest steps from the
		/// start.
		/// </summary>
		private bool Search(Size size, out Point pt)
		{
			bool found = false;
			pt = new Point(-1, -1);
			Queue<Point> start = new Queue<Point>();
			EnqueueFirstPoint(start);

			while(start.Count > 0)
			{
				Point act = start.Dequeue();
				// Only free cells reached by the wave are used as anchors. ObstacleVisited cells
				// just pass the wave on.
				if(m_Raster.GetState(act) == Raster.State.ToVisit)
				{
					Point test = GetTestPoint(act, size);
					if(TestPosition(test, size))
					{
						pt = test;
						found = true;
						break;
					}
					else
					{
						m_Raster.SetState(act, Raster.State.Visited);
					}
				}
				// Every cell is queued at most once, because enqueuing moves it out of Free or
				// Obstacle, which are the only states CanVisit accepts.
				EnqueueNextPoints(act, start);
			}

			return found;
		}

		/// <summary>
		/// If the start cell is free, it becomes the only seed. Otherwise the wave is expanded from
		/// the start, and free cells are dequeued and expanded further until the first cell in
		/// another state. The cells left in the queue become the seeds.
		/// </summary>
		private void EnqueueFirstPoint(Queue<Point> start)
		{
			if (m_Raster.GetState(m_Start) == Raster.State.Free)
			{
				start.Enqueue(m_Start);
				m_Raster.SetState(m_Start, Raster.State.ToVisit);
			}
			else
			{
				Point act = m_Start;
				EnqueueNextPoints(act, start);

				while(start.Count > 0)
				{
					act = start.Dequeue();
					if (m_Raster.GetState(act) != Raster.State.ToVisit)
					{
						break;
					}
					EnqueueNextPoints(act, start);
				}
			}
		}

		private void EnqueueNextPoints(Point act, Queue<Point> start)
		{
			Point [] pt = GetNextPoints(act);
			if (pt == null)
			{
				return;
			}

			// Exactly three neighbours, taken from GetNextPoints. A null array (an unlisted
			// direction) adds nothing.
			for(int i = 0; i < 3; ++i)
			{
				Raster.State s = m_Raster.GetState(pt[i]);

				if((s & (Raster.State.CanVisit)) != 0)
				{
					if (s == Raster.State.Free)
					{
						m_Raster.SetState(pt[i], Raster.State.ToVisit);
					}
					else if(s == Raster.State.Obstacle)
					{
						m_Raster.SetState(pt[i], Raster.State.ObstacleVisited);
					}
					start.Enqueue(pt[i]);
				}

			}
		}

		/// <summary>
		/// Returns one step forward plus two sideways (or, for diagonals, the diagonal and two axis
		/// steps), never backward. The wave can only move away from the start in the chosen
		/// direction.
		/// </summary>
		private Point [] GetNextPoints(Point act)
		{
			Point [] retPt = new Point[3];
			retPt[0] = act;
			retPt[1] = act;
			retPt[2] = act;

			switch(m_Direction)
			{
				case Direction.Right:
					++retPt[0].X;
					--retPt[1].Y;
					++retPt[2].Y;
					break;
				case Direction.Left:
					--retPt[0].X;
					--retPt[1].Y;
					++retPt[2].Y;
					break;
				case Direction.Down:
					++retPt[0].Y;
					--retPt[1].X;
					++retPt[2].X;
					break;
				case Direction.Up:
					--retPt[0].Y;
					--retPt[1].X;
					++retPt[2].X;
					break;
				case Direction.UpLeft:
					--retPt[0].X;
					--retPt[0].Y;
					--retPt[1].Y;
					--retPt[2].X;
					break;
				case Direction.UpRight:
					++retPt[0].X;
					--retPt[0].Y;
					--retPt[1].Y;
					++retPt[2].X;
					break;
				case Direction.DownLeft:
					--retPt[0].X;
					++retPt[0].Y;
					++retPt[1].Y;
					--retPt[2].X;
					break;
				case Direction.DownRight:
					++retPt[0].X;
					++retPt[0].Y;
					++retPt[1].Y;
					++retPt[2].X;
					break;
				default:
					System.Windows.Forms.MessageBox.Show("Direction not supported");
					retPt = null;
					break;
			}

			return retPt;
		}

		/// <summary>
		/// Turns the reached cell into the top-left of a candidate, so the rectangle grows away
		/// from the start. Example: Left with width 10 at x 20 gives x 11, covering 11..20. Up and
		/// Down centre it horizontally; Right and Left centre it vertically.
		/// </summary>
		private Point GetTestPoint(Point act, Size size)
		{
			Point retPt = act;

			switch(m_Direction)
			{
				case Direction.Right:
					// Example: height 6 at y 3 gives 0. With the start at y 2 that is clamped to
					// 2, so for Right the rectangle's top is never above the start row.
					retPt.Y -= size.Height / 2;
					if(retPt.Y < m_Start.Y)
						retPt.Y = m_Start.Y;
					break;
				case Direction.Left:
					retPt.X -= size.Width - 1;
					retPt.Y -= size.Height / 2;
					break;
				case Direction.Down:
					retPt.X -= size.Width / 2;
					break;
				case Direction.Up:
					retPt.Y -= size.Height - 1;
					retPt.X -= size.Width / 2;
					break;
				case Direction.UpLeft:
					retPt.X -= size.Width - 1;
					retPt.Y -= size.Height - 1;
					break;
				case Direction.UpRight:
					retPt.Y -= size.Height - 1;
					break;
				case Direction.DownLeft:
					retPt.X -= size.Width - 1;
					break;
				case Direction.DownRight:
					break;
				default:
					System.Windows.Forms.MessageBox.Show("Direction not supported");
					break;
			}
			return retPt;

		}

		/// <summary>
		/// Scans every cell of the candidate and stops at the first Occupied one. Visited and
		/// ToVisit cells count as free. A zero width or height always fits.
		/// </summary>
		private bool TestPosition(Point act, Size size)
		{
			int xMax, yMax;
			bool canFit = true;
			xMax = act.X + size.Width;
			yMax = act.Y + size.Height;
			for (int y = act.Y; y < yMax; ++y)
			{
				for (int x = act.X; x < xMax; ++x)
				{
					if ((m_Raster.GetState(x, y) & Raster.State.Occupied) != 0)
					{
						canFit = false;
						break;
					}
				}
				if(!canFit)
					break;
			}
			return canFit;
		}

		/// <summary>
		/// The switch reads the direction set by the previous call, so the order comes from
		/// chaining. For example, UpRight goes to DownRight, then UpLeft, then DownLeft. The inner
		/// defaults are not reached, because the counter is always 1..3 there.
		/// </summary>
		private bool NextDirection(ref int redirections)
		{
			bool success = true;

			// After three redirections there are no further directions, and false ends the loop in
			// PlaceRectangle.
			if(redirections > 2)
			{
				return false;
			}
			// redirect to an allowed direction:

			++redirections;

			switch(m_Direction)
			{
				case Direction.Right:
					switch (redirections)
					{
						case 1: m_Direction = Direction.Down;
							break;
						case 2: m_Direction = Direction.Left;
							break;
						case 3: m_Direction = Direction.Up;
							break;
						default:
							throw new EsArgumentException (true, EditorErrorIds.Editor.Cfc, "Autoplace", "NextDirection", "1");
					}
					break;
				case Direction.Left:
					switch (redirections)
					{
						case 1: m_Direction = Direction.Up;
							break;
						case 2: m_Direction = Direction.Right;
							break;
						case 3: m_Direction = Direction.Down;
							break;
						default:
							throw new EsArgumentException (true, EditorErrorIds.Editor.Cfc, "Autoplace", "NextDirection", "2");
					}
					break;
				case Direction.Down:
					switch (redirections)
					{
						case 1: m_Direction = Direction.Left;
							break;
						case 2: m_Direction = Direction.Up;
							break;
						case 3: m_Direction = Direction.Right;
							break;
						default:
							throw new EsArgumentException (true, EditorErrorIds.Editor.Cfc, "Autoplace", "NextDirection", "3");
					}
					break;
				case Direction.Up:
					switch (redirections)
					{
						case 1: m_Direction = Direction.Right;
							break;
						case 2: m_Direction = Direction.Down;
							break;
						case 3: m_Direction = Direction.Left;
							break;
						default:
							throw new EsArgumentException (true, EditorErrorIds.Editor.Cfc, "Autoplace", "NextDirection", "4");
					}
					break;
				case Direction.UpRight:
					switch (redirections)
					{
						case 1: m_Direction = Direction.DownRight;
							break;
						case 2: m_Direction = Direction.DownLeft;
							break;
						case 3: m_Direction = Direction.UpLeft;
							break;
						default:
							throw new EsArgumentException (true, EditorErrorIds.Editor.Cfc, "Autoplace", "NextDirection", "5");
					}
					break;
				case Direction.DownLeft:
					switch (redirections)
					{
						case 1: m_Direction = Direction.UpLeft;
							break;
						case 2: m_Direction = Direction.UpRight;
							break;
						case 3: m_Direction = Direction.DownRight;
							break;
						default:
							throw new EsArgumentException (true, EditorErrorIds.Editor.Cfc, "Autoplace", "NextDirection", "6");
					}
					break;
				case Direction.DownRight:
					switch (redirections)
					{
						case 1: m_Direction = Direction.DownLeft;
							break;
						case 2: m_Direction = Direction.UpLeft;
							break;
						case 3: m_Direction = Direction.UpRight;
							break;
						default:
							throw new EsArgumentException (true, EditorErrorIds.Editor.Cfc, "Autoplace", "NextDirection", "7");
					}
					break;
				case Direction.UpLeft:
					switch (redirections)
					{
						case 1: m_Direction = Direction.UpRight;
							break;
						case 2: m_Direction = Direction.DownRight;
							break;
						case 3: m_Direction = Direction.DownLeft;
							break;
						default:
							throw new EsArgumentException (true, EditorErrorIds.Editor.Cfc, "Autoplace", "NextDirection", "8");
					}
					break;
				default:
					throw new EsArgumentException (true, EditorErrorIds.Editor.Cfc, "Autoplace", "NextDirection", "9");
			}
			return success;
		}
		#endregion

		#region Private variables

		private IList<Rectangle> m_Obstacles;
		private	Raster m_Raster;
		/// <summary>
		/// The start point in grid coordinates. The Right clamp in GetTestPoint also reads it.
		/// </summary>
		private Point m_Start;
		private Direction m_Direction;

		#endregion
	}//class Autoplace
}//namespace Siemens.Welrator.FunctionCharts.EditorKernel
