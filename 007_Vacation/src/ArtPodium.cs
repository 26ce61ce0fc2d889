/*
 * An always-open item container whose displayed name and look-at text follow the item it holds,
 * falling back to podium wording when it is empty.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class ArtPodium : ItemContainer
    {
        public override string Name
        {
            get { return Item == null ? "Podium" : Item.Name; }
        }

        public override string LookAtString
        {
            get
            {
                if (Item == null)
                {
                    return "There is nothing\non it.";
                }

                if (Item is Sculpture)
                {
                    return "\"The pursuit of happiness\"";
                }

                // Any held item other than a Sculpture gives null look-at text.
                return null;
            }
        }

        public ArtPodium()
        {
            Image = PixGame.Instance.GetImage("ArtPodium");
            Open = true;
        }
    }
}
