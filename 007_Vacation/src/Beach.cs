/*
 * Builds the beach room at the water's edge and, during updates, emits white sparkle particles
 * over strong water. The constructor stores where the water starts in the shared InGame instance,
 * and Update later reads that same value. Save flags decide whether the tanning neighbour or a
 * beach spot appears and whether a patched raft is placed.
 */
using System;
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class Beach : MainStreetRoom
    {
        /// <summary>
        /// Horizontal distance, in scaled pixels, from the room's left edge to the water.
        /// </summary>
        public static float WaterOffset = 68 * PixGame.PixelScale;

        public Beach(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "Beach")
        {
            AddRightExit();

            InGame.Instance.WaterStart = StartX + WaterOffset;
            // The walking limit sits one scaled pixel before the water.
            StartMoveX = StartX + WaterOffset - PixGame.PixelScale;

            // Until NeighborGone is saved, the neighbour holds the suntan lotion; after that, a
            // BeachSpot takes the same X.
            if (!PixSaveState.HasKey("NeighborGone"))
            {
                var person = new NeighborTanning();
                person.X = StartX + WaterOffset + 10 * PixGame.PixelScale;
                AddObject(person, FloorFront);

                person.AddItem(new SuntanLotion(), true);
            }
            else
            {
                var spot = new BeachSpot();
                spot.X = StartX + WaterOffset + 10 * PixGame.PixelScale;
                AddObject(spot, FloorFront);
            }

            if (PixSaveState.HasKey("PatchedRaft"))
            {
                var raft = new Raft() { Patched = true };
                raft.X = StartX + WaterOffset - 3 * PixGame.PixelScale;
                raft.FloorLevel = FloorMid;
                AddObject(raft, raft.FloorLevel);
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (PixGame.Random.Next() < 1)
            {
                // The sample X lies 40 scaled pixels, plus Random.Next(200) more, to the left of
                // the water start.
                float sparkleX = InGame.Instance.WaterStart - 40 * PixGame.PixelScale - PixGame.Random.Next(200) * PixGame.PixelScale;
                float waterForce = InGame.Instance.GetWaterForce(sparkleX);

                if (waterForce > 0)
                {
                    // Divides by 20 scaled pixels and raises the result to the fifth power, so
                    // only force near the peak passes 0.75. A normalised 0.95 gives about 0.774
                    // and sparkles, while 0.9 gives about 0.59 and does not.
                    waterForce /= 20 * PixGame.PixelScale;

                    waterForce = (float)Math.Pow(waterForce, 5);

                    if (waterForce > 0.75f)
                    {
                        InGame.Instance.PixelParticleSystem.Emit("WaterSparkle", sparkleX, EndY - PixGame.Random.Next(12) * PixGame.PixelScale, 0.8f, PixColor.White);
                    }
                }
            }
        }
    }
}
