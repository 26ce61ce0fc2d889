/*
 * Lays out the bookshop: five bookshelves with their own look-at text, an open item counter, a cat
 * cushion and a lighthouse painting. Save flags then choose between two setups. One places the
 * clerk at the counter and the cat on the cushion. The other leaves both out and puts a sci-fi
 * book back on the counter. Counter and Cushion are kept as properties because later placements
 * derive their positions from them.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class Bookshop : IndoorRoom
    {
        /// <summary>
        /// Gets the bookstore counter.
        /// </summary>
        /// <value>The counter.</value>
        public ItemContainer Counter { get; private set; }

        /// <summary>
        /// Gets the cat's cushion.
        /// </summary>
        /// <value>The cushion.</value>
        public SimpleObject Cushion { get; private set; }

        public Bookshop(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "Bookshop")
        {
            var bookshelf = new Bookshelf("\"Vampire Stories\"\n" +
                "Yawn.");
            bookshelf.X = StartX + PixGame.PixelScale * 15;
            AddObject(bookshelf, FloorMid);
            bookshelf = new Bookshelf("\"Mysteries\"\n" +
                "Not my thing.");
            bookshelf.X = StartX + PixGame.PixelScale * 30;
            AddObject(bookshelf, FloorMid);
            bookshelf = new Bookshelf("\"Vampire Mysteries\"\n" +
                "Seriously?!");
            bookshelf.X = StartX + PixGame.PixelScale * 45;
            AddObject(bookshelf, FloorMid);

            Counter = new ItemContainer();
            Counter.Image = PixGame.Instance.GetImage("BookstoreCounter");
            // The held item sits 9 scale units right and 5 down from the counter's origin.
            Counter.ItemXOffset = PixGame.PixelScale * 9;
            Counter.ItemYOffset = PixGame.PixelScale * 5;
            Counter.Open = true;
            Counter.X = StartX + PixGame.PixelScale * 61;
            AddObject(Counter, FloorMid);

            Cushion = new SimpleObject("CatCushion");
            Cushion.X = StartX + PixGame.PixelScale * 113;
            AddObject(Cushion, FloorMid);

            // The clerk and cat are missing only when ReleasedCat is set while both ActOne and
            // BookInPlace are unset. In that case the else branch runs. With ReleasedCat alone
            // set, the counter gets the book and no clerk or cat appear.
            if (!PixSaveState.HasKey("ReleasedCat") ||
                PixSaveState.HasKey("ActOne") ||
                PixSaveState.HasKey("BookInPlace"))
            {
                var clerk = new BookstoreClerk();
                // The clerk stands 8 scale units into the counter.
                clerk.X = Counter.X + PixGame.PixelScale * 8;
                AddObject(clerk, FloorMid);

                var cat = new Cat();
                // The cat's height comes from Cushion.Y, so the cushion has to be added first.
                cat.X = Cushion.X + PixGame.PixelScale;
                AddObject(cat, Cushion.Y + PixGame.PixelScale);
            }
            else
            {
                //give back the book
                Counter.AddItem(new SciFiBook(), true);
            }

            var lighthousePainting = new SimpleObject("PaintingLighthouse");
            // The painting hangs 2 scale units right of the counter's X and 16 scale units above
            // the back floor line.
            lighthousePainting.X = Counter.X + PixGame.PixelScale * 2;
            AddObject(lighthousePainting, FloorBack - PixGame.PixelScale * 16);

            // The last two shelves, at 80 and 95, fill the gap between the counter (61) and the
            // cushion (113).
            bookshelf = new Bookshelf("\"Romance Novels\"\n" +
                "Ick.");
            bookshelf.X = StartX + PixGame.PixelScale * 80;
            AddObject(bookshelf, FloorMid);

            bookshelf = new Bookshelf("\"Romantic Vampire Mysteries\"\n" +
                "<Sigh>");
            bookshelf.X = StartX + PixGame.PixelScale * 95;
            AddObject(bookshelf, FloorMid);
        }
    }
}
