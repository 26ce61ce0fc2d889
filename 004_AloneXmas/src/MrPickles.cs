/*
 * Builds a dog entity named Dog with walking, sitting and howling poses in both directions,
 * starting seated and facing right. Peabody plays its howl and walk-left sequences and sets its DX
 * to lead it away.
 */
using AdventureLib;
using PixelEngine;

namespace AloneXmas
{
    public class MrPickles : InteractableEntity
    {
        public MrPickles()
        {
            Animation = new PixAnimation("Dog");
            Animation.AddSequence("WalkLeft", new int[] { 0,1 }, 6f, true);
            Animation.AddMirroredSequence("WalkRight", "WalkLeft");
            Animation.AddSequence("SitLeft", new int[] { 0 }, 0f, false);
            Animation.AddMirroredSequence("SitRight", "SitLeft");
            Animation.AddSequence("HowlLeft", new int[] { 2 }, 1f, false);
            Animation.AddMirroredSequence("HowlRight", "HowlLeft");

            Name = "Dog";
            LookAtString = "He looks not completely\nunlike a reindeer...";

            Animation.PlaySequence("SitRight");
        }
    }
    
}
