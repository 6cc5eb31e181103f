	/*
	 * Shared palette of static Color fields. Most are built by passing red, green, blue and, for
	 * TRANSPARENT, alpha components in the 0–255 range to Util.GetColour. The others are Unity's
	 * built-in constants or copies of earlier fields. The fields are plain static fields rather
	 * than readonly, so any code can reassign them. Because Color is a value type, a field copied
	 * from another keeps its own value: reassigning GOLD later would not change the POINTS_
	 * entries. The later groups name colours by their use in menus, goals and score popups rather
	 * than by hue.
	 */
	using UnityEngine;
	
    public static class Colours
    {
        /// <summary>
        /// The only entry with an explicit fourth argument, alpha 0, so it draws as fully
        /// see-through.
        /// </summary>
        public static Color TRANSPARENT = Util.GetColour(0, 0, 0, 0);
        /// <summary>
        /// WHITE and BLACK take Unity's built-in constants instead of going through Util.GetColour.
        /// </summary>
        public static Color WHITE = Color.white;
        public static Color GHOST_WHITE = Util.GetColour(248, 248, 255);
        public static Color IVORY = Util.GetColour(255, 255, 240);
        public static Color SEASHELL = Util.GetColour(255, 245, 238);
        public static Color BLACK = Color.black;
        public static Color SILVER = Util.GetColour(192, 192, 192);
        public static Color ASH = Util.GetColour(178, 190, 181);
        public static Color CHARCOAL = Util.GetColour(54, 69, 79);
        public static Color ROSE = Util.GetColour(255, 0, 127);
        public static Color AMARANTH = Util.GetColour(205, 38, 130);
        public static Color FANDANGO = Util.GetColour(181, 51, 137);
        public static Color INDIGO = Util.GetColour(75, 0, 130);
        /// <summary>
        /// Float literals such as 220f carry the same 0–255 components as the integer entries.
        /// </summary>
        public static Color CRIMSON = Util.GetColour(220f, 20f, 60f);
        public static Color BURGUNDY = Util.GetColour(144, 0, 32);
        public static Color SCARLET = Util.GetColour(255, 36, 0);
        public static Color FLAME = Util.GetColour(226, 88, 34);
        public static Color SAFETY_ORANGE = Util.GetColour(237, 145, 33);
        public static Color AMBER = Util.GetColour(255, 191, 0);
        public static Color CORAL = Util.GetColour(255f, 127f, 80f);
        /// <summary>
        /// CARROT has the same components as SAFETY_ORANGE. Changing one does not change the other.
        /// </summary>
        public static Color CARROT = Util.GetColour(237, 145, 33);
        public static Color BRONZE = Util.GetColour(205, 127, 50);
        public static Color AUBURN = Util.GetColour(109, 53, 26);
        public static Color SEPIA = Util.GetColour(112, 66, 20);
        public static Color SIENNA = Util.GetColour(136, 45, 23);
        public static Color BLOND = Util.GetColour(247, 236, 183);
        public static Color CREAM = Util.GetColour(255, 253, 208);
        public static Color GOLD = Util.GetColour(255, 215, 0);
        public static Color LEMON = Util.GetColour(255, 247, 0);
        public static Color CELADON = Util.GetColour(172, 225, 175);
        public static Color ASPARAGUS = Util.GetColour(135, 169, 107);
        public static Color EMERALD = Util.GetColour(80, 200, 120);
        public static Color FOREST_GREEN = Util.GetColour(34f, 139f, 34f);
        public static Color PINE_GREEN = Util.GetColour(1, 121, 111);
        public static Color MOSS = Util.GetColour(173, 200, 173);
        public static Color SEAFOAM = Util.GetColour(204, 221, 180);
        /// <summary>
        /// PARIS_GREEN repeats EMERALD's components, 80, 200, 120.
        /// </summary>
        public static Color PARIS_GREEN = Util.GetColour(80, 200, 120);
        public static Color CORNFLOWER = Util.GetColour(100, 149, 237);
        public static Color ALICE_BLUE = Util.GetColour(240, 248, 255);
        public static Color BABY_BLUE = Util.GetColour(137, 207, 240);
        public static Color SKY_BLUE = Util.GetColour(0f, 191f, 255f);
        public static Color BLEU_FRANCE = Util.GetColour(49, 140, 231);
        public static Color DENIM = Util.GetColour(21, 96, 189);
        public static Color STEEL_BLUE = Util.GetColour(70, 130, 180);
        public static Color TEAL_BLUE = Util.GetColour(54, 117, 136);
		
		/// <summary>
		/// Menu palette used by interface screens, separate from the named hues above.
		/// </summary>
		public static Color MENU_BEIGE = Util.GetColour(255, 235, 197);
		public static Color MENU_ORANGE = Util.GetColour(255, 192, 22);
		public static Color MENU_BROWN = Util.GetColour(76, 48, 20);
		/// <summary>
		/// Static initialisers run in textual order, so GHOST_WHITE must stay declared above this
		/// line. If it were moved below, MENU_WHITE would copy an uninitialised, all-zero colour.
		/// </summary>
		public static Color MENU_WHITE = GHOST_WHITE;
		public static Color MENU_BLUE = Util.GetColour(161, 237, 255);

        /// <summary>
        /// Colours for goal text: a light heading shade and darker tones for each goal type.
        /// </summary>
        public static Color GOAL_HEADING = Util.GetColour(251, 244, 230);
        public static Color GOAL_GENERIC = Util.GetColour(111, 96, 70);
        public static Color GOAL_SPECIAL = Util.GetColour(62, 76, 100);
        public static Color GOAL_ZONE = Util.GetColour(71, 99, 43);

        /// <summary>
        /// All four point sizes and COMMENT copy GOLD when the class initialises. Each can be
        /// retinted on its own without affecting the rest.
        /// </summary>
        public static Color POINTS_HUGE = Colours.GOLD;
        public static Color POINTS_LARGE = Colours.GOLD;
        public static Color POINTS_MEDIUM = Colours.GOLD;
        public static Color POINTS_SMALL = Colours.GOLD;
        public static Color COMMENT = Colours.GOLD;
        /// <summary>
        /// TIP is the one message colour taken from AMBER instead of GOLD.
        /// </summary>
        public static Color TIP = Colours.AMBER;
    }
