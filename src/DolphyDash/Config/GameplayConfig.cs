/*
 * Groups tunable gameplay values in one asset, arranged under inspector headers.
 * BaseSpawner.Initialise copies gridX, gridY and distanceMultiplier from here into its statics, so
 * later edits to those fields reach the spawners only when Initialise runs again.
 */
using System;
using UnityEngine;

namespace Zalvevex.DolphyDash.Config
{

    [Serializable, CreateAssetMenu]
    public class GameplayConfig : ScriptableObject
    {
        /// <summary>
        /// A header made of underscores draws a separator line in the inspector between sections.
        /// </summary>
        const string spacer = "____________________________________________________________________________________________________________________________________";

        public GoldRushSpawner goldRushSpawner;
        public CoinPeakSpawner coinPeakSpawner;
        public CoinLineSpawner coinLineSpawner;
        public SharknadoSpawner sharknadoSpawner;

        [Header("Global")]
        public float distanceMultiplier = 0.5f;
        public float waterDepth = 12;
        public float dolphinDistanceFromEdge = 0.15f;
        public int minCoinsForDoubling = 50;

        /// <summary>
        /// The order values draw the separator header first (0), then the section title (1).
        /// </summary>
        [Header(spacer, order = 0)]
        [Header("Swimming", order = 1)]
        [Space]
        public float startingVelocityX = 4;
        /// <summary>
        /// Range only limits the inspector slider to 0 through 10. Values set from code are not
        /// clamped.
        /// </summary>
        [Range(0, 10)]
        public float accelerationFlatness = 2f;
        public float estimatedAcceleration = 3f;
        public float estimatedDistance = 1000;
        public float jumpingPower = 10f;
        public float gravitationalAcceleration = 15f;
        public float gravitationalAccelerationUnderWater = 10f;
        public float maxFallingSpeed = 5f;
        public float jumpDiscretizationGrid = 1.5f;
        public float maxJumpHeight = 5f;
        public bool isHoldInput = true;

        [Header(spacer, order = 0)]
        [Header("Swiming depth regulation", order = 1)]
        [Space]
        public float targetSwimmingDepth = 7;
        public float fallingSmothingDistance = 2;

        [Header(spacer, order = 0)]
        [Space]
        [Header("Dash", order = 1)]
        public float dashCooldown = 7;
        public float dashDuration = .5f;
        public float dashSpeedMultiplier = 2;
        public float dashMinSpeed = 15;

        [Header(spacer, order = 0)]
        [Space]
        [Header("Obstacles", order = 1)]
        public float gridX = 1;
        public float gridY = 0.5f;
        public float spawnForwardDistance = 50;
        /// <summary>
        /// Starts as an empty array, so a new asset never holds null here.
        /// </summary>
        public ObjectSpawner[] spawnData = new ObjectSpawner[0];
    }

}
