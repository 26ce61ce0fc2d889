/*
 * Furnishes the kitchen one width right of the origin. It places a table holding butter, a shelf
 * with three ingredient jars, the recipe card, and a fridge, oven and sink in a row. The first
 * Start of the room activates Brother.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class Kitchen : InsideRoom
	{
		#region Fields

		/// <summary>
		/// Kept as a field, while the other furniture is held only in locals.
		/// </summary>
		private Table table;
		#endregion //Fields

		#region Properties

		public Door StairsUp { get; private set; }

		public Sink Sink { get; private set; }
		#endregion //Properties

		#region Public Functions

		public Kitchen()
			: base("HouseFront", Room.RoomWidth, 0, "Kitchen")
		{
			// Butter is marked plural-named and not divisible before it is put on the table.
			var butter = new IngredientItem("Butter", 8, 4);
			butter.IsNamePlural = true;
			butter.IsDivisible = false;

			table = new Table();
			table.X = StartX + PixGame.PixelScale * 24;
			table.Y = FloorMid - table.Height;
			AddObject(table);
			table.AddItem(butter, true);

			var shelf = new SimpleObject("KitchenShelf");
			shelf.X = StartX + PixGame.PixelScale * 50;
			shelf.Y = StartY + PixGame.PixelScale * 20;
			AddObject(shelf);

			var jarRice = new JarRice();
			jarRice.X = shelf.X + PixGame.PixelScale * 3;
			jarRice.Y = shelf.Y - jarRice.Height + PixGame.PixelScale;
			AddObject(jarRice);

			var jarFlour = new JarFlour();
			// Each jar is placed 5 scaled pixels past the previous jar's bounding-box right, so
			// the jars must be created in this order. Each jar also sinks one scaled pixel below
			// the shelf top.
			jarFlour.X = jarRice.BoundingBox.Right + PixGame.PixelScale * 5;
			jarFlour.Y = shelf.Y - jarFlour.Height + PixGame.PixelScale;
			AddObject(jarFlour);

			var jarSugar = new JarSugar();
			jarSugar.X = jarFlour.BoundingBox.Right + PixGame.PixelScale * 5;
			jarSugar.Y = shelf.Y - jarSugar.Height + PixGame.PixelScale;
			AddObject(jarSugar);

			//Cookie Recipe
			var recipe = new InteractableEntity();
			recipe.Image = PixGame.Instance.GetImage("Recipe");
			recipe.Name = "Cookie Recipe";
			recipe.LookAtString = "Mom's Cookie Recipe:\nFlour, Sugar, Butter, Eggs.";
			recipe.X = StartX + PixGame.PixelScale * 60;
			recipe.Y = StartY + PixGame.PixelScale * 28;
			AddObject(recipe);

			var fridge = new Fridge();
			// The fridge, oven and sink are laid out right to left. The fridge is 8 scaled pixels
			// in from EndX, and each later piece is placed at the previous one's X minus its own
			// width minus one scaled pixel. Reordering these blocks would break the spacing.
			fridge.X = EndX - fridge.Width - PixGame.PixelScale * 8;
			fridge.Y = FloorBack - fridge.Height;
			// Unlike the other containers, the milk is added before the fridge joins the room.
			fridge.AddItem(new Milk(), true);
			AddObject(fridge);

			var oven = new Oven();
			oven.X = fridge.X - oven.Width - PixGame.PixelScale;
			oven.Y = FloorBack - oven.Height;
			AddObject(oven);

			Sink = new Sink();
			Sink.X = oven.X - Sink.Width - PixGame.PixelScale;
			Sink.Y = FloorBack - Sink.Height;
			AddObject(Sink);
		}

		public override void Start()
		{
			base.Start();

			// base.Start runs first. firstStart limits the Brother activation to the first entry
			// into the kitchen.
			if (firstStart)
			{
				Brother.Instance.Activate();
			}
		}
		#endregion //Public Functions
	}
}
