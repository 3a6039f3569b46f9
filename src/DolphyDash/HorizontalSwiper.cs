/*
 * Runs a carousel of instantiated copies laid out in a row under this object, which one camera
 * renders into a shared RenderTexture. PopulateContainer must run before any input moves the row,
 * since the movement code indexes objectsContainer. Each frame Update either runs an automatic
 * centring set by CenterSwiperOnObject or the prev/next buttons, or turns keyboard and touch input
 * into currentScrollSpeed, moves the row, decays the speed and, when nothing is held, lerps each
 * object to its snapped slot. UpdateTargetPositions keeps one slot per object and selects
 * whichever object sits in slot 0; GameObjectSelected fires once per settle and SwiperMoved fires
 * on movement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using Zalvevex.Common;
namespace Zalvevex.DolphyDash
{
    public class HorizontalSwiper : MonoBehaviour
    {
        #region Variables: Inspector
        /// <summary>
        /// Created once by the first Awake and reused by later instances; CarouselRenderTexture
        /// reads it.
        /// </summary>
        public static RenderTexture SwiperRenderTexture; // there should be only one instance of HorizontalSwiper object at a time, as its main camera uses one RenderTexture, thats why there is static

        [Tooltip("Defines the difference between objects in swiper.")]
        [Header("Swiper Variables")]
        public Vector3 PositionDifference;
        public Camera AssosiatedCamera;

        [Header("Swiper Controls")]
        public bool AllowKeyboard = true;
        public KeyCode KeyboardLeftKey = KeyCode.LeftArrow;
        public KeyCode KeyboardRightKey = KeyCode.RightArrow;
        public bool AllowMouse = true;
        public bool AllowTouch = true;

        /// <summary>
        /// Tripled once in Start, so the effective rate is three times the inspector value, e.g. 2
        /// becomes 6.
        /// </summary>
        [Range(0, 10)]
        public float ScrollSpeed = 2f;
        public bool Interactable = true;

        [Tooltip("Makes Swiper decelerate over time.")]
        [Header("Swiper Options")]
        public bool KeepVelocity = true;
        /// <summary>
        /// Multiplier applied to currentScrollSpeed each frame while KeepVelocity is on; at 0.7 a
        /// speed of 0.4 becomes 0.28, then 0.196, until it falls below 0.001 and is zeroed.
        /// </summary>
        [Range(0.1f, 0.9f)]
        [Tooltip("The more sustain there it, the slower the deceleration will be.")]
        public float VeclocitySustainRate = 0.7f;

        public Button ButtonPrev;
        public Button ButtonNext;
	/// <summary>
	/// Set when a touch begins in the central screen area; only such touches drag the row or end a
	/// drag.
	/// </summary>
	private bool correctTap = false;
        #endregion



        #region Variables: State Based
        /// <summary>
        /// Raised on the first settling frame, carrying the object that sits in slot 0.
        /// </summary>
        public BetterEvent<GameObject> GameObjectSelected = new BetterEvent<GameObject>(10);
        public BetterEvent SwiperMoved = new BetterEvent(10);

        // objects displayed in swiper
        List<GameObject> objectsContainer;
        /// <summary>
        /// Parallel to objectsContainer: entry i is the snapped slot nearest object i's current
        /// position.
        /// </summary>
        List<Vector3> targetPositionsForObjects;
        /// <summary>
        /// Lerp factor for snapping; it grows by deltaTime on each settling frame and is reset when
        /// a key or touch is released, so each settle eases in again.
        /// </summary>
        float snapTimer = 0;
        private GameObject currentlySelectedGameObject;

        // Mouse wheel variables
        float previousInputPosition;
        float inputPositionCurrent;
        bool scrolledWheel;
        float currentScrollSpeed;
        /// <summary>
        /// Lets GameObjectSelected fire only on the first settling frame after a release or a
        /// centring call.
        /// </summary>
        bool eventSent = false;

        // others
        bool allowedToMove = false;

        /// <summary>
        /// True when the selection has an earlier object; MoveAllRight centres that one.
        /// </summary>
        private bool CanSwipeRight { get { return objectsContainer.IndexOf(currentlySelectedGameObject) > 0; } }
        /// <summary>
        /// True when a later object exists; MoveAllLeft centres it.
        /// </summary>
        private bool CanSwipeLeft { get { return objectsContainer.IndexOf(currentlySelectedGameObject) < (objectsContainer.Count - 1); } }
        /// <summary>
        /// While true, Update ignores user input and only runs UpdatePositionsOverTime.
        /// </summary>
        bool isMovingAutomatically = false;
        /// <summary>
        /// Remaining x distance the row must travel to bring the chosen object to local x = 0.
        /// </summary>
        float targetDistance;
        #endregion
        #region Functions: Public
        /// <summary>
        /// Replaces the contents: destroys the previous copies, instantiates each given object,
        /// adds the swing rotation, hides marked parts, lays the copies out and wires the buttons.
        /// The list must not be empty, since the first copy becomes the selection.
        /// </summary>
        public void PopulateContainer(List<GameObject> gameobjectsForContainer)
        {
            if (this.objectsContainer == null)
                this.objectsContainer = new List<GameObject>();
            if (targetPositionsForObjects == null)
                targetPositionsForObjects = new List<Vector3>();

            EraseContainer();

            // The passed objects are only templates; the carousel holds and later destroys its own
            // copies.
            this.objectsContainer.AddRange(gameobjectsForContainer.Select(Instantiate));

            // All runs the lambda on each copy in turn and stops at the first false result, so
            // here it serves as a loop.
            this.objectsContainer.All(x => x.AddComponent<RotateSkinOverTime>() && true);

            this.objectsContainer.All(x =>
            {
                // GetComponentsInChildren also includes the copy itself, so a marker on its root
                // deactivates the whole copy.
                var children = x.GetComponentsInChildren<DisableInCarousel>();
                foreach (var item in children)
                {
                    item.gameObject.SetActive(false);
                }     
                return true;
            });

            SettleObjectsInContainer();

            ButtonsSetUp();
        }

        public GameObject GetByFunc(Func<GameObject, bool> func)
        {
            for (int i = 0; i < objectsContainer.Count; i++)
            {
                if (func(objectsContainer[i]))
                    return objectsContainer[i];
            }
            return null;
        }
        #endregion
        #region Functions: Private
        /// <summary>
        /// Destroy takes effect at the end of the frame, but both lists are cleared at once so new
        /// copies start at index 0.
        /// </summary>
        private void EraseContainer()
        {
            foreach (GameObject go in objectsContainer)
                GameObject.Destroy(go);
            objectsContainer.Clear();
            targetPositionsForObjects.Clear();
        }

        /// <summary>
        /// Places copy i at PositionDifference * i under this object, so the first copy sits at the
        /// origin and is selected; with an x offset of 2, copies land at x = 0, 2, 4.
        /// </summary>
        private void SettleObjectsInContainer()
        {
            for (int i = 0; i < objectsContainer.Count; i++)
            {
                objectsContainer[i].transform.parent = this.gameObject.transform;
                objectsContainer[i].transform.localPosition = PositionDifference * i;
                targetPositionsForObjects.Add(GetTargetPointForObject(objectsContainer[i].transform.localPosition));
            }

            // mark the first onject as currently selected
            currentlySelectedGameObject = objectsContainer[0];
        }

        /// <summary>
        /// Snaps a position to the nearest slot by rounding x / PositionDifference.x; with offset
        /// (2, 0, 1), x = -3.2 gives -1.6, index -2, slot (-4, 0, 2), its z made positive so slots
        /// recede on both sides. Math.Round rounds halves to even, so a ratio of exactly 2.5 picks
        /// slot 2.
        /// </summary>
        private Vector3 GetTargetPointForObject(Vector3 objectPosition)
        {
            if (Math.Abs(PositionDifference.x) <= 0)
                return new Vector3(0f, 0f, 0f);
            int closestObjectIndex = (int)Math.Round(objectPosition.x / PositionDifference.x, 0);
            var closestPoint = PositionDifference * closestObjectIndex;
            closestPoint = new Vector3(closestPoint.x, closestPoint.y, Mathf.Abs(closestPoint.z));
            return closestPoint;
        }

        /// <summary>
        /// Recomputes every slot from current positions and selects the object whose slot rounds to
        /// index 0; if none does, the previous selection stays.
        /// </summary>
        private void UpdateTargetPositions()
        {
            for (int i = 0; i < objectsContainer.Count; i++)
            {
                targetPositionsForObjects[i] = GetTargetPointForObject(objectsContainer[i].transform.localPosition);
                if (targetPositionsForObjects[i] == Vector3.zero)
                {
                    currentlySelectedGameObject = objectsContainer[i];
                }
            }
        }
        #endregion
        #region Unity
        /// <summary>
        /// Creates the shared 1024×1024 texture with a 24-bit depth buffer and 4x antialiasing only
        /// if none exists, then points this instance's camera at it; AssosiatedCamera must be
        /// assigned.
        /// </summary>
        void Awake()
        {
            if (SwiperRenderTexture == null)
            {
                SwiperRenderTexture = new RenderTexture(1024, 1024, 24, RenderTextureFormat.ARGB32);
                SwiperRenderTexture.antiAliasing = 4;
            }
            AssosiatedCamera.targetTexture = SwiperRenderTexture;
        }

        void Start()
        {
            ScrollSpeed *= 3f;
        }


        void Update()
        {
            // When not Interactable, both manual input and automatic centring pause.
            if (!Interactable)
                return;
            if (isMovingAutomatically)
            {
                UpdatePositionsOverTime();
                return;
            }

            HandleMovement();
        }

        /// <summary>
        /// Input sets currentScrollSpeed, MoveObjects applies it, DecelerateSpeed decays it, and
        /// snapping runs only on frames with no key, mouse button, touch or scroll wheel input.
        /// </summary>
        void HandleMovement()
        {
            if (AllowKeyboard)
            {
                // Holding a key sets the speed rather than adding to it; with both keys held,
                // right wins because it is checked second.
                if (Input.GetKey(KeyboardLeftKey))
                    currentScrollSpeed = -ScrollSpeed * Time.deltaTime;

                if (Input.GetKey(KeyboardRightKey))
                    currentScrollSpeed = ScrollSpeed * Time.deltaTime;

                // Releasing either key restarts the snap easing and re-arms the selection event.
                if (Input.GetKeyUp(KeyboardLeftKey) || Input.GetKeyUp(KeyboardRightKey))
                {
                    snapTimer = 0;
                    eventSent = false;
                }
            }


            // A touch that begins outside the central area returns at once; later frames of it
            // cannot drag because correctTap stays false, yet as held input they still block
            // snapping.
            if (AllowTouch && Input.touchCount > 0)
            {
                // do not allow for ItemCarouselButtonPrev/Next tap movement
                if (Input.GetTouch(0).phase == TouchPhase.Began) 
               {
                    	var touchPosition = Input.GetTouch(0).position;
			// On a 1080×1920 screen the tap must fall between x 270 and 810 and between y 384 and
			// 1536.
			if(touchPosition.x > Screen.width*0.25f && touchPosition.x < Screen.width*0.75f && touchPosition.y > Screen.height*0.2f && touchPosition.y < Screen.height*0.8f)
				correctTap = true;
			else
				return;
		}	
                // Finger movement is scaled by screen width: a 54 px move on a 1080 px screen at
                // ScrollSpeed 6 and deltaTime 0.016 gives about 0.48, which MoveObjects clamps to
                // 0.4.
                if ((Input.GetTouch(0).phase == TouchPhase.Moved) && correctTap )
                    currentScrollSpeed = Input.GetTouch(0).deltaPosition.x * ScrollSpeed * Time.deltaTime / Screen.width * 100;


                if (Input.GetTouch(0).phase == TouchPhase.Ended && correctTap)
                {
                    snapTimer = 0;
                    eventSent = false;
			correctTap = false;
                }
            }

            // check if ready to move
            if (Mathf.Abs(currentScrollSpeed) > 0.01f)
                allowedToMove = true;
            else if (currentScrollSpeed == 0)
                allowedToMove = false;

            // operational
            MoveObjects();
            // Decaying after the move lets this frame's input move the row once at full value.
            DecelerateSpeed();

            // snaping
            bool hasInput = Input.GetKey(KeyboardLeftKey) || Input.GetKey(KeyboardRightKey) || Input.GetMouseButton(0) || Input.touchCount > 0 || (Input.GetAxis("Mouse ScrollWheel") != 0);
            // Mouse button 0 and the scroll wheel count as held input here, though neither sets
            // the speed in this method.
            if (!hasInput)
                SnapObjects();
        }

        /// <summary>
        /// While KeepVelocity is on and the row still drifts, snapping waits for the speed to reach
        /// zero. Otherwise each object lerps toward its slot with t = snapTimer, so the steps grow
        /// over time and objects land exactly once snapTimer reaches 1.
        /// </summary>
        private void SnapObjects()
        {
            if (KeepVelocity && Math.Abs(currentScrollSpeed) > 0)
            {
                // do nothin'
            }
            else
            {
                snapTimer += Time.deltaTime;
                for (int i = 0; i < objectsContainer.Count; i++)
                {
                    objectsContainer[i].transform.localPosition = LerpVectors(objectsContainer[i].transform.localPosition, targetPositionsForObjects[i], snapTimer);
                }
                // send event this indicates first entry into this code section
                if (eventSent == false)
                {
                    // Fires once per settle, then updates which prev/next buttons are shown.
                    GameObjectSelected.Invoke(currentlySelectedGameObject);
                    RefreshButtons();
                    eventSent = true;
                }
            }
        }

        /// <summary>
        /// Clamps the speed to 0.4 slot spacings per frame and stops at the ends by checking the
        /// first object. For a positive spacing of 2 with 5 objects, moving negative stops once its
        /// x is below -8.1 and moving positive once it is above 0.1; the check comes before the
        /// step, so one step can pass a bound.
        /// </summary>
        private void MoveObjects()
        {
            if (currentScrollSpeed == 0)
                return;

            // control speed
            if (currentScrollSpeed > 0.4f)
                currentScrollSpeed = 0.4f;

            if (currentScrollSpeed < -0.4f)
                currentScrollSpeed = -0.4f;

            //check interval
            if (currentScrollSpeed < 0)
            {
                Vector3 objectPosition = objectsContainer[0].transform.localPosition;
                if (objectPosition.x < ((objectsContainer.Count - 0.95f) * -PositionDifference.x))
                    return;
            }
            if (currentScrollSpeed > 0)
            {
                Vector3 objectPosition = objectsContainer[0].transform.localPosition;
                if (objectPosition.x > PositionDifference.x * 0.05f)
                    return;
            }

            // update
            foreach (GameObject go in objectsContainer)
            {
                if (allowedToMove)
                    go.transform.Translate(PositionDifference.x * currentScrollSpeed, 0, 0);
                // Depth follows x so objects recede with distance from the centre: with offset (2,
                // 0, 1), x = -3 gives z = 1.5.
                go.transform.localPosition = new Vector3(
                    go.transform.localPosition.x,
                    go.transform.localPosition.y,
                     Mathf.Abs(go.transform.localPosition.x) * (PositionDifference.z / PositionDifference.x));    // setup z coordiitn
            }

            // The centred object becomes the selection as soon as it rounds to slot 0.
            UpdateTargetPositions();

            if (allowedToMove)
            {
                // send message about object movement
                SwiperMoved.Invoke();
            }
        }

        /// <summary>
        /// The same translate-and-depth step as MoveObjects, for an absolute x distance, with no
        /// bounds check and no SwiperMoved event; the automatic centring uses it.
        /// </summary>
        private void MoveAllObjects(float distance)
        {
            foreach (GameObject go in objectsContainer)
            {
                go.transform.Translate(distance, 0, 0);
                go.transform.localPosition = new Vector3(
                    go.transform.localPosition.x,
                    go.transform.localPosition.y,
                     Mathf.Abs(go.transform.localPosition.x) * (PositionDifference.z / PositionDifference.x));    // setup z coordiitn
            }

            UpdateTargetPositions();
        }

        /// <summary>
        /// Without KeepVelocity the row moves only on frames with fresh input; with it, speed
        /// decays geometrically and drops to zero below 0.001 so snapping can begin.
        /// </summary>
        private void DecelerateSpeed()
        {
            if (!KeepVelocity)
            {
                currentScrollSpeed = 0;
                return;
            }

            if (Math.Abs(currentScrollSpeed) > 0.001f)
                currentScrollSpeed *= VeclocitySustainRate;
            else
                currentScrollSpeed = 0;
        }

        /// <summary>
        /// Mathf.Lerp clamps t to 0..1, so a snapTimer above 1 returns the target.
        /// </summary>
        private Vector3 LerpVectors(Vector3 from, Vector3 to, float t)
        {
            return new Vector3
            {
                x = Mathf.Lerp(from.x, to.x, t),
                y = Mathf.Lerp(from.y, to.y, t),
                z = Mathf.Lerp(from.z, to.z, t)
            };
        }

        public GameObject GetCurrentlySelectedObject()
        {
            // Unity's bool test treats a destroyed object as false, so a destroyed selection comes
            // back as a real null.
            return currentlySelectedGameObject ? currentlySelectedGameObject : null;
        }

        /// <summary>
        /// Returns a new array; PopulateContainer must have run first.
        /// </summary>
        public GameObject[] GetAllObjects()
        { return objectsContainer.ToArray(); }



        /// <summary>
        /// Starts an automatic move that brings the object's local x to 0: targetDistance is the
        /// negative of its x, so an object at x = 4 makes the row travel -4. The selection changes
        /// at once, and clearing eventSent makes GameObjectSelected fire when the move settles.
        /// </summary>
        public void CenterSwiperOnObject(GameObject objectBeToCenter)
        {
            eventSent = false;
            SwiperMoved.Invoke();
            currentlySelectedGameObject = objectBeToCenter;
            targetDistance = -objectBeToCenter.transform.localPosition.x;
            isMovingAutomatically = true;
        }

        #endregion


        /// <summary>
        /// Clearing listeners first keeps repeated PopulateContainer calls from stacking handlers.
        /// </summary>
        private void ButtonsSetUp()
        {
            if (ButtonPrev != null)
            {
                ButtonPrev.onClick.RemoveAllListeners();
                ButtonPrev.onClick.AddListener(MoveAllRight);
            }
            if (ButtonNext != null)
            {
                ButtonNext.onClick.RemoveAllListeners();
                ButtonNext.onClick.AddListener(MoveAllLeft);
            }
            RefreshButtons();
        }

        /// <summary>
        /// Hides Prev at the first object and Next at the last, so a single-object carousel shows
        /// neither.
        /// </summary>
        private void RefreshButtons()
        {
            if (ButtonPrev != null)
            {
                ButtonPrev.gameObject.SetActive(CanSwipeRight);
            }
            if (ButtonNext != null)
            {
                ButtonNext.gameObject.SetActive(CanSwipeLeft);
            }
        }

        private void MoveAllRight()
        {
            if (CanSwipeRight)
                CenterSwiperOnObject(objectsContainer[objectsContainer.IndexOf(currentlySelectedGameObject) - 1]);
        }

        private void MoveAllLeft()
        {
            if (CanSwipeLeft)
                CenterSwiperOnObject(objectsContainer[objectsContainer.IndexOf(currentlySelectedGameObject) + 1]);
        }

        /// <summary>
        /// Each frame moves the fraction deltaTime·ScrollSpeed of the remaining distance, so the
        /// motion eases out: remaining -4 at 60 fps with ScrollSpeed 6 moves -0.4 and leaves -3.6.
        /// Once what would remain rounds to 0.0 at one decimal, it snaps and hands control back to
        /// manual input.
        /// </summary>
        void UpdatePositionsOverTime()
        {
            if (isMovingAutomatically)
            {
                float distanceToMove = Mathf.Lerp(0, targetDistance, Time.deltaTime * ScrollSpeed);
                MoveAllObjects(Mathf.Lerp(0, targetDistance, Time.deltaTime * ScrollSpeed));
                var diff = Math.Round((Math.Abs(targetDistance)) - (Math.Abs(distanceToMove)), 1);
                if (diff <= 0)
                {
                    SnapObjects();
                    isMovingAutomatically = false;
                }
                else
                    targetDistance -= distanceToMove;

            }
        }
    }
}
