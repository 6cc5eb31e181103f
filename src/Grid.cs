/*
 * Holds the 8x8 board of Food cells, indexed [row, column], with a matching grid of CellView
 * underlays, and runs the cell-level rules: filling, flood-fill eating, refilling gaps and the
 * powerup effects. SetupGrid must run after construction and before anything reads possibleFoods
 * or foods, because most methods assume every slot holds a Food. Eating starts in SetupEating,
 * which flags a connected region under one wave id. As foods finish, FoodGone checks whether the
 * whole wave is gone and calls one of the four Move methods, which slide remaining foods into the
 * gaps or generate new ones from GetRandomFood. Powerups change food types and states in place and
 * leave timing to each food's tsm, while bombs queue their squadrons so Update can later turn
 * hidden cells into gaps; board.posts[0..3] are the top, right, bottom and left sides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

/// <summary>
/// Foods are added to shaker rather than directly to this view, so whatever is applied to shaker
/// reaches the foods but not the underlays added in the constructor.
/// </summary>
public class Grid : GUIView
{
	//////////////////// CONSTANTS ////////////////////
	public const int GRID_WIDTH = 256;
	/// <summary>
	/// These size the frame only; the 8x8 cell count is written out as a literal in every loop
	/// below, not derived from these values.
	/// </summary>
	public const int GRID_HEIGHT = 256;
	/// <summary>
	/// In GetRandomFood, a border cell whose roll falls below this takes its post's type. With
	/// ADJACENT_MATCH at 0.7, every neighbour copy made on a border cell is therefore replaced by
	/// the post type.
	/// </summary>
	public const float POST_MATCH_CHANCE = 0.85f;
	public const float ADJACENT_MATCH = 0.7f;
	/// <summary>
	/// Used for the intro fill; because it is above POST_MATCH_CHANCE, border rolls between 0.85
	/// and 0.9 keep the copied neighbour type.
	/// </summary>
	public const float INTRO_MATCH = 0.9f;
	
	/// <summary>
	/// Stagger between refills within one column or row: the first refilled cell starts at 0 s, the
	/// second at 0.125 s, the third at 0.25 s.
	/// </summary>
	public const float FOOD_DROP_DELAY = 0.125f;
	public const float SHUFFLE_DELAY = 0.175f;
	
	//////////////////// STATIC MEMBERS ////////////////////
	public static Vector2 CENTRE;
	
	//////////////////// MEMBERS ////////////////////
	public Board board;
	/// <summary>
	/// Indexed [row, column]; after SetupGrid every slot holds a Food, and most scans below
	/// dereference slots without a null check.
	/// </summary>
	public Food[,] foods;
	/// <summary>
	/// Same [row, column] indexing as foods; filled once in the constructor and not replaced by
	/// SetupGrid.
	/// </summary>
	public CellView[,] underlays;
	
	/// <summary>
	/// Set by SetupGrid. GetRandomFoodType indexes it, and the tornado, snowball and bridge
	/// dictionaries are keyed by it, so a food type outside this array fails those dictionary
	/// lookups.
	/// </summary>
	public FoodType[] possibleFoods;
	/// <summary>
	/// FTTime timestamp seeded at construction; snowball and shuffle move it 6.5 s into the past
	/// for the GOLDER badge.
	/// </summary>
	public float lastGold;
	
	/// <summary>
	/// The last squadron copy created by PowerupBomb, not the grid cell it stood in for.
	/// </summary>
	public Food lastBomb;
	
	/// <summary>
	/// Built from the grid's frame; SetupGrid adds every food to it, and bomb and tornado shake it.
	/// </summary>
	public WidgetShaker shaker;
	
	//////////////////// CONSTRUCTOR ////////////////////
	
	public Grid() : this(null)
	{
	}
	
	/// <summary>
	/// Builds the fixed layout: frame, empty 8x8 arrays, shaker and the 64 underlays. Foods stay
	/// null until SetupGrid runs.
	/// </summary>
	public Grid(Board _board) : base()
	{
		board = _board;
		
		// Offset by HEADING_FONT, the same unit used for cell spacing; GetClosestPost and
		// GetClosestQuadrantPost add this Origin back to compare cell positions with post origins.
		Frame = new Rect(Const.HEADING_FONT, Const.HEADING_FONT, GRID_WIDTH, GRID_HEIGHT);
		
		//////////////////// FOODS ////////////////////
		foods = new Food[8, 8];
		
		//////////////////// UNDERLAYS ////////////////////
		underlays = new CellView[8, 8];
		
		// Takes the frame as it is at this point, after Frame was set.
		shaker = new WidgetShaker(Frame);
		
		//////////////////// PRESETS ////////////////////
		lastGold = FTTime.time;
		
		// Subviews drawn outside the frame are not clipped.
		ClipSubviews = false;
		
		// Init runs once per grid here, while SetupPowerups runs again on every SetupGrid call.
		PowerUpper.Init();
		
		//////////////////// UNDERLAYS ////////////////////
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				// CellView gets (row, column), while its Origin is (column, row) scaled, because x
				// runs along columns and y down rows.
				CellView underlay = new CellView(true, false, new Vector2(r, c));
				underlay.Origin = new Vector2(c * Const.HEADING_FONT, r * Const.HEADING_FONT);
				
				underlays[r, c] = underlay;
				AddSubview(underlay);
			}
		}
	}
	
	/// <summary>
	/// Fills the board in two passes. The first pass gives every slot a plain random type so the
	/// second pass can call GetRandomFood, which reads the neighbours above and below a cell and,
	/// through NoMatches, every border cell, without meeting a null.
	/// </summary>
	public void SetupGrid(FoodType[] _possibleFoods)
	{
		//////////////////// DETERMINE POSSIBLES ////////////////////
		possibleFoods = _possibleFoods;
		
		//////////////////// POWERUP DETERMINING ////////////////////
		PowerUpper.SetupPowerups();
		
		//////////////////// GRID HITMAPPING ////////////////////
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				// On a repeat call, old foods are detached before being replaced.
				if(foods[r, c] != null)
				{
					foods[r, c].RemoveFromSuperview();
					foods[r, c] = null;
				}
				// Placeholder cell; it is overwritten in the next loop and is not added to any
				// view here.
				foods[r, c] = new Food(this, GetRandomFoodType(), Dir.NONE, r, c);
			}
		}
		
		//////////////////// INTRO ANIMATION ////////////////////
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				// Row-major order means the row above and the cell to the left already hold final
				// intro foods, while cells below and to the right still hold placeholders.
				FoodType type = GetRandomFood(r, c, INTRO_MATCH);
				foods[r, c] = new Food(this, type, Dir.NONE, r, c);
				
				shaker.AddSubview(foods[r, c]);
			}
		}
		
		// GOLDER badge: three random picks become gold, and nothing stops the same cell being
		// picked twice, so one to three distinct cells may end up gold.
		if(FTModel.Player.badge == BadgeType.GOLDER)
		{
			for(int i = 0; i < 3; i++)
			{
				Food gold = foods[Util.GetRand(8), Util.GetRand(8)];
				gold.MakeGold();
				gold.ReloadImage();
			}
		}
		
		// The shaker is added after the underlays that the constructor added.
		AddSubview(shaker);
	}
	
	/// <summary>
	/// Sets every food BEING_EATEN with a wait that grows toward the centre. Each pass covers the
	/// whole remaining inner rectangle, so a cell keeps the pause of the last pass that reached it:
	/// outer ring 0 s, next 0.25 s, next 0.5 s, central 2x2 0.75 s. Bounds go (0,8), (1,7), (2,6),
	/// (3,5), and then (4,4) ends the loop.
	/// </summary>
	public void DisposeGrid()
	{
		//////////////////// FOODS ////////////////////
		Food food = null;
		int row_b = 0;
		int row_e = 8;
		
		int col_b = 0;
		int col_e = 8;
		
		float pause = 0f;
		
		while(true)
		{
			for(int r = row_b; r < row_e; r++) // rows
			{
				for(int c = col_b; c < col_e; c++) // columns
				{
					food = foods[r, c];
					food.direction = Dir.NONE;
					
					// Cancelling first is what lets an inner cell's shorter wait from an earlier
					// pass be replaced by this pass's longer one.
					food.image.Tweener.CancelTweens();
					food.image.Tweener.Wait(pause);
					
					food.tsm.State = FoodState.BEING_EATEN;
				}
			}
			
			row_b++;
			row_e--;
			col_b++;
			col_e--;
			pause += 0.25f;
			
			if(row_b >= row_e && col_b >= col_e)
				break;
		}
	}
	
	public bool AllFoodsIdle()
	{
		return AllFoodsIdle(false);
	}
	
	/// <summary>
	/// True only when every cell is DEFAULT. It returns at the first busy cell, so with print on,
	/// only cells up to that one are logged.
	/// </summary>
	public bool AllFoodsIdle(bool print)
	{
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				if(print)
					Debug.Log("" + foods[r, c]);
				
				if(foods[r, c].tsm.State != FoodState.DEFAULT)
					return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Looser than AllFoodsIdle: only SLIDING counts as moving, so ALMOST_SLID, FLAGGED or
	/// BEING_EATEN cells still pass.
	/// </summary>
	public bool AllFoodsStanding()
	{
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				if(foods[r, c].tsm.State == FoodState.SLIDING)
					return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// True once all 64 foods are GONE; a single other state returns false.
	/// </summary>
	public bool OutroDone()
	{
		//////////////////// FOODS ////////////////////
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				if(foods[r, c].tsm.State != FoodState.GONE)
					return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Breadth-first flood fill from the given cell over orthogonal neighbours of the same type
	/// that are Edible, tagging each with the wave id and its parent cell in previousLink. Returns
	/// the flagged cells as (row, column) vectors in visit order. Gold foods are numbered 1, 2,
	/// 3... in dequeue order and the rest reset to 0; for example, gold foods dequeued second and
	/// fifth get 1 and 2.
	/// </summary>
	public List<Vector2> SetupEating(int wave, Dir orientation, int row, int column)
	{
		// The swipe direction comes first among the neighbours, so the search spreads that way
		// before going sideways and backwards, which fixes the gold numbering and the link order.
		Dir[] directions = GetRelativeDirections(orientation);
		
		Food food = null;
		Queue foodPath = new Queue();
		List<Vector2> flaggedFoods = new List<Vector2>();
		
		int goldProgress = 0;
		
		// The start cell is flagged with Util.NEGATIVE_VECTOR as its parent, and its own edibility
		// is not tested.
		AddWaveNode(foodPath, flaggedFoods, wave, row, column, Util.NEGATIVE_VECTOR);
		
		while(foodPath.Count > 0)
		{
			food = foodPath.Dequeue() as Food; // get food node
			
			if(food.gold)
			{
				goldProgress++;
				food.goldNumber = goldProgress;
			}
			else
			{
				food.goldNumber = 0;
			}
			
			CheckAdjacentNodes(foodPath, flaggedFoods, wave, directions, food);
		}
		
		return flaggedFoods;
	}
	
	/// <summary>
	/// Returns the orientation first, then its two perpendiculars, then the opposite side last; any
	/// other Dir value yields null.
	/// </summary>
	public Dir[] GetRelativeDirections(Dir orientation)
	{
		switch(orientation)
		{
			case (Dir.LEFT):
				return new Dir[] { Dir.LEFT, Dir.UP, Dir.DOWN, Dir.RIGHT };
			
			case (Dir.UP):
				return new Dir[] { Dir.UP, Dir.LEFT, Dir.RIGHT, Dir.DOWN };
			
			case (Dir.RIGHT):
				return new Dir[] { Dir.RIGHT, Dir.UP, Dir.DOWN, Dir.LEFT };
			
			case (Dir.DOWN):
				return new Dir[] { Dir.DOWN, Dir.LEFT, Dir.RIGHT, Dir.UP };
		}
		
		return null;
	}
	
	/// <summary>
	/// Flagging happens when a food is enqueued, so a second neighbour that reaches it later sees
	/// FLAGGED before Edible() is tested.
	/// </summary>
	public void AddWaveNode(Queue foodPath, List<Vector2> flaggedFoods, int wave, int row, int column, Vector2 parent)
	{
		foods[row, column].tsm.State = FoodState.FLAGGED; // flag food b/c added
		foods[row, column].wave = wave; // assign wave
		foods[row, column].previousLink = parent; // assign parent
		
		foodPath.Enqueue(foods[row, column]); // add food
		flaggedFoods.Add(new Vector2(row, column)); // add row and column of food
	}
	
	/// <summary>
	/// Only neighbours that are Edible and share node's type join the wave, and each records node
	/// as its parent.
	/// </summary>
	public void CheckAdjacentNodes(Queue foodPath, List<Vector2> flaggedFoods, int wave, Dir[] checks, Food node)
	{
		List<Food> adjacents = GetAdjacentFoods(node, checks);
		
		foreach(Food adjacent in adjacents)
		{
			if(adjacent.Edible() && adjacent.type == node.type)
			{
				AddWaveNode(foodPath, flaggedFoods, wave, adjacent.row, adjacent.column, new Vector2(node.row, node.column));
			}
		}
	}
	
	/// <summary>
	/// Returns the neighbour one step toward side, or null off the board; UP is row - 1 because row
	/// 0 is the top row, as in GetPost.
	/// </summary>
	public Food GetAdjacentFood(Food food, Dir side)
	{
		Food adjacent = null;
		int _row = 0, _column = 0;
		
		switch(side)
		{
			case (Dir.UP):
				_row = food.row - 1;
				_column = food.column;
				break;
			
			case (Dir.RIGHT):
				_row = food.row;
				_column = food.column + 1;
				break;
			
			case (Dir.DOWN):
				_row = food.row + 1;
				_column = food.column;
				break;
			
			case (Dir.LEFT):
				_row = food.row;
				_column = food.column - 1;
				break;
		}
		
		if(_row >= 0 && _row < 8 && _column >= 0 && _column < 8)
		{
			adjacent = foods[_row, _column];
		}
		
		return adjacent;
	}
	
	/// <summary>
	/// All four sides, in up, right, down, left order.
	/// </summary>
	public List<Food> GetAdjacentFoods(Food food)
	{
		return GetAdjacentFoods(food, new Dir[] { Dir.UP, Dir.RIGHT, Dir.DOWN, Dir.LEFT });
	}
	
	/// <summary>
	/// Reads exactly checks[0..3], so the array needs at least four entries. Off-board sides are
	/// dropped, leaving two neighbours at a corner and three on an edge.
	/// </summary>
	public List<Food> GetAdjacentFoods(Food food, Dir[] checks)
	{
		int c = 0;
		List<Food> adjacentFoods = new List<Food>();
		
		for(; c < 4; c++)
		{
			Food adjacent = GetAdjacentFood(food, checks[c]);
			
			if(adjacent != null)
			{
				adjacentFoods.Add(adjacent);
			}
		}
		
		return adjacentFoods;
	}
	
	/// <summary>
	/// A cell belongs to the current refill if it is in that wave, has wave -1 (as bombed cells
	/// do), or its wave is no longer registered on the board.
	/// </summary>
	public bool FoodWaveMatch(int targetWave, int currentWave)
	{
		return targetWave == currentWave || targetWave == -1 || board.GetWave(targetWave) == null;
	}
	
	/// <summary>
	/// Returns false only when the food's wave is registered, the food is not a powerup, and some
	/// cell of that wave is not yet GONE; powerups and wave -1 return true without a scan.
	/// </summary>
	public bool AllWaveFoodGone(Food food)
	{
		Food grid_food = null;
		
		if(board.GetWave(food.wave) != null && food.type != FoodType.POWERUP && food.wave != -1)
		{
			for(int r = 0; r < 8; r++) // rows
			{
				for(int c = 0; c < 8; c++) // columns
				{
					grid_food = foods[r, c];
					
					if(grid_food.wave == food.wave && grid_food.tsm.State != FoodState.GONE)
						return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// The expression ends in || true, so every call returns true whatever the squadron state.
	/// </summary>
	public bool AllSquadronFoodGone(Food food)
	{
		Squadron squadron = board.GetSquadron(food.squadron);
		
		return (squadron != null && !squadron.IsFinished()) || true;
	}
	
	/// <summary>
	/// Once the food's whole wave is gone, picks the refill direction and runs the matching Move
	/// over that wave id. Powerups use their own direction, wave foods refill opposite to the
	/// wave's direction (a LEFT wave refills with MoveRight), and otherwise the food's direction is
	/// used; NONE moves nothing.
	/// </summary>
	public void FoodGone(Food food)
	{
		if(AllWaveFoodGone(food) && AllSquadronFoodGone(food))
		{
			Wave wave = board.GetWave(food.wave);
			Dir dir = food.direction;
			
			{
				if(food.type == FoodType.POWERUP)
				{
					dir = food.direction;
				}
				else if(wave != null)
				{
					dir = Util.GetOppositeDir(wave.direction);
				}
				
				switch(dir)
				{
					case (Dir.UP):
						MoveUp(food.wave);
						break;
					
					case (Dir.DOWN):
						MoveDown(food.wave);
						break;
					
					case (Dir.LEFT):
						MoveLeft(food.wave);
						break;
					
					case (Dir.RIGHT):
						MoveRight(food.wave);
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Scans each column top to bottom, and each GONE cell of this refill pulls its replacement
	/// from below. The inner walk skips matching gaps, takes the first food already sliding up as a
	/// pull source or the first Edible food as a copy source, and any other food blocks it.
	/// Example: gaps at rows 2 and 3 with an edible food at row 4 give blanks 2, so row 2 copies
	/// row 4 moving UP.
	/// </summary>
	public void MoveUp(int wave)
	{
		Food food = null;
		Food next = null;
		
		for(int c = 0; c < 8; c++) // columns
		{
			int r = 0; // starting row
			
			int spots = 0;
			float delay = 0;
			int _row = 0;
			
			for(; r < 8; r++) // rows
			{
				food = foods[r, c];
				
				if(food.tsm.State == FoodState.GONE && FoodWaveMatch(food.wave, wave) && AllSquadronFoodGone(food))
				{
					int move = r + 1; // food to move, start one row in
					int blanks = 0;
					
					bool check = true;
					bool pull = false;
					bool slide = false;
					
					// check goes false on the first non-gap cell, which ends the walk after move
					// is incremented once more.
					for(; move < 8 && check != false; move++)
					{
						next = foods[move, c];
						
						if(next.tsm.State == FoodState.GONE && FoodWaveMatch(next.wave, wave) && AllSquadronFoodGone(next))
						{
							blanks++;
							continue;
						}
						else if((next.tsm.State == FoodState.SLIDING || next.tsm.State == FoodState.ALMOST_SLID) && next.direction == Dir.UP)
						{
							{
								// A food still sliding up in this column becomes the source, and
								// ExtendSlide is used for it below instead of CopyFood.
								blanks++;
								check = false;
								pull = true;
								slide = true;
								continue;
							}
						}
						
						{
							// A food that is not Edible stops the search with no source, which
							// leads to generation below.
							if(next.Edible())
							{
								blanks++;
								check = false;
								slide = true;
							}
							else
							{
								check = false;
							}
						}
					}
					
					// Generate when the walk left the board still searching, or when it stopped on
					// a blocker. Example: a gap at row 6 with row 7 also a gap ends with move 8
					// and check true, so row 6 gets a new food; a walk that ended on an edible
					// food at row 7 also has move 8 but check false, so it copies instead.
					if((move >= 8 && check != false) || (!slide && !check))
					{
						slide = true;
						_row = -1;
					}
					else
					{
						// blanks counts the skipped gaps plus the source cell, so r + blanks is
						// the source row.
						_row = r + blanks;
					}
					
					if(slide)
					{
						if(_row < 0)
							food.GenerateFood(GetRandomFood(r, c), delay);
						else if(pull)
							food.ExtendSlide(foods[_row, c], Dir.UP);
						else
							food.CopyFood(foods[_row, c], delay, Dir.UP);
						
						spots++;
						// ExtendSlide takes no delay, but it still advances the count for the next
						// cell in the column.
						delay = spots * FOOD_DROP_DELAY;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Mirror of MoveUp along rows: scans each row left to right and pulls replacements from the
	/// right, moving LEFT.
	/// </summary>
	public void MoveLeft(int wave)
	{
		Food food = null;
		Food next = null;
		
		for(int r = 0; r < 8; r++) // rows
		{
			int c = 0; // starting column
			
			int spots = 0;
			float delay = 0;
			int _column = 0;
			
			for(; c < 8; c++) // columns
			{
				food = foods[r, c];
				
				if(food.tsm.State == FoodState.GONE && FoodWaveMatch(food.wave, wave) && AllSquadronFoodGone(food))
				{
					int move = c + 1; // food to move, start one column in
					int blanks = 0;
					
					bool check = true;
					bool pull = false;
					bool slide = false;
					
					for(; move < 8 && check != false; move++)
					{
						next = foods[r, move];
						
						if(next.tsm.State == FoodState.GONE && FoodWaveMatch(next.wave, wave) && AllSquadronFoodGone(next))
						{
							blanks++;
							continue;
						}
						else if((next.tsm.State == FoodState.SLIDING || next.tsm.State == FoodState.ALMOST_SLID) && next.direction == Dir.LEFT)
						{
							{
								blanks++;
								check = false;
								pull = true;
								slide = true;
								continue;
							}
						}
						
						{
							if(next.Edible())
							{
								blanks++;
								check = false;
								slide = true;
							}
							else
							{
								check = false;
							}
						}
					}
					
					if((move >= 8 && check != false) || (!slide && !check))
					{
						slide = true;
						_column = -1;
					}
					else
					{
						_column = c + blanks;
					}
					
					if(slide)
					{
						if(_column < 0)
							food.GenerateFood(GetRandomFood(r, c), delay);
						else if(pull)
							food.ExtendSlide(foods[r, _column], Dir.LEFT);
						else
							food.CopyFood(foods[r, _column], delay, Dir.LEFT);
						
						spots++;
						delay = spots * FOOD_DROP_DELAY;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Mirror of MoveUp: scans each column bottom to top and pulls from above, moving DOWN. Update
	/// calls it with wave -1, which FoodWaveMatch accepts for bombed gaps and gaps whose wave is
	/// unregistered.
	/// </summary>
	public void MoveDown(int wave)
	{
		Food food = null;
		Food next = null;
		
		for(int c = 0; c < 8; c++) // columns
		{
			int r = 7; // start on bottom row then work up
			
			int spots = 0;
			float delay = 0;
			int _row = 0;
			
			for(; r >= 0; r--) // rows
			{
				food = foods[r, c];
				
				if(food.tsm.State == FoodState.GONE && FoodWaveMatch(food.wave, wave) && AllSquadronFoodGone(food))
				{
					int move = r - 1; // food to move, start one row in
					int blanks = 0;
					
					bool check = true;
					bool pull = false;
					bool slide = false;
					
					for(; move >= 0 && check != false; move--)
					{
						next = foods[move, c];
						
						if(next.tsm.State == FoodState.GONE && FoodWaveMatch(next.wave, wave) && AllSquadronFoodGone(next))
						{
							blanks++;
							continue;
						}
						else if((next.tsm.State == FoodState.SLIDING || next.tsm.State == FoodState.ALMOST_SLID) && next.direction == Dir.DOWN)
						{
							{
								blanks++;
								check = false;
								pull = true;
								slide = true;
								continue;
							}
						}
						
						{
							if(next.Edible())
							{
								blanks++;
								check = false;
								slide = true;
							}
							else
							{
								check = false;
							}
						}
					}
					
					if((move < 0 && check != false) || (!slide && !check))
					{
						slide = true;
						_row = -1;
					}
					else
					{
						// The source lies above, so blanks are subtracted: a gap at 5 and another
						// at 4 with an edible food at 3 give 5 - 2 = 3.
						_row = r - blanks;
					}
					
					if(slide)
					{
						if(_row < 0)
						{
							food.GenerateFood(GetRandomFood(r, c), delay);
						}
						else if(pull)
							food.ExtendSlide(foods[_row, c], Dir.DOWN);
						else
							food.CopyFood(foods[_row, c], delay, Dir.DOWN);
						
						spots++;
						delay = spots * FOOD_DROP_DELAY;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Mirror of MoveLeft: scans rows right to left, pulling from the left and moving RIGHT.
	/// </summary>
	public void MoveRight(int wave)
	{
		Food food = null;
		Food next = null;
		
		for(int r = 0; r < 8; r++) // rows
		{
			int c = 7; // start at right column, move backwards
			
			int spots = 0;
			float delay = 0;
			int _column = 0;
			
			for(; c >= 0; c--) // columns
			{
				food = foods[r, c];
				
				if(food.tsm.State == FoodState.GONE && FoodWaveMatch(food.wave, wave) && AllSquadronFoodGone(food))
				{
					int move = c - 1; // food to move, start one column in
					int blanks = 0;
					 
					bool check = true;
					bool pull = false;
					bool slide = false;
					
					for(; move >= 0 && check != false; move--)
					{
						next = foods[r, move];
						
						if(next.tsm.State == FoodState.GONE && FoodWaveMatch(next.wave, wave) && AllSquadronFoodGone(next))
						{
							blanks++;
							continue;
						}
						else if((next.tsm.State == FoodState.SLIDING || next.tsm.State == FoodState.ALMOST_SLID) && next.direction == Dir.RIGHT)
						{
							{
								blanks++;
								check = false;
								pull = true;
								slide = true;
								continue;
							}
						}
						
						{
							if(next.Edible())
							{
								blanks++;
								check = false;
								slide = true;
							}
							else
							{
								check = false;
							}
						}
					}
					
					if((move < 0 && check != false) || (!slide && !check))
					{
						slide = true;
						_column = -1;
					}
					else
					{
						_column = c - blanks;
					}
					
					if(slide)
					{
						if(_column < 0)
							food.GenerateFood(GetRandomFood(r, c), delay);
						else if(pull)
							food.ExtendSlide(foods[r, _column], Dir.RIGHT);
						else
							food.CopyFood(foods[r, _column], delay, Dir.RIGHT);
						
						spots++;
						delay = spots * FOOD_DROP_DELAY;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the food to DEFAULT and then runs the PlugGaps consistency check.
	/// </summary>
	public void CheckAdjacentWaves(Food food)
	{
		food.tsm.State = FoodState.DEFAULT;
		
		PlugGaps();
	}
	
	/// <summary>
	/// Checks neighbours in up, left, right, down order and returns the first one of the same type
	/// whose wave is still registered and that is flagged, being eaten or gone; powerups get null.
	/// </summary>
	public Food GetWaveLink(Food food)
	{
		if(food.type != FoodType.POWERUP)
		{
			List<Food> neighbors = GetAdjacentFoods(food, GetRelativeDirections(Dir.UP));
			
			foreach(Food neighbor in neighbors)
			{
				if(neighbor.type == food.type && board.GetWave(neighbor.wave) != null)
				{
					if(neighbor.tsm.State == FoodState.BEING_EATEN || neighbor.tsm.State == FoodState.FLAGGED || neighbor.tsm.State == FoodState.GONE)
					{
						return neighbor;
					}
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Only logs, when a GONE cell with no registered wave coexists with a sliding food; it changes
	/// no state. The row loop stops after the first row containing a sliding food, so only gaps up
	/// to that row are seen.
	/// </summary>
	public void PlugGaps()
	{
		Food food = null;
		
		bool foundGone = false;
		bool foundStanding = true;
		
		for(int r = 0; r < 8 && foundStanding != false; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				food = foods[r, c];
				
				if(food.tsm.State == FoodState.GONE && board.GetWave(food.wave) == null)
				{
					foundGone = true;
				}
				
				if(food.tsm.State == FoodState.SLIDING || food.tsm.State == FoodState.ALMOST_SLID)
				{
					foundStanding = false;
				}
			}
		}
		
		if(foundGone && !foundStanding)
		{
			Debug.Log("DANGER, DANGER, gaps in the board??????????????????????????????????????????????????????????????????????????????");
		}
	}
	
	/// <summary>
	/// Rows 0-1 give UP and rows 6-7 give DOWN before columns are looked at; the middle rows split
	/// at column 4. The last two tests cover every column, so an on-board cell never gets NONE.
	/// Example: (1,5) gives UP and (3,5) gives RIGHT.
	/// </summary>
	public Dir GetQuadrantDir(Food food)
	{
		Dir dir = Dir.NONE;
		
		if(food.row < 2)
		{
			dir = Dir.UP;
		}
		else if(food.row >= 6)
		{
			dir = Dir.DOWN;
		}
		else if(food.column < 4)
		{
			dir = Dir.LEFT;
		}
		else if(food.column >= 4)
		{
			dir = Dir.RIGHT;
		}
		
		return dir;
	}
	
	/// <summary>
	/// Only border cells have a post. Corners resolve to top or bottom first, so (0,0) uses top
	/// post 0 and (7,7) uses bottom post 7; interior cells return null.
	/// </summary>
	public Post GetPost(int row, int column)
	{
		Post post = null;
		
		if(row == 0) // top
		{
			post = board.posts[0][column];
		}
		else if(row == 7) // bottom
		{
			post = board.posts[2][column];
		}
		else if(column == 0) // left
		{
			post = board.posts[3][row];
		}
		else if(column == 7) // right
		{
			post = board.posts[1][row];
		}
		
		return post;
	}
	
	/// <summary>
	/// Picks a random side, then a random matching post origin on that side. The final index
	/// expects that side to hold at least one post that FoodMatch accepts.
	/// </summary>
	public Vector2 GetRandomPost(Food food)
	{
		Vector2 launch = Vector2.zero;
		
		{
			int rand = Util.GetRand(4); // side of the board
			List<Vector2> posts = new List<Vector2>();
			
			foreach(Post post in board.posts[rand])
			{
				if(board.FoodMatch(post, food))
				{
					posts.Add(post.Origin);
				}
			}
			
			launch = posts[Util.GetRand(posts.Count)];
		}
		
		return launch;
	}
	
	/// <summary>
	/// Moves the cell into the parent's coordinates by adding this.Origin, then returns the nearest
	/// post that FoodMatch accepts across all four sides, or null if none match. On equal distance,
	/// the earlier side and index win.
	/// </summary>
	public Post GetClosestPost(Food food)
	{
		Post post = null;
		
		Vector2 origin = this.Origin + new Vector2(food.column * Const.HEADING_FONT, food.row * Const.HEADING_FONT); // adjusted food origin
		float min = float.MaxValue;
		
		for(int m = 0; m < 4; m++)
		{
			for(int p = 0; p < board.posts[m].Length; p++)
			{
				Post _post = board.posts[m][p];
				
				if(board.FoodMatch(_post, food))
				{
					float distance = (origin - _post.Origin).magnitude;
					
					if(distance < min)
					{
						min = distance;
						post = _post;
					}
				}
			}
		}
		
		return post;
	}
	
	/// <summary>
	/// Like GetClosestPost, but limited to the anchor's side, or for corner anchors to the nearer
	/// half of each adjacent side. With eight posts per side, TopRight covers top posts 4-7 and
	/// right posts 0-3. Any other anchor searches nothing and returns null.
	/// </summary>
	public Post GetClosestQuadrantPost(Food food, GUIAnchor quadrant)
	{
		int posts_quad = 0; // post quadrant
		
		int posts_beginning = 0;
		int posts_end = 0;
		
		int secondPostIndex = -1;
		int secondPostBeginning = -1;
		int secondPostEnd = -1;
		
		Post post = null;
		
		Vector2 origin = this.Origin + new Vector2(food.column * Const.HEADING_FONT, food.row * Const.HEADING_FONT); // adjusted food origin
		float min = float.MaxValue;
		
		switch(quadrant)
		{
			case GUIAnchor.Left:
				posts_quad = 3;
				posts_beginning = 0;
				posts_end = board.posts[posts_quad].Length;
				break;
			
			case GUIAnchor.Top:
				posts_quad = 0;
				posts_beginning = 0;
				posts_end = board.posts[posts_quad].Length;
				break;
			
			case GUIAnchor.Right:
				posts_quad = 1;
				posts_beginning = 0;
				posts_end = board.posts[posts_quad].Length;
				break;
			
			case GUIAnchor.Bottom:
				posts_quad = 2;
				posts_beginning = 0;
				posts_end = board.posts[posts_quad].Length;
				break;
			
			case GUIAnchor.TopLeft:
				posts_quad = 0;
				posts_beginning = 0;
				posts_end = board.posts[posts_quad].Length / 2;
				
				secondPostIndex = 3;
				secondPostBeginning = 0;
				secondPostEnd = board.posts[secondPostIndex].Length / 2;
				break;
			
			case GUIAnchor.TopRight:
				posts_quad = 0;
				posts_beginning = board.posts[posts_quad].Length / 2;
				posts_end = board.posts[posts_quad].Length;
				
				secondPostIndex = 1;
				secondPostBeginning = 0;
				secondPostEnd = board.posts[secondPostIndex].Length / 2;
				break;
			
			case GUIAnchor.BottomLeft:
				posts_quad = 2;
				posts_beginning = 0;
				posts_end = board.posts[posts_quad].Length / 2;
				
				secondPostIndex = 3;
				secondPostBeginning = board.posts[secondPostIndex].Length / 2;
				secondPostEnd = board.posts[secondPostIndex].Length;
				break;
			
			case GUIAnchor.BottomRight:
				posts_quad = 2;
				posts_beginning = board.posts[posts_quad].Length / 2;
				posts_end = board.posts[posts_quad].Length;
				
				secondPostIndex = 1;
				secondPostBeginning = board.posts[secondPostIndex].Length / 2;
				secondPostEnd = board.posts[secondPostIndex].Length;
				break;
		}
		
		for(int p = posts_beginning; p < posts_end; p++)
		{
			Post _post = board.posts[posts_quad][p];
			
			if(board.FoodMatch(_post, food))
			{
				if((_post.Origin - origin).magnitude < min)
				{
					min = (_post.Origin - origin).magnitude;
					post = _post;
				}
			}
		}
		
		if(secondPostIndex != -1)
		{
			for(int p = secondPostBeginning; p < secondPostEnd; p++)
			{
				Post _post = board.posts[secondPostIndex][p];
				
				if(board.FoodMatch(_post, food))
				{
					if((_post.Origin - origin).magnitude < min)
					{
						min = (_post.Origin - origin).magnitude;
						post = _post;
					}
				}
			}
		}
		
		return post;
	}
	
	/// <summary>
	/// Finds the post from the food's own row and column. True when that post exists, FoodMatch
	/// accepts the food, and the food is sliding or Edible.
	/// </summary>
	public bool PostMatchesFood(int row, int column)
	{
		bool match = false;
		
		Food food = null;
		Post post = null;
		
		food = foods[row, column];
		post = GetPost(food.row, food.column);
		
		if(post != null && board.FoodMatch(post, food))
		{
			if((food.tsm.State == FoodState.SLIDING || food.Edible()))
			{
				match = true;
			}
		}
		
		return match;
	}
	
	/// <summary>
	/// Returns true when no border cell currently matches its post, stopping at the first match
	/// found; corner cells are checked by both loops.
	/// </summary>
	public bool NoMatches()
	{
		bool matches = true;
		
		for(int c = 0; c < 8 && matches != false; c++) // columns
		{
			if(PostMatchesFood(0, c) || PostMatchesFood(7, c))
			{
				matches = false;
			}
		}
		
		for(int r = 0; r < 8 && matches != false; r++) // rows
		{
			if(PostMatchesFood(r, 0) || PostMatchesFood(r, 7))
			{
				matches = false;
			}
		}
		
		return matches;
	}
	
	/// <summary>
	/// Uniform pick; possibleFoods must be set and non-empty.
	/// </summary>
	public FoodType GetRandomFoodType()
	{
		return possibleFoods[Util.GetRand(possibleFoods.Length)];
	}
	
	public FoodType GetRandomFood(int row, int column)
	{
		return GetRandomFood(row, column, ADJACENT_MATCH);
	}
	
	/// <summary>
	/// If the cell is on the border and no border cell matches its post, the cell takes its post's
	/// type, so that cell will match. Otherwise one roll decides: below matchPercentage it copies a
	/// neighbour, and on border cells below POST_MATCH_CHANCE the post's type replaces it. A
	/// POWERUP result is replaced once by a uniform pick.
	/// </summary>
	public FoodType GetRandomFood(int row, int column, float matchPercentage)
	{
		FoodType type = GetRandomFoodType();
		
		Post post = GetPost(row, column);
		
		float match = 0.0f;
		
		if(post != null && NoMatches())
		{
			type = (FoodType)post.type;
		}
		else
		{
			match = Util.GetRand();
			
			if(match < matchPercentage)
			{
				// Vertical copy: rows 0 and 7 copy their only vertical neighbour, and middle rows
				// choose below or above with a second coin flip.
				if(Util.Heads()) // UP/DOWN
				{
					if(row == 0)
						type = foods[row + 1, column].type;
					else if(row == 7)
						type = foods[row - 1, column].type;
					else if(Util.Heads())
						type = foods[row + 1, column].type;
					else
						type = foods[row - 1, column].type;
				}
				else // LEFT/RIGHT
				{
					// Horizontal copy: columns 1-3 copy the left neighbour and columns 4-6 the
					// right one, so interior copies come from the side nearer the edge.
					if(column == 0)
						type = foods[row, column + 1].type;
					else if(column == 7)
						type = foods[row, column - 1].type;
					else if(column < 4)
						type = foods[row, column - 1].type;
					else
						type = foods[row, column + 1].type;
				}
			}
			
			if(post != null && match < POST_MATCH_CHANCE)
			{
				type = (FoodType)GetPost(row, column).type;
			}
		}
		
		if(type == FoodType.POWERUP)
		{
			type = GetRandomFoodType();
		}
		
		return type;
	}
	
	/// <summary>
	/// Returns a random powerup food in DEFAULT, SLIDING, ALMOST_SLID or POWERUP_POP state, or null
	/// if there is none.
	/// </summary>
	public Food GetRandomPowerup()
	{
		Food food = null;
		List<Food> powerups = new List<Food>();
		
		//////////////////// FOODS ////////////////////
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				food = foods[r, c];;
				
				if(food.type == FoodType.POWERUP)
				{
					if(food.tsm.State == FoodState.DEFAULT || food.tsm.State == FoodState.SLIDING || food.tsm.State == FoodState.ALMOST_SLID || food.tsm.State == FoodState.POWERUP_POP)
					{
						powerups.Add(food);
					}
				}
			}
		}
		
		food = null;
		
		if(powerups.Count > 0)
		{
			food = powerups[Util.GetRand(powerups.Count)];
		}
		
		return food;
	}
	
	/// <summary>
	/// Returns a random type only while the bomb counter is zero or ignoreMax is set; otherwise it
	/// returns DEBUG.
	/// </summary>
	public FoodType GetBombMutator(bool ignoreMax)
	{
		FoodType mutator = FoodType.DEBUG;
		
		if(PowerUpper.powerupCounters[(int)PowerupType.BOMB] == 0 || ignoreMax)
		{
			mutator = GetRandomFoodType();
		}
		
		return mutator;
	}
	
	/// <summary>
	/// Removes every Edible food of the bomb's mutator type. Each gets a copy in a new squadron
	/// aimed at its closest matching post, while the grid cell is hidden in BOMB_DELAY with wave -1
	/// and that squadron id. Scores 50 per food, so 7 foods give 350, and records the run length
	/// and a per-type bomb count on the level.
	/// </summary>
	public void PowerupBomb(Food food)
	{
		// The current counter value becomes the new squadron's id and is passed to AddSquadron
		// explicitly.
		int newSquadron = board.squadronsCounter;
		Squadron squadron = board.AddSquadron(newSquadron);
		
		int bombed = 0;
		int count = 0;
		
		Food grid_food = null;
		Food squad_food = null;
		
		List<Food> spriteFoods = new List<Food>();
		
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				grid_food = foods[r, c];
				
				if(grid_food.Edible() && grid_food.type == food.mutator) // if food is normal and a match
				{
					//////////////////// SQUAD FOOD ////////////////////
					count += 50;
					squad_food = new Food(grid_food);
					squad_food.tsm.State = FoodState.BOMB_BLOW;
					squad_food.flightReaction = false; // disable reaction drops for bombs
					squad_food.flightPost = GetClosestPost(squad_food);
					// Post origins share the parent's space, so subtracting this grid's Origin
					// gives the target in grid coordinates.
					squad_food.target = squad_food.flightPost.Origin - Origin;
					
					squad_food.squadron = newSquadron;
					spriteFoods.Add(squad_food);
					
					lastBomb = squad_food;
					squadron.AddFood(squad_food);
					
					board.level.RegisterAnimal(squad_food.type);
					
					//////////////////// HIDE GRID FOOD ////////////////////
					grid_food.tsm.State = FoodState.BOMB_DELAY; // equivalent to gone
					
					grid_food.wave = -1; // add to squad so not responsible for opening field
					grid_food.squadron = newSquadron; // add to squad so not responsible for opening field
					
					grid_food.direction = Dir.DOWN; // move down the field
					
					grid_food.image.Hidden = true; // hide bomber food target
					
					bombed++;
				}
			}
		}
		
		if(bombed > board.level.bombLongest)
		{
			board.level.bombLongest = bombed;
		}
		
		// Incremented once per bomb, indexed by the mutator type.
		board.level.bombedFoods[(int)food.mutator]++;
		board.level.CheckAllGoals();
		
		// Update handles this squadron later, and the grid cells stay in BOMB_DELAY until then.
		// RemoveSquadron runs at the end of this method, but the queued reference stays for
		// Update.
		m_bomb_squadron_queue.Enqueue(squadron);
		
		Food bomb = food;
		float blow_delay = 0.5f;
		
		foreach(Food sprite_food in spriteFoods)
		{
			Vector2 spriteOrigin = sprite_food.Center;
			Vector2 bombOrigin = bomb.Center;
			
			bombOrigin.x += Const.HEADING_FONT; // adjust for 2x2 bomb/whatever grid obj
			bombOrigin.y += Const.HEADING_FONT; // adjust for 2x2 bomb/whatever grid obj
			
			// Blow time grows with distance from the bomb centre, shifted by one cell to the
			// middle of the 2x2 bomb. The distance is divided by 160 and scales the 0.5 s delay,
			// so a food 160 units away blows 0.5 s from now and one 80 away after 0.25 s.
			float scale = Vector2Aux.Magnitude(spriteOrigin - bombOrigin) / 160f;
			
			sprite_food.tsm.Timer = FTTime.time + blow_delay * scale;
		}
		
		FX.EventBombExploded(this, bomb.Center, blow_delay * 2f);
		
		squadron.PruneFlightReactions();
		
		board.level.AddPoints(count);
		board.level.AddSubview(new PopupView(PopupType.POWERUP_SCORE, board.Origin + Origin + food.Origin + Const.HALF_TILE, count.ToString(), true));
		
		if(food.jokerLink)
		{
			board.level.scoreJokerBadge = count;
			board.level.CheckAllGoals();
		}
		
		//////////////////// REMOVE BOMB SQUADRON ////////////////////
		board.RemoveSquadron(newSquadron);
		
		shaker.Shake(ShakeType.BOMB);
		
		Audio.PlaySound(SFX.BOMB);
	}
	
	//////////////////// TICK ////////////////////
	Queue m_bomb_squadron_queue = new Queue();
	
	/// <summary>
	/// Handles at most one queued bomb squadron per frame, oldest first. Once that squadron is
	/// finished or its time passes 0.5, each BOMB_DELAY cell with its id becomes a GONE gap with
	/// squadron -1, and MoveDown refills them. The squadron is dequeued whether or not any cell was
	/// found.
	/// </summary>
	protected override void Update()
	{
		if(m_bomb_squadron_queue.Count > 0)
		{
			Squadron squad = m_bomb_squadron_queue.Peek() as Squadron;
			
			if(squad.IsFinished() || squad.GetTime() > 0.5f)
			{
				bool blew = false;
				
				Food grid_food = null;
			
				for(int r = 0; r < 8; r++) // rows
				{
					for(int c = 0; c < 8; c++) // columns
					{
						grid_food = foods[r, c];
					
						if(grid_food.tsm.State == FoodState.BOMB_DELAY && squad.id == grid_food.squadron)
						{
							grid_food.squadron = -1;
							grid_food.tsm.State = FoodState.GONE;
							blew = true;
						}
					}
				}
				
				if(blew)
				{
					// Wave -1 makes FoodWaveMatch accept the bombed gaps, whose wave PowerupBomb
					// set to -1.
					MoveDown(-1);
				}
				
				m_bomb_squadron_queue.Dequeue();
			}
		}
	}
	
	/// <summary>
	/// Regroups the 5x5 area around the tornado, clipped to the board, by type without changing the
	/// counts. Pass one sorts each Edible food whose powerup is DEBUG into a bucket per type; pass
	/// two walks the same cells row by row and hands out the buckets in possibleFoods order.
	/// Example: with possibleFoods [A, B] and three A and two B, the first three eligible cells
	/// become A and the next two B.
	/// </summary>
	public void PowerupTornado(Food tornado)
	{
		Vector2 origin = tornado.Center;
		
		Dictionary<FoodType, List<Food>> transformList = new Dictionary<FoodType, List<Food>>();
		
		for(int i = 0; i < possibleFoods.Length; i++)
		{
			transformList.Add(possibleFoods[i], new List<Food>());
		}
		
		//////////////////// SUMMONING ////////////////////
		for(int r = tornado.row - 2; r <= tornado.row + 2; r++) // row around tornado
		{
			for(int c = tornado.column - 2; c <= tornado.column + 2; c++) // column around tornado
			{
				if(r >= 0 && r < 8 && c >= 0 && c < 8)
				{
					Food food = new Food(foods[r, c]);
					
					if(food.Edible())
					{
						if(food.powerup == PowerupType.DEBUG)
						{
							transformList[food.type].Add(food);
						}
					}
				}
			}
		}
		
		//////////////////// TRANSFORMING ////////////////////
		int currFood = 0;
		int foodCount = 0;
		
		for(int r = tornado.row - 2; r <= tornado.row + 2; r++) // row around tornado
		{
			for(int c = tornado.column - 2; c <= tornado.column + 2; c++) // column around tornado
			{
				if(r >= 0 && r < 8 && c >= 0 && c < 8)
				{
					Food food = foods[r, c];
					
					if(food.Edible() && food.powerup == PowerupType.DEBUG)
					{
						// currFood and foodCount carry over between cells: each cell takes the
						// next item of the current bucket, and the walk moves to the next type
						// once a bucket is used up.
						while(currFood < possibleFoods.Length)
						{
							if(foodCount < transformList[possibleFoods[currFood]].Count)
							{
								Food transform = transformList[possibleFoods[currFood]][foodCount];
								
								food.type = transform.type;
								food.gold = transform.gold;
								food.goldNumber = transform.goldNumber;
								
								food.flightRotationCenter = origin;
								
								food.tsm.State = FoodState.TORNADO_OUT;
								
								foodCount++;
								
								break;
							}
							
							currFood++;
							foodCount = 0;
						}
					}
					else if(food.row == tornado.row && food.column == tornado.column)
					{
						// The tornado cell becomes a plain food of the type reached at that point;
						// if every bucket is used, the last possible type is taken.
						if(currFood >= possibleFoods.Length) currFood = possibleFoods.Length - 1;
						
						food.powerup = PowerupType.DEBUG;
						food.type = possibleFoods[currFood];
						
						food.flightRotationCenter = origin;
						food.tsm.State = FoodState.TORNADO_OUT;
					}
				}
			}
		}
		
		float tornado_spin = 1.3f;
		// 1.3 x 3π radians, a little under two full turns over the 1.3 s spin.
		float tornado_rotate = tornado_spin * Mathf.PI * 3f;
		
		PopupView swirl_outer = new PopupView(PopupType.TORNADO_SWIRL, tornado.Origin + PowerUpper.TORNADO_OUTER_OFFSET);
		swirl_outer.SetScale(0.8f);
		
		swirl_outer.imageView.Alpha = 0;
		swirl_outer.imageView.Tweener.ForDuration(0.3f).Using(Interpolation.linear).FadeTo(1f);
		swirl_outer.imageView.Tweener.ForDuration(1f).Using(Interpolation.linear).FadeTo(0f);
		
		swirl_outer.imageView.Tweener.ForDuration(tornado_spin).Using(Interpolation.linear).RotateTo(tornado_rotate).ScaleTo(2.5f).Tween();
		
		AddSubview(swirl_outer);
		
		PopupView swirl_inner = new PopupView(PopupType.TORNADO_SWIRL, tornado.Origin + PowerUpper.TORNADO_INNER_OFFSET);
		swirl_inner.SetScale(0.6f);
		
		swirl_inner.imageView.Alpha = 0;
		swirl_inner.imageView.Tweener.ForDuration(0.3f).Using(Interpolation.linear).FadeTo(1f);
		swirl_inner.imageView.Tweener.ForDuration(1f).Using(Interpolation.linear).FadeTo(0f);
		
		swirl_inner.imageView.Tweener.ForDuration(tornado_spin).Using(Interpolation.linear).RotateTo(tornado_rotate).ScaleTo(3f).Tween();
		
		AddSubview(swirl_inner);
		
		// Flat 1500 points, which also becomes the joker badge score when the tornado is
		// joker-linked.
		board.level.AddPoints(1500);
		board.level.AddSubview(new PopupView(PopupType.POWERUP_SCORE, board.Origin + Origin + tornado.Origin + Const.HALF_TILE, 1500.ToString(), 0.45f));
		
		shaker.Shake(ShakeType.DEFAULT);
		
		if(tornado.jokerLink)
		{
			board.level.scoreJokerBadge = 1500;
			board.level.CheckAllGoals();
		}
	}
	
	/// <summary>
	/// Turns the 3x3 block around the food into one type. The block is shifted to stay on the
	/// board, and the most common plain type in the ring just outside it is chosen. Each other
	/// Edible block cell is launched in random order, 0.115 s apart. The snowball food itself takes
	/// that type, fades back after period + 0.25 s, and the snowball scores 1000.
	/// </summary>
	public void PowerupSnowball(Food food)
	{
		if(FTModel.Player.badge == BadgeType.GOLDER)
		{
			lastGold = FTTime.time - 6.5f;
		}
		
		int left = food.column - 1;
		int right = food.column + 1;
		int top = food.row - 1;
		int bottom = food.row + 1;
		
		// period = 0.25 + 7 x 0.115 = 1.055 s, sized for eight cells, so the last launch starts at
		// 0.805 s.
		int count = 8;
		float period = 0.25f + (count - 1) * 0.115f;
		
		int shift = 0;
		
		// Edge shifts: at column 0, left is -1 and shift is 1, so the block covers columns 0-2; at
		// column 7, right is 8 and shift is 1, so it covers 5-7. Rows work the same way, so row 0
		// gives rows 0-2.
		if(left < 0)
		{
			shift = 1 - food.column;
			left = 0;
			right += shift;
		}
		if(right >= 8)
		{
			shift = right - 8 + 1;
			right = 7;
			left -= shift;
		}
		if(top < 0)
		{
			shift = 1 - food.row;
			top = 0;
			bottom += shift;
		}
		if(bottom >= 8)
		{
			shift = bottom - 8 + 1;
			bottom = 7;
			top -= shift;
		}
		
		// On an 8-wide board, the shifts above already keep all four bounds in 0-7.
		left = Mathf.Clamp(left, 0, 7);
		right = Mathf.Clamp(right, 0, 7);
		top = Mathf.Clamp(top, 0, 7);
		bottom = Mathf.Clamp(bottom, 0, 7);
		
		//////////////////// DETERMINE MAX MATCH ////////////////////
		Dictionary<FoodType, int> matches = new Dictionary<FoodType, int>();
		
		FoodType maxType = FoodType.DEBUG;
		int maxCount = 0;
		
		foreach(FoodType type in possibleFoods)
		{
			matches.Add(type, 0);
		}
		
		for(int r = top - 1; r <= bottom + 1; r++)
		{
			for(int c = left - 1; c <= right + 1; c++)
			{
				if(r >= 0 && r < 8 && c >= 0 && c < 8)
				{
					// Only the ring one cell outside the block is counted, and only cells whose
					// powerup is DEBUG, the value other methods assign when a food stops being a
					// powerup.
					if(r == top - 1 || r == bottom + 1 || c == left - 1 || c == right + 1)
					{
						if(foods[r, c].powerup == PowerupType.DEBUG)
						{
							matches[foods[r, c].type]++;
						}
					}
				}
			}
		}
		
		// A strict > keeps the earliest type in possibleFoods on ties; if nothing was counted,
		// maxType stays DEBUG.
		foreach(FoodType type in possibleFoods)
		{
			int currMatch = matches[type];
			
			if(currMatch > maxCount)
			{
				maxType = type;
				maxCount = currMatch;
			}
		}
		
		//////////////////// SNOWBALLING ////////////////////
		float launch = 0;
		
		List<Food> balled = new List<Food>();
		
		for(int r = top; r <= bottom; r++)
		{
			for(int c = left; c <= right; c++)
			{
				Food snowball = foods[r, c];
				
				if(snowball.Edible())
				{
					{
						// The snowball food itself is excluded, even when a shifted block puts it
						// off-centre.
						if(snowball.row != food.row || snowball.column != food.column)
						{
							balled.Add(snowball);
						}
					}
				}
			}
		}
		
		// foods[top + 1, left + 1] is the block's middle cell, which differs from the snowball
		// food when the block was shifted.
		PopupView ring = new PopupView(PopupType.SNOWBALL_RING, foods[top + 1, left + 1].Origin + PowerUpper.TORNADO_OUTER_OFFSET);
		
		ring.imageView.Tweener.ForDuration(period).Using(Interpolation.linear).Tween();
		
		float ring_open = 0.2f;
		float ring_tillStart = ring_open * Mathf.PI * 3f;
		
		ring.imageView.Alpha = 0;
		ring.imageView.Tweener.ForDuration(ring_open).Using(Interpolation.linear).RotateTo(ring_tillStart).FadeTo(0.5f).Tween();
		
		ring_open = 0.3f;
		ring_tillStart += ring_open * Mathf.PI * 3f;
		
		ring.imageView.Tweener.ForDuration(ring_open).Using(Interpolation.linear).RotateTo(ring_tillStart).FadeTo(0f).ScaleTo(2.5f).Tween();
		
		AddSubview(ring);
		
		while(balled.Count > 0)
		{
			// Picking at random and removing the pick gives the launch order, and each pick starts
			// 0.115 s after the previous one.
			Food balledFood = balled[Util.GetRand(balled.Count)];
			
			balledFood.type = maxType;
			balledFood.tsm.State = FoodState.SNOWBALL_TRANSFORM;
			balledFood.Tweener.ForDuration(launch).Tween(balledFood.TweenCallback_SnowballLaunched);
			balledFood.Tweener.ForDuration(0.25f).Using(Interpolation.smoothStep).FadeTo(0).Tween(balledFood.TweenCallback_SnowballLanded);
			balledFood.Tweener.ForDuration(period - launch).Tween(balledFood.TweenCallback_SnowballedFoodFaded);
			
			PopupView ball = new PopupView(PopupType.SNOWBALL_FALL, balledFood.Origin);
			ball.imageView.Alpha = 0;
			ball.imageView.Scale = new Vector2(4, 4);
			ball.imageView.Tweener.Wait(launch);
			ball.imageView.Tweener.ForDuration(0.25f).Using(Interpolation.smoothStep).ScaleTo(Const.VECTOR_ONE).FadeTo(1).Tween();
			ball.imageView.Tweener.ForDuration(period - launch).Tween();
			ball.imageView.Tweener.ForDuration(0.25f).Using(Interpolation.smoothStep).FadeTo(0).Tween();
			
			AddSubview(ball);
			
			launch += 0.115f;
			
			balled.Remove(balledFood);
		}
		
		PopupView explodeFood = new PopupView(PopupType.SNOWBALL_FALL, food.Origin);
		explodeFood.imageView.Tweener.Wait(period + 0.25f);
		explodeFood.imageView.Tweener.ForDuration(0.25f).Using(Interpolation.smoothStep).FadeTo(0).Tween();
		
		AddSubview(explodeFood);
		
		food.type =  maxType;
		food.Alpha = 0;
		
		food.Tweener.ForDuration(period + 0.25f).Tween(food.TweenCallback_SnowballedFoodFaded);
		
		board.level.AddPoints(1000);
		board.level.AddSubview(new PopupView(PopupType.POWERUP_SCORE, board.Origin + Origin + food.Origin + Const.HALF_TILE, 1000.ToString(), period + 0.25f));
	}
	
	/// <summary>
	/// Puts every Edible non-powerup food into SHUFFLE_SHRINK, after a property-less tween on its
	/// image whose length grows with distance from the shuffle food: dist / 160 x 0.5, so 160 units
	/// gives 0.5 s and 320 gives 1 s. The shuffle food itself shrinks with no such tween.
	/// </summary>
	public void PowerupShuffle(Food food)
	{
		int rowCount = 8;
		int colCount = 8;
		
		if(FTModel.Player.badge == BadgeType.GOLDER)
		{
			lastGold = FTTime.time - 6.5f;
		}
		
		for(int r = 0; r < rowCount; r++)
		{
			for(int c = 0; c < colCount; c++)
			{
				Food grid_food = foods[r, c];
				
				if(grid_food.Edible() && grid_food.type != FoodType.POWERUP)
				{
					Vector2 origin = new Vector2(Const.HEADING_FONT * c, Const.HEADING_FONT * r);
					
					Vector2 ulim = food.Origin;
					Vector2 diff = origin - ulim;
					
					float dist = Vector2Aux.Magnitude(diff);
					float dist_til = dist / 160f;
					float dist_tillBest = dist_til * 0.5f;
					
					grid_food.image.Tweener.ForDuration(dist_tillBest).Tween();
					grid_food.tsm.State = FoodState.SHUFFLE_SHRINK;
				}
			}
		}
		
		food.tsm.State = FoodState.SHUFFLE_SHRINK;
	}
	
	/// <summary>
	/// Runs bridge mutations in three passes, strictest first: four, then three, then two matching
	/// neighbours, with at most six mutations overall. Each pass starts from links x 0.15 s, and
	/// MutateBridges adds 0.15 s before each mutation, so the nth mutation fires n x 0.15 s after
	/// the call.
	/// </summary>
	public void PowerupRedPotion()
	{
		int links = 0;
		float delay = 0;
		
		links = MutateBridges(links, 4, delay);
		delay = links * 0.15f;
		links = MutateBridges(links, 3, delay);
		delay = links * 0.15f;
		links = MutateBridges(links, 2, delay);
		delay = links * 0.15f;
	}
	
	/// <summary>
	/// Scans the board once, turning each Edible plain food into the type that exactly targets of
	/// its neighbours share, and returns the updated running total; it returns as soon as the total
	/// reaches six. Changes apply immediately, so later cells in the same scan count neighbours
	/// that were already changed, and each changed food waits in RED_POTION_DELAY until now +
	/// delay.
	/// </summary>
	public int MutateBridges(int links, int targets, float delay)
	{
		Food food = null;
		
		if(links < 6)
		{
			for(int r = 0; r < 8; r++) // rows
			{
				for(int c = 0; c < 8; c++) // columns
				{
					food = foods[r, c];
					
					if(food.Edible() && food.type != FoodType.POWERUP)
					{
						FoodType type = GetBridgeType(food, targets);
						
						if(type != food.type)
						{
							delay += 0.15f;
							
							if(food.type == FoodType.POWERUP)
							{
								PowerUpper.PowerupUsed(food.powerup);
								
								food.powerup = PowerupType.DEBUG;
								food.direction = Dir.NONE;
								food.mutator = FoodType.DEBUG;
							}
							
							food.type = type;
							food.tsm.State = FoodState.RED_POTION_DELAY;
							food.tsm.Timer = FTTime.time + delay;
							
							links++;
							
							if(links >= 6)
								return links;
						}
					}
				}
			}
		}
		
		return links;
	}
	
	/// <summary>
	/// Counts each Edible plain neighbour by type and returns the type whose count equals targets
	/// exactly, or the food's own type when none does. Example: neighbours B, B, B, C give B for
	/// targets 3 and the food's own type for targets 2. If two types each have two, the first one
	/// enumerated wins.
	/// </summary>
	public FoodType GetBridgeType(Food food, int targets)
	{
		FoodType foodType = food.type;
		int foodSpots = 0;
		
		Dictionary<FoodType, int> neighbors = new Dictionary<FoodType, int>();
		
		foreach(FoodType type in possibleFoods)
		{
			neighbors.Add(type, 0);
		}
		
		List<Food> adjacents = GetAdjacentFoods(food);
		
		foreach(Food adjacent in adjacents)
		{
			if(adjacent.Edible() && adjacent.type != FoodType.POWERUP)
			{
				neighbors[adjacent.type]++;
			}
		}
		
		foreach(FoodType type in neighbors.Keys)
		{
			if(neighbors[type] > foodSpots && neighbors[type] == targets)
			{
				foodSpots = neighbors[type];
				foodType = type;
			}
		}
		
		return foodType;
	}
	
	/// <summary>
	/// Creates a single red potion (maxPowerPetals is 1). The first powerup in scan order that is
	/// not a red potion is converted and scores 750; only if there is none does a random plain
	/// Edible food become one, with no points.
	/// </summary>
	public void PowerupBluePotion()
	{
		int maxPowerPetals = 1;
		int currPowerPetals = 0;
		
		List<Food> powerups = new List<Food>();
		List<Food> standing = new List<Food>();
		
		Food food = null;
		
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				food = foods[r, c];
				
				if(food.Edible())
				{
					if(food.type != FoodType.POWERUP)
					{
						standing.Add(food);
					}
					else if(food.type == FoodType.POWERUP && food.powerup != PowerupType.RED_POTION)
					{
						powerups.Add(food);
					}
				}
			}
		}
		
		for(int p = 0; p < powerups.Count && currPowerPetals < maxPowerPetals; currPowerPetals++, p++)
		{
			food = powerups[p];
			
			PowerUpper.PowerupUsed(food.powerup);
			powerups[p].PowerupTransform(PowerupType.RED_POTION, true, true);
			
			board.level.AddPoints(750);
			board.level.AddSubview(new PopupView(PopupType.POWERUP_SCORE, board.Origin + Const.FULL_TILE + new Vector2(16, Const.HEADING_FONT) + food.Origin, 750.ToString(), true));
		}
		
		while(standing.Count > 0 && currPowerPetals < maxPowerPetals)
		{
			food = standing[Util.GetRand(standing.Count)];
			food.PowerupTransform(PowerupType.RED_POTION, true, true);
			
			standing.Remove(food);
			
			currPowerPetals++;
		}
	}
	
	/// <summary>
	/// Sends a delayed transform along the potion's row, outward on each side at 0.2 s, 0.4 s and
	/// so on, toward the type of the nearer side post. The potion becomes a plain food of that type
	/// and grows back after 0.3 s. The summed TransformThroughPotion results become the joker badge
	/// score when linked.
	/// </summary>
	public void PowerupYellowPotion(Food potion)
	{
		FoodType goodType = GetClosestPostType(potion, Dir.HORIZONTAL);
		
		float delay = 0f;
		int total_gold = 0;
		
		delay = 0.2f;
		
		for(int c = potion.column - 1; c >= 0; c--) // left
		{
			total_gold += foods[potion.row, c].TransformThroughPotion(PowerupType.YELLOW_POTION, goodType, FoodState.YELLOW_POTION_DELAY, delay);
			delay += 0.2f;
		}
		
		delay = 0.2f;
		
		for(int c = potion.column + 1; c < 8; c++) // right
		{
			total_gold += foods[potion.row, c].TransformThroughPotion(PowerupType.YELLOW_POTION, goodType, FoodState.YELLOW_POTION_DELAY, delay);
			delay += 0.2f;
		}
		
		potion.powerup = PowerupType.DEBUG;
		potion.type = goodType;
		
		potion.image.Tweener.Wait(0.3f);
		potion.tsm.State = FoodState.SHUFFLE_GROW;
		
		potion.ReloadImage();
		
		if(potion.jokerLink)
		{
			board.level.scoreJokerBadge = total_gold;
			board.level.CheckAllGoals();
		}
	}
	
	/// <summary>
	/// Column version of PowerupYellowPotion, using the nearer top or bottom post and
	/// GREEN_POTION_DELAY.
	/// </summary>
	public void PowerupGreenPotion(Food potion) // column
	{
		FoodType goodType = GetClosestPostType(potion, Dir.VERTICAL);
		
		float delay = 0f;
		int total_gold = 0;
		
		delay = 0.2f;
		
		for(int r = potion.row - 1; r >= 0; r--) // top
		{
			total_gold += foods[r, potion.column].TransformThroughPotion(PowerupType.GREEN_POTION, goodType, FoodState.GREEN_POTION_DELAY, delay);
			delay += 0.2f;
		}
		
		delay = 0.2f;
		
		for(int r = potion.row + 1; r < 8; r++) // bottom
		{
			total_gold += foods[r, potion.column].TransformThroughPotion(PowerupType.GREEN_POTION, goodType, FoodState.GREEN_POTION_DELAY, delay);
			delay += 0.2f;
		}
		
		potion.powerup = PowerupType.DEBUG;
		potion.type = goodType;
		
		potion.image.Tweener.Wait(0.3f);
		potion.tsm.State = FoodState.SHUFFLE_GROW;
		
		potion.ReloadImage();
		
		if(potion.jokerLink)
		{
			board.level.scoreJokerBadge = total_gold;
			board.level.CheckAllGoals();
		}
	}
	
	/// <summary>
	/// Finds the nearer post along direction: the distances are row and 7 - row for VERTICAL, and
	/// column and 7 - column for HORIZONTAL. The far side wins only when it is strictly closer, so
	/// row 3 picks the top post and row 4 the bottom one. Any other direction returns DEBUG.
	/// </summary>
	public FoodType GetClosestPostType(Food food, Dir direction)
	{
		FoodType potionType = FoodType.DEBUG;
		
		Align align = Align.NONE;
		
		int distance = 8;
		
		if(direction == Dir.VERTICAL && food.row < distance)
		{
			distance = food.row;
			align = Align.TOP;
		}
		
		if(direction == Dir.VERTICAL && 8 - food.row - 1 < distance)
		{
			distance = 8 - food.row - 1;
			align = Align.BOTTOM;
		}
		
		if(direction == Dir.HORIZONTAL && food.column < distance)
		{
			distance = food.column;
			align = Align.LEFT;
		}
		
		if(direction == Dir.HORIZONTAL && 8 - food.column - 1 < distance)
		{
			distance = 8 - food.column - 1;
			align = Align.RIGHT;
		}
		
		switch(align)
		{
			case (Align.TOP):
					potionType = AnimalModel.GetFoodType(board.posts[0][food.column].type);
					break;
			
			case (Align.BOTTOM):
					potionType = AnimalModel.GetFoodType(board.posts[2][food.column].type);
					break;
					
			case (Align.RIGHT):
					potionType = AnimalModel.GetFoodType(board.posts[1][food.row].type);
					break;
			
			case (Align.LEFT):
					potionType = AnimalModel.GetFoodType(board.posts[3][food.row].type);
					break;
		}
		
		return potionType;
	}
	
	/// <summary>
	/// Logs ToString, which is only the label "Grid".
	/// </summary>
	public void Print()
	{
		Debug.Log("" + ToString());
	}
	
	/// <summary>
	/// Logs each food in row-major order.
	/// </summary>
	public void PrintGrid()
	{
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				foods[r, c].Print();
			}
		}
	}
	
	public void PrintPowerups()
	{
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				foods[r, c].PrintPowerup();
			}
		}
	}
	
	public void PrintGolds()
	{
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				foods[r, c].PrintGold();
			}
		}
	}
	
	/// <summary>
	/// Logs each underlay's runtime type, row, column and its own ToString, one line per cell.
	/// </summary>
	public void PrintGlows()
	{
		for(int r = 0; r < 8; r++) // rows
		{
			for(int c = 0; c < 8; c++) // columns
			{
				StringBuilder sb = new StringBuilder();
				
				sb.Append(underlays[r, c].GetType().ToString());
				sb.Append(", Row: ");
				sb.Append(r);
				sb.Append(", Column: ");
				sb.Append(c);
				sb.Append(", ");
				sb.Append(underlays[r, c].ToString());
				
				Debug.Log(sb);
			}
		}
	}
	
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		
		sb.Append("Grid");
		
		return sb.ToString();
	}
}
