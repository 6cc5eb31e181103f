using UnityEngine;

public partial class Food
{
	/// <summary>
	/// Starts what each state waits on in Update: growing states scale the image up from nothing,
	/// shrinking states scale it down, flights move the tile to its target, and slides start at the
	/// slowest speed.
	/// </summary>
	public void EnterState(FoodState state)
	{
		switch (state)
		{
			case FoodState.DEFAULT:
			{
				image.Hidden = false;
				break;
			}

			case FoodState.POPPING:
			case FoodState.SHUFFLE_GROW:
			case FoodState.POWERUP_POP:
			case FoodState.BLUE_POTION_MUTATE_POP:
			{
				image.SetScale(0.0f);
				image.Tweener.ForDuration(FOOD_POP).Using(Interpolation.easeOutBack).ScaleTo(1.0f).Tween();
				break;
			}

			case FoodState.BEING_EATEN:
			case FoodState.EMPTY_SHRINK:
			case FoodState.MOWER_SHRINK:
			case FoodState.SHUFFLE_SHRINK:
			case FoodState.SNOWBALL_SHRINK:
			{
				image.Tweener.ForDuration(ALMOST_SCALAR).Using(Interpolation.easeInBack).ScaleTo(0.0f).Tween();
				break;
			}

			case FoodState.GONE:
			case FoodState.BOMB_DELAY:
			{
				image.Hidden = true;
				break;
			}

			case FoodState.SLIDING:
			{
				velocity = SLIDE_MIN_SPEED;
				break;
			}

			case FoodState.SHAKING:
			{
				shakePolarity = Pol.POSITIVE;
				break;
			}

			case FoodState.TORNADO_OUT:
			{
				// Spins from where the tile stands around flightRotationCenter; TORNADO_IN brings
				// it back here.
				flightOrigin = Center;
				Vector2 arm = Center - flightRotationCenter;
				flightRadius = arm.magnitude;
				flightAngle = (float)System.Math.Atan2(arm.y, arm.x);
				image.Tweener.ForDuration(FOOD_POP).Using(Interpolation.linear).Tween();
				break;
			}

			case FoodState.TORNADO_IN:
			{
				image.Tweener.ForDuration(FOOD_POP).Using(Interpolation.linear).Tween();
				break;
			}

			case FoodState.MOWING_START:
			{
				Audio.stream_mowing.Play();
				break;
			}

			case FoodState.BOMB_FLY:
			case FoodState.MOWER_FLY:
			{
				Tweener.ForDuration(FOOD_POP).Using(Interpolation.easeInBack).MoveTo(target).Tween();
				break;
			}
		}
	}

	/// <summary>
	/// This empty cell takes the food of another cell, which is left gone, and slides to its own
	/// place in direction after delay seconds.
	/// </summary>
	public void CopyFood(Food food, float delay, Dir _direction)
	{
		TakeFood(food, _direction);
		tsm.State = FoodState.SLIDING;
		tsm.Timer = FTTime.time + delay;
	}

	/// <summary>
	/// Takes over a food that is already sliding in direction, at its speed, and lets it slide on to
	/// this cell.
	/// </summary>
	public void ExtendSlide(Food food, Dir _direction)
	{
		float speed = food.velocity;
		float start = food.tsm.m_state_time;
		TakeFood(food, _direction);
		tsm.State = FoodState.SLIDING;
		tsm.Timer = start;
		velocity = speed;
	}

	private void TakeFood(Food food, Dir _direction)
	{
		type = food.type;
		gold = food.gold;
		goldNumber = food.goldNumber;
		jokerLink = food.jokerLink;
		powerup = food.powerup;
		mutator = food.mutator;
		direction = _direction;
		wave = -1;
		Origin = food.Origin;
		image.SetScale(1.0f);
		ReloadImage();

		food.wave = -1;
		food.tsm.State = FoodState.GONE;
	}
}
