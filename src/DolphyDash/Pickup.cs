/*
 * Base for scene pickups; Collect returns whether the pickup was taken.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    abstract class Pickup : SceneObject
    {
        public abstract bool Collect();
    }
}
