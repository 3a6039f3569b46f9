/*
 * A Unity asset that pairs one Price with the boosters a pack holds.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class BoosterPackDef : ScriptableObject
    {
        public Price Price;
        public Booster[] Items;
    }
}
