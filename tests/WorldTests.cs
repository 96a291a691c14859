/*
 * Exercises world and interface components in scene-level tests. These cover the obstacle field
 * and its placement helpers, the options panel's pause, credits scrolling, and menus with and
 * without a slider. They also cover small GUI helpers, the black fade, custom events, camera shake
 * and layers, and Anima2D controls and IK groups. Most tests build their objects through
 * Engine.Build and drive frames with Engine.Step or Steps. They then check transforms, colours,
 * active states and static controller state.
 */
using System.Collections.Generic;
using System.Reflection;
using Anima2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Dalvavex.Tests
{
    public class WorldTests : EngineTest
    {
        [Fact]
        public void ObstaclesFillTheCellsBeyondTheInnerBorderAndThePlacementHelpersPlaceTurnAndRegister()
        {
            ObstaclesController field = null;
            RectTransform parent = null;
            Transform turned = null;
            Engine.Build(() =>
            {
                Make<AstarPath>("AStar");
                RectTransform prefabs = Make<RectTransform>("Prefabs");
                prefabs.gameObject.SetActive(false);
                field = Make<ObstaclesController>("Field");
                field.trenchPrefab = Make<RectTransform>("Trench", prefabs).gameObject;
                field.allayPrefab = Make<RectTransform>("Allay", prefabs).gameObject;
                field.obstaclePrefabs = new[] { Make<RectTransform>("Rock", prefabs).gameObject };
                field.borderOutside = new Vector3(4, 4, 0);
                field.borderInside = new Vector3(1, 1, 0);
                field.trenchValue = 0.6f;
                field.allayValue = 0.5f;
                field.scale = 0.37f;
                parent = Make<RectTransform>("Parent");
                PlaceHolderController placeHolder = Make<PlaceHolderController>("PlaceHolder", parent);
                placeHolder.transform.position = new Vector3(3, 3, 0);
                placeHolder.objectToInstantiate = Make<BaseObstacleController>("Bunker", prefabs).gameObject;
                turned = Make<RandomRotateController>("Turned").transform;
            });

            // Cells lie on whole coordinates from -4 to 4 and are filled only where both |x| and
            // |y| exceed the inner border of 1, giving 6 × 6 = 36 children. Rock cells are not
            // counted as targets; the target list must hold one entry more than the other cells.
            Assert.Equal(36, field.transform.childCount);
            int targets = 0;
            foreach (Transform cell in field.transform)
            {
                Assert.InRange(Mathf.Abs(cell.position.x), 2, 4);
                Assert.InRange(Mathf.Abs(cell.position.y), 2, 4);
                targets += cell.name == "Rock(Clone)" ? 0 : 1;
            }
            Assert.InRange(targets, 1, 35);
            Assert.Equal(targets + 1, ObstaclesController.TargetList.Count);
            // The A* graph is scanned exactly once after the field is filled.
            Assert.Equal(1, AstarPath.active.ScanCount);
            // After a step, the placeholder has been replaced by its Bunker at the same position,
            // leaving one child under Parent. The random turn is a multiple of 90 degrees, since
            // |up.x| + |up.y| is 1 only for axis-aligned directions.
            Engine.Step();
            Assert.Equal(("Bunker(Clone)", new Vector3(3, 3, 0)), (parent.GetChild(0).name, parent.GetChild(0).position));
            Assert.Equal(1, parent.childCount);
            Assert.Equal(1, Mathf.Abs(turned.up.x) + Mathf.Abs(turned.up.y), 3);
        }

        [Fact]
        public void OptionsPauseAndFreezeTheFxInGameAndSwitchActiveDoesNothingOutsideOne()
        {
            OptionsController options = null;
            AudioController audio = null;
            Engine.Build(() =>
            {
                audio = Managers();
                options = Make<OptionsController>("Options");
                Make<RectTransform>("OptionsPanel%", options);
            });
            GameObject panel = options.transform.Find("OptionsPanel%").gameObject;
            // Outside a game, SwitchActive leaves the panel inactive. With GameOn set, it opens
            // the panel, stops time and pauses the playing FX. A second call restores time scale 1
            // and the sound.
            Engine.Step();
            options.SwitchActive();
            Assert.False(panel.activeSelf);

            GameplayController.GameOn = true;
            // A playing FX clip is needed so the pause and resume of sound can be seen.
            AudioController.PlayFXNow(Sounds(5).clips[0], false);
            options.SwitchActive();
            Assert.True(panel.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(AudioController.IsFXPlaying());
            options.SwitchActive();
            Assert.Equal(1f, Time.timeScale);
            Assert.True(AudioController.IsFXPlaying());
        }

        [Fact]
        public void CreditsShowAndScrollThenHide()
        {
            CreditsController credits = null;
            Engine.Build(() =>
            {
                credits = Make<CreditsController>("Credits");
                credits.scrolingSpeed = -1;
                Make<ScrollRect>("Scroll", credits);
                Make<Image>("Image", credits);
            });
            ScrollRect scroll = credits.GetComponentInChildren<ScrollRect>();
            Assert.False(scroll.gameObject.activeSelf);

            // Credits stay hidden until started. The normalized position reads 0.69 after 30 steps
            // on both runs, so QuitCredits followed by StartCredits starts the scroll over.
            credits.StartCredits();
            Engine.Steps(30);
            Assert.True(scroll.gameObject.activeSelf && credits.GetComponentInChildren<Image>().gameObject.activeSelf);
            Assert.Equal(0.69f, scroll.verticalNormalizedPosition, 3);
            credits.QuitCredits();
            Assert.False(scroll.gameObject.activeSelf || credits.GetComponentInChildren<Image>().gameObject.activeSelf);
            Engine.Step();
            credits.StartCredits();
            Engine.Steps(30);
            Assert.Equal(0.69f, scroll.verticalNormalizedPosition, 3);
        }

        [Fact]
        public void AMenuWithoutASliderShowsHidesAndSwitchesByActivation()
        {
            GenericGUIController menu = null;
            Engine.Build(() => menu = Make<GenericGUIController>("Menu"));
            // Without a LemSlider, the menu only toggles its own active state, and GiveState
            // reports that state.
            Assert.False(menu.GiveState());

            menu.ShowMenu(true);
            Assert.True(menu.gameObject.activeSelf);
            menu.SwitchGUI();
            Assert.False(menu.gameObject.activeSelf);
            menu.SwitchGUI();
            Assert.True(menu.GiveState());
        }

        /// <summary>
        /// Hidden positions depend on the side and size. Up moves the 100 × 50 rect 50 up and Right
        /// moves it 100 right. Full-screen Down and Left use the 1920 × 1080 screen instead: -1080
        /// and -1920. Within 120 steps the rect reaches the origin, and later returns.
        /// </summary>
        [Theory]
        [InlineData(LemSlider.LemSliderAlign.Up, 0, 50, false)]
        [InlineData(LemSlider.LemSliderAlign.Down, 0, -1080, true)]
        [InlineData(LemSlider.LemSliderAlign.Right, 100, 0, false)]
        [InlineData(LemSlider.LemSliderAlign.Left, -1920, 0, true)]
        public void AMenuWithASliderSlidesInAndOutOnItsSide(LemSlider.LemSliderAlign align, float hiddenX, float hiddenY, bool fullScreen)
        {
            GenericGUIController menu = null;
            Engine.Build(() =>
            {
                menu = Make<GenericGUIController>("Menu");
                menu.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 50);
                menu.gameObject.AddComponent<LemSlider>().sliderAlign = align;
                menu.GetComponent<LemSlider>().isFullScreen = fullScreen;
            });
            RectTransform rect = menu.GetComponent<RectTransform>();
            Assert.Equal(new Vector2(hiddenX, hiddenY), rect.anchoredPosition);

            menu.SwitchGUI();
            Engine.Steps(120);
            Assert.Equal(new Vector2(0, 0), rect.anchoredPosition);
            Assert.True(menu.GiveState());
            menu.SwitchGUI();
            Engine.Steps(120);
            Assert.Equal(new Vector2(hiddenX, hiddenY), rect.anchoredPosition);
        }

        [Fact]
        public void MoveUpClicksPulsesAndTheGridToggle()
        {
            // The window is created before Other, so MoveUp must move it to the last sibling,
            // index 1, as well as activate it.
            RectTransform canvas = Make<RectTransform>("Canvas");
            GUIMoveUpController window = Make<GUIMoveUpController>("Window", canvas);
            window.gameObject.SetActive(false);
            Make<RectTransform>("Other", canvas);
            window.MoveUp();
            Assert.Same(window.transform, canvas.GetChild(1));
            Assert.True(window.gameObject.activeSelf);

            GUIClickController click = Make<GUIClickController>("Click");
            List<string> clicks = new List<string>();
            click.onLeft.AddListener(() => clicks.Add("left"));
            click.onRight.AddListener(() => clicks.Add("right"));
            click.onMiddle.AddListener(() => clicks.Add("middle"));
            // Clicks are sent out of order to show that each button reaches only its own event.
            foreach (PointerEventData.InputButton button in new[] { PointerEventData.InputButton.Middle, PointerEventData.InputButton.Left, PointerEventData.InputButton.Right })
                click.OnPointerClick(new PointerEventData { button = button });
            Assert.Equal(new[] { "middle", "left", "right" }, clicks);

            // Text and Image pulse their alpha alike: with speed 2, alpha reads 0.5 after 15 steps
            // and 0.167 after 35.
            LemPulse text = Make<Text>("Text").gameObject.AddComponent<LemPulse>();
            LemPulse image = Make<Image>("Image").gameObject.AddComponent<LemPulse>();
            text.speed = image.speed = 2;
            Engine.Steps(15);
            Assert.Equal(0.5f, text.GetComponent<Text>().color.a, 3);
            Assert.Equal(0.5f, image.GetComponent<Image>().color.a, 3);
            Engine.Steps(20);
            Assert.Equal(0.167f, text.GetComponent<Text>().color.a, 3);

            // Each GridButtonHold flips the grid object's active state.
            GridController grid = Make<GridController>("Grid");
            grid.gridObject = canvas.gameObject;
            grid.GridButtonHold();
            Assert.False(canvas.gameObject.activeSelf);
            grid.GridButtonHold();
            Assert.True(canvas.gameObject.activeSelf);
        }

        [Fact]
        public void FadeBlackFadesInCallsBackAndFadesOutHoldingTheGameMeanwhile()
        {
            RawImage dark = null;
            Engine.Build(() =>
            {
                dark = Make<RawImage>("Dark");
                dark.color = new Color(0, 0, 0, 0);
                dark.gameObject.AddComponent<FadeBlackController>();
            });
            bool called = false;

            // The callback records whether the image was fully black when it ran. The game is held
            // from the call until the fade out ends.
            FadeBlackController.FadeBlack(() => called = dark.color.a >= 1);
            Assert.True(GameplayController.HoldOn);
            Engine.Steps(110);
            Assert.True(called);
            Engine.Steps(140);
            Assert.True(dark.color.a <= 0);
            Assert.False(GameplayController.HoldOn);
        }

        [Fact]
        public void RiseCallsTheResponseOfEveryEnabledListener()
        {
            DalvavexEvent raised = new DalvavexEvent();
            int responses = 0;
            DalvavexEventListener[] listeners = new DalvavexEventListener[3];
            Engine.Build(() =>
            {
                for (int i = 0; i < 3; i++)
                {
                    listeners[i] = Make<DalvavexEventListener>("Listener" + i);
                    listeners[i].dalvavexEvent = raised;
                    listeners[i].Response = new UnityEvent();
                    listeners[i].Response.AddListener(() => responses++);
                }
            });
            // Disabling one of the three listeners leaves 2 responses to Rise.
            listeners[1].enabled = false;

            raised.Rise();

            Assert.Equal(2, responses);
        }

        [Fact]
        public void TheCameraShakesByDecayingTraumaAndMovesWithItsLayers()
        {
            CameraController rig = null;
            EffectController effect = null;
            Transform camera = null;
            LEMPlanController layer = null;
            Engine.Build(() =>
            {
                // With testModeSet on the config, holding S with Alpha1 pressed shakes the camera.
                // Steps here last 0.013 s.
                Make<ConfigController>("Config").testModeSet = true;
                rig = Make<CameraController>("Rig");
                effect = rig.gameObject.AddComponent<EffectController>();
                effect.shakeTraumaDecay = 1;
                camera = Make<Camera>("Camera", rig).transform;
                layer = Make<LEMPlanController>("Layer");
                layer.transform.position = new Vector3(1, 2, 0);
                layer.ratio = 0.5f;
            });
            Engine.Step(0.013f);
            Assert.Equal(new Vector3(0, 0, -10), camera.localPosition);

            Input.Press(KeyCode.S);
            Input.Press(KeyCode.Alpha1);
            Engine.Steps(4, 0.013f);
            Assert.NotEqual(0f, camera.localPosition.x);
            // Releasing S lets trauma decay at rate 1. Within 60 steps the camera is back at its
            // rest position, (0, 0, -10).
            Input.Release(KeyCode.S);
            Engine.Steps(60, 0.013f);
            Assert.Equal(new Vector3(0, 0, -10), camera.localPosition);

            // A Single effect call adds 0.5 trauma once, which also decays away. An OverTime call
            // whose curve is a constant 30 keeps the camera shaking.
            Engine.Build(() => Make<EffectCallController>("Single").amountOfTrauma = 0.5f);
            Engine.Step(0.013f);
            Assert.NotEqual(0f, camera.localPosition.x);
            Engine.Steps(60, 0.013f);
            Assert.Equal(new Vector3(0, 0, -10), camera.localPosition);
            EffectCallController overTime = Make<EffectCallController>("OverTime");
            overTime.effectCallType = EffectCallController.EffectCallType.OverTime;
            overTime.traumaOverTime = new AnimationCurve(new Keyframe(0, 30));
            Engine.Steps(3, 0.013f);
            Assert.NotEqual(0f, camera.localPosition.x);

            // SetCameraPosition drops the z value to 0, and the layer with ratio 0.5 that started
            // at (1, 2, 0) must end at (3, 2, 0).
            rig.SetCameraPosition(new Vector3(4, 1, 3), false);
            Engine.Step();
            Assert.Equal(new Vector3(4, 1, 0), CameraController.CameraPosition);
            Assert.Equal(new Vector3(3, 2, 0), layer.transform.position);
        }

        /// <summary>
        /// Records the order of UpdateIK calls in a static list shared by all instances, so the
        /// test clears it before the step under test.
        /// </summary>
        class OrderedIk : Ik2D
        {
            public static List<OrderedIk> solved = new List<OrderedIk>();

            public override void UpdateIK()
            {
                solved.Add(this);
            }
        }

        [Fact]
        public void AControlFollowsItsBoneAndTakesItsColourAndAnIkGroupSolvesItsIksInOrder()
        {
            Bone2D bone = null;
            Control control = null;
            OrderedIk[] iks = null;
            Engine.Build(() =>
            {
                bone = Make<Bone2D>("Bone");
                bone.color = new Color(0.2f, 0.4f, 0.6f, 0.5f);
                bone.transform.position = new Vector3(1, 2, 0);
                bone.transform.rotation = Quaternion.Euler(0, 0, 90);
                control = Make<Control>("Control");
                // The bone transform and the IK list are private fields, so they are set by
                // reflection. The list is given in reverse order, Ik2 before Ik1.
                typeof(Control).GetField("m_BoneTransform", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(control, bone.transform);
                iks = new[] { Make<OrderedIk>("Ik1"), Make<OrderedIk>("Ik2") };
                IkGroup group = Make<IkGroup>("Group");
                typeof(IkGroup).GetField("m_IkComponents", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(group, new List<Ik2D> { iks[1], iks[0] });
            });
            OrderedIk.solved.Clear();
            Engine.Step();

            // The control copies the bone's colour with alpha forced to 1, along with its position
            // and rotation. The group solves in its list order, and both IKs end disabled.
            Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1), control.color);
            Assert.Equal((bone.transform.position, bone.transform.rotation), (control.transform.position, control.transform.rotation));
            Assert.Equal(new[] { iks[1], iks[0] }, OrderedIk.solved);
            Assert.False(iks[0].enabled || iks[1].enabled);
        }
    }
}
