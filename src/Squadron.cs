/*
 * Groups Food views under an id and records when the group was created. AddFood shifts each food's
 * position and target by the board grid's origin so both are expressed in this view's coordinates,
 * then adds it as a child; RemoveFood drops it again. The group counts as finished once it holds
 * no food. PruneFlightReactions sets flightReaction on the first food of each distinct flightPost.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

//! Squadron
public class Squadron : GUIView {
	//====================================
	//! Squadron public constants
	//====================================
	public const float LAUNCH_DELAY = 0.2f;
	
	//====================================
	//! Squadron public variables
	//====================================
	public Board board;
	public int id;
	public List<Food> foods;
	public float time_created;
	
	//====================================
	//! Squadron public functions
	//====================================
	//! Default Constructor
	//**
	//*****
	public Squadron() : this(null, int.MinValue) {}
	
	//! Explicit Constructor
	//**
	//**	@param _board the board
	//**	@param _id the squadron id
	//*****
	public Squadron(Board _board, int _id) {
		board = _board;
		id = _id;
		foods = new List<Food>();
		// GetTime subtracts this to give the seconds elapsed since construction.
		time_created = FTTime.time;
	}
	
	protected override void Update () {
	}
	
	public float GetTime() {
		return FTTime.time - time_created;
	}
	
	public void AddFood(Food food) {
		// Offsetting both Origin and target keeps the food's path intact when it moves from grid
		// coordinates into this view. Adding the same food twice would shift it twice.
		food.Origin += board.grid.Origin;
		food.target += board.grid.Origin;
		foods.Add(food);
		AddSubview(food);
	}
	
	public void RemoveFood(Food food) {
		foods.Remove(food);
		RemoveSubview(food);
	}
	
	public bool IsFinished() {
		return (foods.Count == 0);
	}
	
	public void PruneFlightReactions() {
		List<Post> ownedFlights = new List<Post>();
		foreach(Food food in foods) {
			bool isNewFlight = false;
			foreach(Post own in ownedFlights) {
				// The flag is true when this post was already seen, so only the first food for
				// each post is marked. Later foods keep whatever flightReaction value they already
				// had.
				if (food.flightPost == own) {
					isNewFlight = true;
					break;
				}
			}
			
			if (!isNewFlight) {
				ownedFlights.Add(food.flightPost);
				food.flightReaction = true;
			}
		}
	}
	
	public void Print() {
		Debug.Log(ToString());
		PrintFoods();
	}
	
	public void PrintFoods() {
		foreach(Food food in foods) {
			food.Print();
		}
	}
	
	public override string ToString() {
		StringBuilder dump = new StringBuilder();
		
		dump.Append(GetType().ToString());
		dump.Append(" #: ");
		dump.Append(id);
		dump.Append(", Children: ");
		dump.Append(foods.Count);
		
		return dump.ToString();
	}
}
