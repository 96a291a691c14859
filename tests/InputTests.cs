/*
 * Drives the input, player and key-binding components with simulated key presses, mouse positions
 * and frames. It checks movement, aiming, pausing, border clamping, key events and rebinding. The
 * helpers Keys and Player build their objects inside Engine.Build. Tests then set static game
 * flags, press or release keys through Input, advance with Engine.Step or Steps, and assert on
 * transforms, counters, UI text and keys.dat. The last test shows that keys.dat survives an
 * Engine.Reset.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Dalvavex.Tests
{
    public class InputTests : EngineTest
    {
        /// <summary>
        /// Counters raised by the listeners wired in Keys. xUnit builds a new class instance for
        /// each test, so every test starts them at zero.
        /// </summary>
        int ups;
        int holds;
        int anyKeys;

        /// <summary>
        /// Builds an input object with two bindings. Up answers W or UpArrow; it reports releases
        /// to ups and holds to upHeld, or to holds when no action is given. Down answers only S.
        /// Every release also adds to anyKeys. In the tests, GiveButtons()[0] is Up, the first
        /// entry of definedKeys.
        /// </summary>
        DalvavexInput Keys(UnityAction upHeld = null, UnityAction downHeld = null)
        {
            DalvavexInput input = Make<DalvavexInput>("Input");
            KeyController up = new KeyController { keyMap = "Up", primaryDefault = KeyCode.W, secondaryDefault = KeyCode.UpArrow };
            up.buttonUp = new UnityEvent();
            up.buttonUp.AddListener(() => ups++);
            up.buttonHold = new UnityEvent();
            up.buttonHold.AddListener(upHeld ?? (() => holds++));
            KeyController down = new KeyController { keyMap = "Down", primaryDefault = KeyCode.S, buttonHold = new UnityEvent() };
            down.buttonHold.AddListener(downHeld ?? (() => { }));
            input.definedKeys = new[] { up, down };
            input.anyButtonUp = new UnityEvent();
            input.anyButtonUp.AddListener(() => anyKeys++);
            return input;
        }

        /// <summary>
        /// Builds what the player needs: borders limiting it to ±5 on x and ±4 on y, a
        /// MainCamera-tagged camera ten units back, an Animator for the Blend parameter, and an Aim
        /// child that the tests find by name.
        /// </summary>
        PlayerController Player()
        {
            BordersController borders = Make<BordersController>("Borders");
            borders.maxPlayerPosition = new Vector3(5, 4, 0);
            Camera camera = Make<Camera>("Camera");
            camera.gameObject.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            PlayerController player = Make<PlayerController>("Player");
            player.walkSpeed = 3;
            player.gameObject.AddComponent<Animator>();
            Make<AimController>("Aim", player);
            return player;
        }

        [Fact]
        public void HeldKeysWalkThePlayerWhoTurnsTowardTheAimThatFollowsTheMouseUnlessPaused()
        {
            PlayerController player = null;
            Engine.Build(() =>
            {
                player = Player();
                Keys(player.WalkUp, player.WalkDown);
            });
            // The game is switched on before stepping. With the mouse at the right edge and middle
            // height, the aim lands at x = 2 and the player faces +x (up.x of 1).
            GameplayController.GameOn = true;
            Input.mousePosition = new Vector3(1920, 540, 0);
            Engine.Steps(2);
            Assert.Equal(2, player.transform.Find("Aim").position.x, 3);
            Assert.Equal(1, player.transform.up.x, 4);

            // Walking follows the player's facing, here +x. walkSpeed 3 over 30 steps gives 1.5,
            // so each step covers 1/60 s. Blend reads 1 while walking forward.
            Input.Press(KeyCode.W);
            Engine.Steps(30);
            Assert.Equal(1.5f, player.transform.position.x, 3);
            Assert.Equal(1, player.GetComponent<Animator>().GetFloat("Blend"), 3);
            Input.Release(KeyCode.W);
            // S walks backward: 20 steps at 3 units per second take 1 unit off, from 1.5 to 0.5.
            Input.Press(KeyCode.S);
            Engine.Steps(20);
            Assert.Equal(0.5f, player.transform.position.x, 3);
            Input.Release(KeyCode.S);

            // While paused, the aim ignores the new mouse position and keeps its offset of 2 from
            // the player, 0.5 + 2 = 2.5. Once unpaused, the player turns toward the top-centre
            // mouse, so up.y is close to 1.
            GameplayController.PauseOn = true;
            Input.mousePosition = new Vector3(960, 1080, 0);
            Engine.Steps(2);
            Assert.Equal(2.5f, player.transform.Find("Aim").position.x, 3);
            GameplayController.PauseOn = false;
            Engine.Steps(2);
            Assert.Equal(0.995f, player.transform.up.y, 3);
        }

        [Fact]
        public void ThePlayerIsClampedToTheBorders()
        {
            PlayerController player = null;
            Engine.Build(() => player = Player());
            // Each step pulls an out-of-range position back onto maxPlayerPosition, mirrored for
            // negative values, on each axis separately.
            player.transform.position = new Vector3(9, -9, 0);
            Engine.Step();
            Assert.Equal(new Vector3(5, -4, 0), player.transform.position);
            player.transform.position = new Vector3(-9, 9, 0);
            Engine.Step();
            Assert.Equal(new Vector3(-5, 4, 0), player.transform.position);
        }

        [Fact]
        public void KeysFireUpAndHoldFromEitherKeyAnyKeyFiresAndANullButtonIsRefused()
        {
            Engine.Build(() => Keys());
            KeyController up = DalvavexInput.GiveButtons()[0];

            // UpArrow held over 3 steps and W over 1 step give 4 holds. Each release gives one up,
            // 2 in all, and anyKeys ends at 4.
            Input.Press(KeyCode.UpArrow);
            Engine.Steps(3);
            Input.Release(KeyCode.UpArrow);
            Engine.Step();
            Input.Press(KeyCode.W);
            Engine.Step();
            Input.Release(KeyCode.W);
            Engine.Step();
            Assert.Equal((2, 4, 4), (ups, holds, anyKeys));

            // A wait with a null button is refused: Z is not bound, both defaults stay, and the
            // error is logged.
            up.WaitForPrimaryKey(null);
            up.WaitForSecondaryKey(null);
            Input.Press(KeyCode.Z);
            Engine.Step();
            Assert.Equal((KeyCode.W, KeyCode.UpArrow), (up.PrimaryCode, up.SecondaryCode));
            Assert.Contains("Error: givenKeyButton== null", Log);
        }

        [Fact]
        public void AClickedBindingButtonWaitsPulsingTakesTheNextKeyAndKeysDatKeepsItForTheNextStart()
        {
            // A keys.dat holding no valid bindings exists before the first start; the final check
            // expects no exception from reading it.
            File.WriteAllText(dataPath + "/keys.dat", "old");
            DisplayKeyBindsController display = null;
            Engine.Build(() =>
            {
                Keys();
                GameObject prefabs = Make<RectTransform>("Prefabs").gameObject;
                prefabs.SetActive(false);
                KeyControllerButton button = Make<KeyControllerButton>("KeyButton", prefabs.transform);
                button.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 30);
                button.labelText = Make<Text>("Label", button);
                button.primaryButtonText = Make<Text>("Primary", button);
                button.primaryButtonText.gameObject.AddComponent<LemPulse>();
                button.secondaryButtonText = Make<Text>("Secondary", button);
                button.secondaryButtonText.gameObject.AddComponent<LemPulse>();
                display = Make<DisplayKeyBindsController>("KeyBinds");
                display.keyControllButton = button.gameObject;
                display.buttonMargin = 10;
                Make<RectTransform>("Content%", display);
            });
            Engine.Step();

            // Rows are 200 by 30 with a margin of 10. The content is 200 + 2·10 = 220 wide and
            // 2·30 + 3·10 = 90 tall. Row centres sit at -(10 + 15) = -25 and -(10 + 30 + 10 + 15)
            // = -65.
            RectTransform content = Find<RectTransform>(display, "Content%");
            Assert.Equal(2, content.childCount);
            Assert.Equal((220f, 90f), (content.sizeDelta.x, content.sizeDelta.y));
            KeyControllerButton first = content.GetChild(0).GetComponent<KeyControllerButton>();
            Assert.Equal(-25f, first.GetComponent<RectTransform>().anchoredPosition.y);
            Assert.Equal(-65f, content.GetChild(1).GetComponent<RectTransform>().anchoredPosition.y);
            Assert.Equal(("Up", "W", "UpArrow"), (first.labelText.text, first.primaryButtonText.text, first.secondaryButtonText.text));

            // X is pressed a step before the click, so the waiting binding does not take it. While
            // waiting, the text shows ??? in red and pulses. Z, pressed afterward, becomes the
            // primary key, turns the text white again and stops the pulse.
            Input.Press(KeyCode.X);
            Engine.Step();
            first.PrimaryClicked();
            LemPulse pulse = first.primaryButtonText.GetComponent<LemPulse>();
            Assert.Equal(("???", Color.red, true), (first.primaryButtonText.text, first.primaryButtonText.color, pulse.onOff));
            Engine.Step();
            Input.Press(KeyCode.Z);
            Engine.Step();
            Assert.Equal(("Z", Color.white, false), (first.primaryButtonText.text, first.primaryButtonText.color, pulse.onOff));
            Assert.True(File.Exists(dataPath + "/keys.dat"));

            // After a reset and rebuild, Up is read from keys.dat: primary Z, secondary still the
            // UpArrow default. PrimaryKeys maps the name Up to Z.
            Engine.Reset();
            Engine.Build(() => Keys());
            Assert.Equal((KeyCode.Z, KeyCode.UpArrow), (DalvavexInput.GiveButtons()[0].PrimaryCode, DalvavexInput.GiveButtons()[0].SecondaryCode));
            Assert.Equal(KeyCode.Z, DalvavexInput.PrimaryKeys["Up"]);
            Assert.DoesNotContain("Exception", Log);
        }
    }
}
