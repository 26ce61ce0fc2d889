/*
 * Creates bookshelves that alternate between two images, with the genre passed in becoming the
 * look-at text.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class Bookshelf : InteractableEntity
    {
        /// <summary>
        /// Shared by all instances: the first shelf constructed gets "Bookshelf2", the next
        /// "Bookshelf", and so on alternating.
        /// </summary>
        static bool flip = false;

        public Bookshelf(string genre) : base(flip ? "Bookshelf": "Bookshelf2")
        {
            flip = !flip;
            Name = "Bookshelf";
            Depth = 0.9f;
            LookAtString = genre;
        }
    }
}
