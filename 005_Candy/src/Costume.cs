/*
 * Holds the fixed table of costumes and the wardrobe's combining rules. Costumes is looked up by
 * exact name, and PutOn hands a costume to the brother's singleton or to the current game's
 * player, depending on its flag. Recipes is rebuilt by CreateRecipes at each game start, because
 * every recipe holds a freshly made item object. StartGame in InGame reads those items back to
 * restore made items from the save state.
 */
using System.Collections.Generic;
using AdventureLib;

namespace Candy
{
	/// <summary>
	/// A costume the girl or her brother can wear. "Girl" and "Brother" are their own clothes;
	/// the others are made in the wardrobe. Frame 0 of the image is the preview.
	/// </summary>
	public class Costume
	{
		public static readonly List<Costume> Costumes = new List<Costume>()
		{
			new Costume("Girl", "Girl", false, null),
			new Costume("Witch", "GirlWitch", false, new string[] { "Double, double,\ntoil and trouble!", "Are you going to turn\nme into a toad?", "Only if you don't\nshare your candy!" }),
			new Costume("Robot", "GirlRobot", false, new string[] { "Beep boop. I am a robot.\nGive me candy.", "Cool! Can robots fly?", "Negative. But they can\ncarry lots of candy." }),
			new Costume("Bat Hero", "GirlBatHero", false, new string[] { "I am the night!", "You're my sister.", "I am the night AND\nyour sister." }),
			new Costume("Brother", "Brother", true, null),
			new Costume("Ghost", "BrotherGhost", true, new string[] { "Boooo!", "Very spooky! Can you\nsee anything in there?", "Not really. Boooo!" }),
			new Costume("Pirate", "BrotherPirate", true, new string[] { "Arrr! Give me\nyer candy!", "Aye aye, Captain!", "Captain Candybeard!" }),
			new Costume("Cowboy", "BrotherCowboy", true, new string[] { "Howdy, partner!", "This town ain't big enough\nfor the two of us.", "Then let's go to the next\ntown. For candy! Yee-haw!" }),
		};

		public string Name { get; private set; }
		public string ImageName { get; private set; }
		/// <summary>
		/// Chooses whom PutOn dresses: true goes to the brother, false to the girl.
		/// </summary>
		public bool IsForBrother { get; private set; }
		/// <summary>Lines said the first time it is worn, alternating, the wearer first.</summary>
		public string[] Conversation { get; private set; }

		public Costume(string name, string imageName, bool isForBrother, string[] conversation)
		{
			Name = name;
			ImageName = imageName;
			IsForBrother = isForBrother;
			Conversation = conversation;
		}

		public static Costume GetCostume(string name)
		{
			// List.Find returns the first costume whose Name equals the argument exactly, or null
			// if none does. For example, "Witch" finds the second entry and "witch" finds nothing.
			return Costumes.Find(c => c.Name == name);
		}

		public void PutOn()
		{
			// Brother costumes need Brother.Instance set, and the girl's need a running InGame.
			// The Costume setters there rebuild the wearer's animation from ImageName.
			if (IsForBrother)
			{
				Brother.Instance.Costume = this;
			}
			else
			{
				InGame.Instance.Player.Costume = this;
			}
		}
	}

	/// <summary>
	/// Items that combine in the wardrobe into another item or a costume. Tools (knife,
	/// scissors, paint, foil) are required but not used up.
	/// </summary>
	public class WardrobeRecipe
	{
		/// <summary>
		/// Null until CreateRecipes first runs; each call replaces the whole list.
		/// </summary>
		public static List<WardrobeRecipe> Recipes { get; private set; }

		/// <summary>
		/// When UsedItems is null, every one of these is used up. For example, the recipe with
		/// "Body-Sized Shiny Box" and "Head-Sized Shiny Box" consumes both boxes.
		/// </summary>
		public List<string> RequiredItems { get; private set; }
		/// <summary>The items used up; null: all required ones.</summary>
		public List<string> UsedItems { get; set; }
		/// <summary>Shown instead of producing anything.</summary>
		public string ProduceMessage { get; set; }
		/// <summary>
		/// In the table below each recipe sets exactly one of ProduceMessage, ProducedItem or
		/// ProducedCostume. ProducedCostume is a costume Name, in the form GetCostume expects.
		/// </summary>
		public WardrobeItem ProducedItem { get; set; }
		public string ProducedCostume { get; set; }

		public WardrobeRecipe(params string[] requiredItems)
		{
			RequiredItems = new List<string>(requiredItems);
		}

		/// <summary>
		/// Shorthand for UsedItems lists. For example, Used("Santa Hat") consumes only the hat,
		/// while the spray paint, also required, stays.
		/// </summary>
		static List<string> Used(params string[] items)
		{
			return new List<string>(items);
		}

		/// <summary>Made for each game, since the produced items are the game's objects.</summary>
		public static void CreateRecipes()
		{
			// Each entry builds its own item object. So the two recipes making MetalicBoxWithEyes,
			// and the two making MetalicBoxesWithEyes, hold separate instances that share a name,
			// and StartGame places only one per name.
			Recipes = new List<WardrobeRecipe>()
			{
				new WardrobeRecipe("Santa Hat", "Black Spray Paint") { UsedItems = Used("Santa Hat"), ProducedItem = new BlackHat() },
				new WardrobeRecipe("Black Hat", "Broom", "Black Coat") { ProducedCostume = "Witch" },
				new WardrobeRecipe("Santa Hat", "Broom", "Black Coat") { ProduceMessage = "A witch in a Santa Hat?\nThe hat should be black." },
				new WardrobeRecipe("Big Cardboard Box", "Heavy Duty Tin Foil") { UsedItems = Used("Big Cardboard Box"), ProducedItem = new BigMetalicBox() },
				new WardrobeRecipe("Small Cardboard Box", "Heavy Duty Tin Foil") { UsedItems = Used("Small Cardboard Box"), ProducedItem = new SmallMetalicBox() },
				new WardrobeRecipe("Small Cardboard Box", "Serrated Knife") { UsedItems = Used("Small Cardboard Box"), ProducedItem = new SmallBoxWithEyes() },
				new WardrobeRecipe("Box with Holes", "Heavy Duty Tin Foil") { UsedItems = Used("Box with Holes"), ProducedItem = new MetalicBoxWithEyes() },
				new WardrobeRecipe("Head-Sized Shiny Box", "Serrated Knife") { UsedItems = Used("Head-Sized Shiny Box"), ProducedItem = new MetalicBoxWithEyes() },
				new WardrobeRecipe("Body-Sized Shiny Box", "Head-Sized Shiny Box") { ProducedItem = new MetalicBoxes() },
				new WardrobeRecipe("Foil-Covered Boxes", "Serrated Knife") { UsedItems = Used("Foil-Covered Boxes"), ProducedItem = new MetalicBoxesWithEyes() },
				new WardrobeRecipe("Body-Sized Shiny Box", "Robot Head") { ProducedItem = new MetalicBoxesWithEyes() },
				new WardrobeRecipe("Robot Parts", "X-Mas Lights") { ProducedCostume = "Robot" },
				new WardrobeRecipe("Mr. Peabody's Cape", "Scissors") { UsedItems = Used("Mr. Peabody's Cape"), ProducedItem = new ShortBlackCape() },
				new WardrobeRecipe("Full Body Unitard", "Utility Belt", "Masquerade Mask", "Short Black Cape") { ProducedCostume = "Bat Hero" },
				new WardrobeRecipe("Full Body Unitard", "Utility Belt", "Masquerade Mask", "Mr. Peabody's Cape") { ProduceMessage = "This cape is way too long.\nMaybe I can make it shorter." },
				new WardrobeRecipe("Clean White Sheet", "Scissors") { UsedItems = Used("Clean White Sheet"), ProducedCostume = "Ghost" },
				new WardrobeRecipe("Eye Patch", "Red Bandana", "Red Sash", "Toy Saber") { ProducedCostume = "Pirate" },
				new WardrobeRecipe("Cowboy Hat", "Leather Tool Belt", "Water Pistol") { ProducedCostume = "Cowboy" },
			};
		}
	}
}
