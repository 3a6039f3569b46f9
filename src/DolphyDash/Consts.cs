/*
 * Holds global constants: view range and height, physics layer indices and animator parameter
 * hashes. The layer indices start at -1 and are filled in Initialize by looking up each layer
 * name. Until then, a check such as SceneObject's existence-collider test matches no object,
 * because gameObject.layer is never negative. The animator hashes are computed when the class is
 * first used, so they can be passed to Animator calls in place of strings.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{

    public class Consts : Manager<Consts>
    {
        public class GameplayParameters
        {
            /// <summary>
            /// Read by BaseSpawner.Initialise and by SceneObject.wasSeen, so both use the same
            /// horizon.
            /// </summary>
            public static float viewRange = 20;
            public static float viewHeight = 20;
        }

        public class Layer
        {
            /// <summary>
            /// A value of -1 marks a layer that has not been resolved yet.
            /// </summary>
            public static int deadlyCollider = -1;
            public static int player = -1;
            public static int pickup = -1;
            public static int goldRush = -1;
            public static int water = -1;
            public static int air = -1;
            public static int existenceCollider = -1;
            public static int cameraView = -1;
        }

        public class AnimationHashes
        {
            /// <summary>
            /// Animator.StringToHash is deterministic, so these hashes match the parameter names
            /// set up in the animator controllers.
            /// </summary>
            public static int Play = Animator.StringToHash("Play");
            public static int isSwimming = Animator.StringToHash("isSwimming");
            public static int JumpingLoops = Animator.StringToHash("JumpingLoops");
            public static int DashStarted = Animator.StringToHash("DashStarted");
            public static int isHeadStart = Animator.StringToHash("isHeadStart");
            public static int highJump = Animator.StringToHash("HighJump");
            public static int Died = Animator.StringToHash("Died");
            public static int Continued = Animator.StringToHash("Continued");
        }

        protected override void Initialize()
        {
            base.Initialize();

            // LayerMask.NameToLayer returns -1 for a name not defined in the project, so a missing
            // layer keeps the unresolved value.
            Layer.deadlyCollider = LayerMask.NameToLayer("DeadlyCollider");
            Layer.player = LayerMask.NameToLayer("Player");
            Layer.pickup = LayerMask.NameToLayer("Pickup");
            Layer.goldRush = LayerMask.NameToLayer("GoldRush");
            Layer.water = LayerMask.NameToLayer("Water");
            Layer.air = LayerMask.NameToLayer("Air");
            Layer.existenceCollider = LayerMask.NameToLayer("ExistenceCollider");
            Layer.cameraView = LayerMask.NameToLayer("CameraView");
        }
    }

}
