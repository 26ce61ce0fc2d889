/*
 * Defines ingredient jars for use with the mixing bowl. Each subclass fixes one ingredient name,
 * which picks the jar image and is passed to the bowl. It also defines open cupboard and shelf
 * containers for storing items.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class Jar : InteractableEntity
	{
		string ingredient;

		/// <summary>
		/// The ingredient name builds the image key; for example, "Flour" loads "JarFlour".
		/// </summary>
		public Jar(string ingredient) {
			this.ingredient = ingredient;
			Image = PixGame.Instance.GetImage ("Jar" + ingredient);
			Depth += 0.01f;
		}

		public override bool CanItemInteract (InventoryItem item)
		{
			// Only a mixing bowl can be used on a jar, and GetItemInteractText gives a prompt only
			// for the bowl.
			return item is MixingBowl;
		}

		public override string GetItemInteractText (InventoryItem item)
		{
			if (item is MixingBowl) {
				return "Add " + ingredient + " to Bowl";
			}
			return null;
		}

		public override void ItemInteract (InventoryItem item)
		{
			// The ingredient is handed to the bowl; whether it counts toward the dough is decided
			// by the bowl's HaveAllIngredients, which the oven checks.
			if (item is MixingBowl) {
				(item as MixingBowl).AddIngredient(ingredient);
			}
		}
	}

	public class JarRice : Jar
	{
		public JarRice ()
			: base("Rice")
		{
		}
	}

	public class JarFlour : Jar {
		public JarFlour () : base("Flour") {
		}
	}
	
	public class JarSugar : Jar {
		public JarSugar () : base("Sugar") {
		}
	}

	public class Cupboard : ItemContainer
	{
		public Cupboard ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("Cupboard"), 13 * PixGame.PixelScale, 18 * PixGame.PixelScale);
			Animation.AddSequence ("Stand", new int[]{0}, 0, false);
			Open = true;
			ItemXOffset = PixGame.PixelScale * 2;
			ItemYOffset = PixGame.PixelScale * 12;
		}

		public override string GetItemInteractText (InventoryItem item)
		{
			return "Put " + item.ShortName + " in cupboard";
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();
			Animation.PlaySequence ("Stand");
		}
	}	

	public class Shelves : ItemContainer
	{
		public Shelves ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("Shelves"), 20 * PixGame.PixelScale, 18 * PixGame.PixelScale);
			Animation.AddSequence ("Stand", new int[]{0}, 0, false);
			Open = true;
			ItemXOffset = PixGame.PixelScale * 5;
			ItemYOffset = PixGame.PixelScale * 12;
		}

		public override string GetItemInteractText (InventoryItem item)
		{
			return "Put " + item.ShortName + " on Shelf";
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();
			Animation.PlaySequence ("Stand");
		}
	}
}
