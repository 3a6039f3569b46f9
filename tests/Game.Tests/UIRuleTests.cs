// Rules of the UI framework: the panel stack, the modal window's buttons, the countdown and the
// localization's fallback.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using Zalvevex.Scenes;

namespace Game.Tests
{
    public class UIRuleTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so this reset runs before every
        /// test. Each test therefore starts from the engine's reset state, not from objects left
        /// behind by earlier tests.
        /// </summary>
        public UIRuleTests()
        {
            Engine.Reset();
        }

        /// <summary>
        /// Counts how many times the panel stack calls OnSuspend and OnResume, so tests can assert
        /// the exact number of calls.
        /// </summary>
        public class RecordingPanel : Panel
        {
            public int Suspended;
            public int Resumed;

            public override void OnSuspend() { Suspended++; }
            public override void OnResume() { Resumed++; }
        }

        /// <summary>
        /// Builds a canvas root with three child panels and a PanelManager, then activates the root
        /// last. The panels start inactive, so a panel is visible only after the test opens or
        /// pushes it.
        /// </summary>
        private static PanelManager Canvas(out RecordingPanel a, out RecordingPanel b, out RecordingPanel c)
        {
            var root = SceneBuilder.Root("Canvas");
            root.AddComponent<RectTransform>();
            a = SceneBuilder.Child(root, "A").AddComponent<RecordingPanel>();
            b = SceneBuilder.Child(root, "B").AddComponent<RecordingPanel>();
            c = SceneBuilder.Child(root, "C").AddComponent<RecordingPanel>();
            a.gameObject.SetActive(false);
            b.gameObject.SetActive(false);
            c.gameObject.SetActive(false);
            var manager = root.AddComponent<PanelManager>();
            SceneBuilder.Activate(root);
            return manager;
        }

        [Fact]
        public void PushKeepsThePanelBelowSuspendedAndPopResumesIt()
        {
            var manager = Canvas(out var a, out var b, out _);

            // Trace: opening a and then pushing b makes b current, suspends a once and leaves both
            // active. Popping b makes a current again, resumes it once and hides b.
            a.Open();
            b.Push();
            Assert.Same(b, manager.CurrentPanel);
            Assert.Equal(1, a.Suspended);
            Assert.True(a.gameObject.activeSelf && b.gameObject.activeSelf);

            b.Pop();
            Assert.Same(a, manager.CurrentPanel);
            Assert.Equal(1, a.Resumed);
            Assert.False(b.gameObject.activeSelf);
            Assert.True(a.IsOpened);
        }

        [Fact]
        public void OpenClosesTheWholeStackAndShowsOnlyTheGivenPanel()
        {
            var manager = Canvas(out var a, out var b, out var c);

            // Open on c replaces the whole stack of a and b, so both are hidden rather than
            // suspended. Popping c then leaves an empty stack, with CurrentPanel null. Panel a is
            // never resumed because nothing returns to it.
            a.Open();
            b.Push();
            c.Open();
            Assert.Same(c, manager.CurrentPanel);
            Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);

            c.Pop();
            Assert.Null(manager.CurrentPanel);
            Assert.Equal(0, a.Resumed);
        }

        /// <summary>
        /// Passing false to SetParent keeps the child's local transform values instead of keeping
        /// its world position.
        /// </summary>
        private static GameObject Text(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.AddComponent<TextMeshProUGUI>();
            return go;
        }

        /// <summary>
        /// Builds a ModalWindow prefab with a header, content, frame, close button and button
        /// template, and fills the window's private fields through SceneBuilder.Set. It then
        /// registers the prefab under ModalManager.PrefabPath, the path the tests below use through
        /// ModalManager.PushWindow.
        /// </summary>
        private static void RegisterModalPrefab()
        {
            var prefab = PrefabAsset.Create("ModalWindow");
            prefab.AddComponent<RectTransform>();
            var window = prefab.AddComponent<ModalWindow>();
            var frame = new GameObject("Frame");
            frame.transform.SetParent(prefab.transform, false);
            var close = new GameObject("Close");
            close.transform.SetParent(frame.transform, false);
            var template = new GameObject("Button");
            template.transform.SetParent(frame.transform, false);
            Text(template, "Label");
            SceneBuilder.Set(window, "_header", Text(frame, "Header").GetComponent<TextMeshProUGUI>());
            SceneBuilder.Set(window, "_content", Text(frame, "Content").GetComponent<TextMeshProUGUI>());
            SceneBuilder.Set(window, "_frame", frame.AddComponent<RectTransform>());
            SceneBuilder.Set(window, "_closeButton", close.AddComponent<Button>());
            SceneBuilder.Set(window, "_buttonTemplate", template.AddComponent<Button>());
            Resources.Register(ModalManager.PrefabPath, prefab);
        }

        /// <summary>
        /// Finds a button by its GameObject name and returns null when no button has that name. A
        /// test uses the null result to check that a replaced button is gone.
        /// </summary>
        private static Button ButtonOf(ModalWindow window, string label)
        {
            foreach (var button in window.GetComponentsInChildren<Button>())
            {
                if (button.name == label)
                    return button;
            }
            return null;
        }

        [Fact]
        public void AButtonRunsItsActionThenClosesTheWindow()
        {
            Canvas(out _, out _, out _);
            RegisterModalPrefab();
            int yes = 0, closed = 0;

            // Trace: clicking YES runs its action once and the OnClosed callback once. After one
            // engine step the window compares equal to null, because Unity's overloaded == treats
            // a destroyed object as null.
            var window = ModalManager.PushWindow();
            window.Show(new ModalWindowParams { Header = "H", Content = "C", OnClosed = () => closed++ },
                new ButtonSetUp("YES", () => yes++), new ButtonSetUp("NO"));
            ButtonOf(window, "YES").onClick.Invoke();
            Engine.Step();

            Assert.Equal(1, yes);
            Assert.Equal(1, closed);
            Assert.True(window == null);
        }

        [Fact]
        public void AButtonWhoseActionShowsNewContentKeepsTheWindowOpen()
        {
            Canvas(out _, out _, out _);
            RegisterModalPrefab();
            var window = ModalManager.PushWindow();

            // The Next action shows the same window again with new content and a single Ok button.
            // The test expects the window to stay active after the click, with Next replaced by
            // Ok.
            window.Show(ModalWindowParams.Default.SetContent("first"),
                new ButtonSetUp("Next", () => window.Show(ModalWindowParams.Default.SetContent("second"), new ButtonSetUp("Ok"))));
            ButtonOf(window, "Next").onClick.Invoke();
            Engine.Step();

            Assert.True(window != null && window.gameObject.activeSelf);
            Assert.Null(ButtonOf(window, "Next"));
            Assert.NotNull(ButtonOf(window, "Ok"));
        }

        [Fact]
        public void AWindowCoveredByAnotherIgnoresItsStackSensitiveButtons()
        {
            Canvas(out _, out _, out _);
            RegisterModalPrefab();
            int ignored = 0, taken = 0;
            // The lower window gets two buttons. Ignored uses the default settings, while Taken
            // sets ignoreWhenStack to false and closeOnClick to false. Once another window is
            // pushed on top, only Taken's action runs when clicked.
            var below = ModalManager.PushWindow();
            below.Show(ModalWindowParams.Default,
                new ButtonSetUp("Ignored", () => ignored++),
                new ButtonSetUp("Taken", () => taken++, ignoreWhenStack: false, closeOnClick: false));
            ModalManager.PushWindow().Show(ModalWindowParams.Default, ButtonSetUp.Default);

            ButtonOf(below, "Ignored").onClick.Invoke();
            ButtonOf(below, "Taken").onClick.Invoke();

            Assert.Equal(0, ignored);
            Assert.Equal(1, taken);
        }

        [Fact]
        public void CounterCountsDownFromOnAndCallsBackOnceAtZero()
        {
            var go = new GameObject("Counter");
            var text = go.AddComponent<TextMeshProUGUI>();
            // SceneBuilder.Set returns the component it was given, so the counter comes back
            // already wired to its text.
            var counter = SceneBuilder.Set(go.AddComponent<Counter>(), "_text", text);
            int finished = 0;

            // Trace with the target two seconds ahead: after the first second the text still reads
            // 00:02. One more second gives 00:01, and 1.5 more gives 00:00. By then the callback
            // registered with On has run exactly once.
            counter.Set(UnbiasedTime.Instance.Now().AddSeconds(2), false);
            Engine.Run(1f);
            Assert.Equal("00:02", text.text);

            counter.On(() => finished++);
            Engine.Run(1f);
            Assert.Equal("00:01", text.text);
            Engine.Run(1.5f);
            Assert.Equal("00:00", text.text);
            Assert.Equal(1, finished);
        }

        [Fact]
        public void AnUnknownCodeShowsAsItselfAndTheLanguageSwitchIsAnnounced()
        {
            // CurrentLanguage is static, so the test sets English at the start and restores it at
            // the end. The handler is removed before English is restored, so only the switch to
            // Polish is counted and changes ends at 1.
            LocalizationManager.CurrentLanguage = LocalizationManager.Language.English;
            int changes = 0;
            Action onChange = () => changes++;
            LocalizationManager.OnLanguageChange += onChange;

            Assert.Equal("Cancel", LocalizationManager.GetLocalizedText("Cancel"));
            Assert.Equal("no_such_code", LocalizationManager.GetLocalizedText("no_such_code"));
            LocalizationManager.CurrentLanguage = LocalizationManager.Language.Polish;
            LocalizationManager.OnLanguageChange -= onChange;
            string polish = LocalizationManager.GetLocalizedText("Cancel");
            LocalizationManager.CurrentLanguage = LocalizationManager.Language.English;

            Assert.Equal(1, changes);
            Assert.Equal("Anuluj", polish);
        }
    }
}
