using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

//! Wave
public class Wave : GUIView {
	//====================================
	//! Wave public constants
	//====================================
	public const float LAUNCH_DELAY = 0.2f;
	
	//====================================
	//! Wave public variables
	//====================================
	public Board board;
	
	public Post post;
	
	public List<Animal> animals;
	public int wave;
	public AnimalType type;
	public Dir direction;
	public int row;
	public int column;
	public Vector2 startPoint;
	public List<Vector2> targets;
	
	public int pointsCounter;
	public int pointsTotal;
	
	public float pitch;
	
	//====================================
	//! Wave public functions
	//====================================
	//! Default Constructor
	//**
	//*****
	public Wave() : this(null, null, 0, AnimalType.DEBUG, Dir.NONE, -1, -1, new List<Vector2>()) {}
	
	//! Explicit Constructor
	//**
	//**	@param _board the board
	//*****
	public Wave(Board _board, Post _post, int _wave, AnimalType _type, Dir _direction, int _row, int _column, List<Vector2> _targets) {
		board = _board;
		post = _post;
		wave = _wave;
		type = _type;
		direction = _direction;
		row = _row;
		column = _column;
		targets = _targets;
		
		// An empty targets list leaves startPoint at NEGATIVE_VECTOR and no animal marked as last.
		startPoint = targets.Count > 0 ? targets[0] : Util.NEGATIVE_VECTOR;
		animals = new List<Animal>();
		
		pointsCounter = 20;
		pointsTotal = 0;
		
		pitch = 1;
		
		float countDelay = 0;
		foreach(Vector2 target in this.targets) {
			AppendAnimal(target, countDelay);
			// Each animal starts LAUNCH_DELAY later than the one before it: 0, 0.2, 0.4 and so on.
			countDelay += LAUNCH_DELAY; // Adding delay for the wave launch sounds
		}
		
		// Marks the animal built last so the end of the wave can be found from it.
		if (animals.Count > 0) {
			animals[animals.Count - 1].lastAnimal = true;
		}
	}
	
	protected override void Update () {
	}
	
	public void AppendAnimal(Vector2 target, float launchDelay) {
		// Animal setup
		var newAnimal = new Animal(board, wave, type, direction, launchDelay, pointsCounter, pitch, row, column);

		// Point increments
		pointsTotal += pointsCounter;
		// Each animal is worth 20 more than the one before it: 20, 40, 60 points, adding up to 120
		// for three. The pitch goes up by the same step count.
		pointsCounter += 20;
		pitch += Audio.PITCH_INCREMENT;
		
		// Animal path requirements
		// Building back to front
		
		// 1. Determine the foods used
		Food food = board.grid.foods[(int)target.x, (int)target.y];
		// 2. Start from the target food's previous link
		Vector2 prev = food.previousLink;
		
		// 3. Add the final answer
		Stack stack = new Stack();
		stack.Push(target);
		
		// 4. Go through every recent food, adding it to the stack and going to the previous
		while(prev != Util.NEGATIVE_VECTOR) {
			stack.Push(prev);
			food = board.grid.foods[(int)prev.x, (int)prev.y];
			prev = food.previousLink;
		}
		
		// 5. Pop the stack into the path, front to back
		while (stack.Count > 0) {
			// The stack turns the backward walk around, so the path runs from the first link to
			// the target.
			newAnimal.path.Add((Vector2) stack.Pop());
		}
		
		// 6. Start the new road
		newAnimal.AssignNewTarget();
		
		// Housekeeping
		animals.Add(newAnimal);
		AddSubview(newAnimal);
	}
	
	public bool IsFinished() {
		bool pass = true;
		// The wave is finished only when every animal is GONE. An empty wave counts as finished.
		for (int i = 0; i < animals.Count && pass != false; i++) {
			if (animals[i].tsm.State != AnimalState.GONE) {
				pass = false;
			}
		}
		
		return pass;
	}
	
	public void Print() {
		Debug.Log(ToString());
	}
	
	public void PrintAnimals() {
		Print();
		for (int i = 0; i < animals.Count; i++) {
			Debug.Log(i + "). " + animals[i].ToString() + "\n");
		}
	}
	
	public override string ToString() {
		StringBuilder dump = new StringBuilder();
		
		dump.Append("WAVEPRINT for #");
		dump.Append(wave);
		dump.Append(", with animalCount: ");
		dump.Append(animals.Count);
		
		return dump.ToString();
	}
}
