/*
 * Holds game-wide layout and timing values: compile-time constants for tiles, board, text
 * advances, pop/delay/active timings and crate motion, plus static fields sized from the screen.
 * Init fills the screen-dependent fields, so anything reading SCREEN_MIDDLE, the tile vectors,
 * padding or CRATE_HIGH_OFFSET must run after it, or it sees zeros. SCALAR, SCREEN_RATIO, PADDING,
 * HUD sizes and most fonts are not set by Init.
 */
using UnityEngine;

public static class Const {
	public const int
		HEADING_ADVANCE = -10,
		HEADING_NEWLINE = -10,
		LABEL_ADVANCE = -8,
		LABEL_NEWLINE = -1,
		TILE_SIZE = 32,
		BASE_DIRECTIONS = 4,
		POSTIVIE = 2147483647,
		NEGATIVE = -2147483648,
		TILE_HALF_SIZE = 16,
		BOARD_WIDTH = 320,
		BOARD_HEIGHT = 320;

	public const float SHADOW_SCALE = 0.35f;

	public const float
		LOCK_TINT = 0.5f,
		FULL_POP = 1.0f,
		MEDIUM_POP = 0.6f,
		QUICK_POP = 0.3f,
		FULL_DELAY = 0.5f,
		MEDIUM_DELAY = 0.25f,
		QUICK_DELAY = 0.2f,
		FULL_ACTIVE = 1.25f,
		MEDIUM_ACTIVE = 0.65f,
		QUICK_ACTIVE = 0.4f;

	public static int
		SCREEN_W,
		SCREEN_H,
		SCALAR;

	public static float
		SCREEN_RATIO;

	public static bool
		PADDING;

	public static int
		PADDING_X,
		PADDING_Y,
		MENU_PADDING;

	// Resolution auto adjust
	public static int
		HEADING_FONT,
		SUBHEADING_FONT,
		LABEL_FONT,
		BUTTON_FONT;

	// generics
	public static int
		SCREEN_HALF_W,
		SCREEN_HALF_H;

	public static Vector2
		SCREEN_MIDDLE,
		VECTOR_ZERO,
		VECTOR_ONE,
		FULL_TILE,
		HALF_TILE;

	// scene globals
	public const int DEFAULT_UI_FONT_SIZE = 48;

	public static int
		HUD_HEIGHT,
		HUD_ELEMENT_HEIGHT,
		LEADER_WIDTH,
		LEADER_HEIGHT;

	public const float
		CRATE_WIDTH = 200,
		CRATE_HEIGHT = 96,
		CRATE_MIN_SQUISH = 0.5f,
		CRATE_MAX_SQUISH = 1.5f,
		CRATE_MIN_WOBBLE = 0.9f,
		CRATE_MAX_WOBBLE = 1.05f;
	public const int
		CRATE_TOTAL_WOBBLES = 2;
	
	// crate states
	public static float
		CRATE_HIGH_OFFSET;

	/// <summary>
	/// Sets the fields above for a logical screen of width x height.
	/// </summary>
	public static void Init(int width, int height)
	{
		SCREEN_W = width;
		SCREEN_H = height;
		// Integer division rounds down, so a width of 1025 gives 512.
		SCREEN_HALF_W = width / 2;
		SCREEN_HALF_H = height / 2;
		SCREEN_MIDDLE = new Vector2(SCREEN_HALF_W, SCREEN_HALF_H);
		VECTOR_ZERO = new Vector2(0, 0);
		VECTOR_ONE = new Vector2(1, 1);
		FULL_TILE = new Vector2(TILE_SIZE, TILE_SIZE);
		HALF_TILE = new Vector2(TILE_HALF_SIZE, TILE_HALF_SIZE);
		HEADING_FONT = TILE_SIZE;
		PADDING_X = 16;
		PADDING_Y = 16;
		MENU_PADDING = 8;
		// Tracks the logical height, so each Init call resets it.
		CRATE_HIGH_OFFSET = height;
	}
	public const float
		CRATE_FALL = 1f,
		CRATE_RISE = 1.2f,
		CRATE_SQUISH = 0.2f,
		CRATE_WOBBLE = 0.1f;
}
