/*
 * Runs the combat scripts inside the test engine: attacks and their aim, napalm and drops, booms,
 * projectiles, hit points and deaths, the spawner, target selection and landed drops. Each test
 * builds a small scene inside Engine.Build, moves time forward with Engine.Step or Engine.Steps,
 * and then checks positions, hit points, scores and the shared static lists. The helpers give
 * objects a Collider2D where a test counts or touches them, so CountAt can find spawned booms,
 * crates and explosions through Physics2D.OverlapCircleAll. Statics such as
 * SpawnerController.EnemyList and MissionController.SuperHP start from their captured values in
 * each test through the EngineTest constructor.
 */
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Dalvavex.Tests
{
    public class CombatTests : EngineTest
    {
        /// <summary>
        /// Places a new object holding T at (x, y, 0) with the given tag and makes sure it has a
        /// Collider2D, so CountAt and the contact checks in these tests can find it.
        /// </summary>
        static T Unit<T>(string name, float x, float y = 0, string tag = "Untagged") where T : Component
        {
            T unit = Make<T>(name);
            unit.transform.position = new Vector3(x, y, 0);
            unit.gameObject.tag = tag;
            // The add is skipped when a Collider2D is already present on the object.
            if (!unit.GetComponent<Collider2D>())
                unit.gameObject.AddComponent<Collider2D>();
            return unit;
        }

        /// <summary>
        /// Returns a template object with a Collider2D under a new inactive "Prefabs" root, so the
        /// template is not active in the hierarchy while copies made from it can be counted. In the
        /// napalm test, CountAt(Vector3.zero, 3) expects 4, which shows that the two inactive
        /// templates left at the origin are not counted.
        /// </summary>
        static GameObject Prefab(string name, string tag = "Untagged")
        {
            RectTransform prefabs = Make<RectTransform>("Prefabs");
            prefabs.gameObject.SetActive(false);
            GameObject prefab = Make<Collider2D>(name, prefabs).gameObject;
            prefab.tag = tag;
            return prefab;
        }

        /// <summary>
        /// Counts the colliders overlapping the circle. The tests use it to count spawned booms,
        /// crates and explosions around a point.
        /// </summary>
        static int CountAt(Vector3 point, float radius)
        {
            return Physics2D.OverlapCircleAll(point, radius).Length;
        }

        /// <summary>
        /// Builds an attack with a one-second wait, a two-second cooldown and its two progress
        /// sliders as children. The artillery, napalm and drop tests all use it.
        /// </summary>
        static T Attack<T>() where T : AttackController
        {
            T attack = Make<T>("Attack");
            attack.waitTime = 1;
            attack.coolDownTime = 2;
            attack.waitSlider = Make<Slider>("Wait", attack);
            attack.cooldownSlider = Make<Slider>("Cooldown", attack);
            return attack;
        }

        /// <summary>
        /// Follows one artillery call from aim to the end of its cooldown: waitTime 1, coolDownTime
        /// 2, three booms 0.5 apart in time and a radius of 1.
        /// </summary>
        [Fact]
        public void TheAimOpensWhenReadyAndAClickCallsTheArtilleryWhereTheMouseIsWithBothSlidersFollowing()
        {
            AudioController audio = null;
            ArtilleryController artillery = null;
            AttackAimController aim = null;
            Engine.Build(() =>
            {
                audio = Managers();
                artillery = Attack<ArtilleryController>();
                artillery.noOfBooms = 3;
                artillery.radius = 1;
                artillery.timeDelay = 0.5f;
                artillery.boom = Prefab("Boom");
                aim = Make<AttackAimController>("Aim");
                aim.attachedAttack = artillery;
                // The aim starts hidden, so the first assertion shows that Rise opened it.
                aim.gameObject.SetActive(false);
            });
            Engine.Step();

            aim.Rise();
            Assert.True(aim.gameObject.activeSelf);
            // An offset of 100 by 50 pixels from AttackAimController.real must land the artillery
            // at (2, 1, 0), which works out to 50 pixels per world unit on both axes.
            Input.mousePosition = AttackAimController.real + new Vector3(100, 50, 0);
            aim.Clicked();
            Assert.False(aim.gameObject.activeSelf);
            Assert.Equal(new Vector3(2, 1, 0), artillery.transform.position);
            // After 31 frames the wait slider reads 0.5 to one decimal, which is half of the
            // one-second wait. The cooldown slider still reads full at this point.
            Engine.Steps(31);
            Assert.Equal(0.5f, artillery.waitSlider.value, 1);
            Assert.Equal(1f, artillery.cooldownSlider.value);
            Engine.Steps(31);
            // By frame 62 the wait is over and exactly one boom lies within radius 1 of the
            // artillery's point.
            Assert.Equal(1, CountAt(artillery.transform.position, 1));
            // Rise while the attack is busy must keep the aim closed and put the noBeeps clip on
            // the FX@ source made by Managers.
            aim.Rise();
            Assert.False(aim.gameObject.activeSelf);
            Assert.Equal(audio.noBeeps.clips[0], Find<AudioSource>(audio, "FX@").clip);
            // Another 61 frames bring all three booms and take the cooldown slider to about half.
            Engine.Steps(61);
            Assert.Equal(3, CountAt(artillery.transform.position, 1));
            Assert.Equal(0.5f, artillery.cooldownSlider.value, 1);
            // 61 more frames fill the cooldown slider, and only then does Rise open the aim again.
            Engine.Steps(61);
            Assert.Equal(1f, artillery.cooldownSlider.value);
            aim.Rise();
            Assert.True(aim.gameObject.activeSelf);
        }

        /// <summary>
        /// Napalm with four booms over a distance of 4 is expected to leave one boom at each of x =
        /// -2, -1, 0 and 1, one unit apart. The second Activate, 30 frames in, must add none, so
        /// the count within radius 3 of the origin stays 4.
        /// </summary>
        [Fact]
        public void NapalmLaysALineIgnoringARepeatActivateDropDropsItsObjectAndThePanelToggles()
        {
            NapalmController napalm = null;
            DropController drop = null;
            Engine.Build(() =>
            {
                napalm = Attack<NapalmController>();
                napalm.noOfBooms = 4;
                napalm.distance = 4;
                napalm.direction = new Vector3(2, 0, 0);
                napalm.boom = Prefab("Boom");
                drop = Attack<DropController>();
                drop.transform.position = new Vector3(0, 5, 0);
                drop.dropObject = Prefab("Crate");
            });
            Engine.Step();

            napalm.Activate();
            drop.Activate();
            Engine.Steps(30);
            // A second Activate while the first run is still under way. The counts below prove it
            // spawned nothing.
            napalm.Activate();
            Engine.Steps(70);

            foreach (float x in new[] { -2f, -1f, 0f, 1f })
                Assert.Equal(1, CountAt(new Vector3(x, 0, 0), 0.1f));
            Assert.Equal(4, CountAt(Vector3.zero, 3));
            // One collider at the drop's own point (0, 5, 0), where its crate is expected.
            Assert.Equal(1, CountAt(new Vector3(0, 5, 0), 0.1f));

            // A new object starts active, so the first SwitchPanel must hide the panel and the
            // second must show it again.
            AttackPanelController panel = Make<AttackPanelController>("Panel");
            panel.SwitchPanel();
            Assert.False(panel.gameObject.activeSelf);
            panel.SwitchPanel();
            Assert.True(panel.gameObject.activeSelf);
        }

        /// <summary>
        /// A boom of damage 30 and radius 1 at the origin. Near, at x = 1 and right on the edge,
        /// falls from 100 to 70, while Far at x = 5 keeps 100. The Base at (0, 1.5) lies outside
        /// the radius, yet MissionController.SuperHP is still expected to fall from the 100 set by
        /// MissionHud to 70.
        /// </summary>
        [Fact]
        public void ABoomHurtsEveryHPInItsRadiusAndTheSuperHPAndShakesTheCamera()
        {
            HPController near = null;
            HPController far = null;
            Transform camera = null;
            Engine.Build(() =>
            {
                MissionHud();
                near = Unit<HPController>("Near", 1);
                far = Unit<HPController>("Far", 5);
                near.baseHP = far.baseHP = 100;
                Unit<SuperHPController>("Base", 0, 1.5f);
                // The camera sits under a rig holding CameraController and EffectController. The
                // shake shows up as a non-zero local x on the camera child.
                CameraController rig = Make<CameraController>("Rig");
                rig.gameObject.AddComponent<EffectController>();
                camera = Make<Camera>("Camera", rig).transform;
                BoomController boom = Make<BoomController>("Boom");
                boom.damage = 30;
                boom.radius = 1;
            });
            Engine.Step();

            Assert.Equal((70f, 100f, 70f), (near.CurrentHP, far.CurrentHP, MissionController.SuperHP));
            Assert.NotEqual(0f, camera.localPosition.x);
        }

        /// <summary>
        /// Velocity 2 and a turn of -90 degrees about z, which points the up axis along +x, carry
        /// Straight to x = 1 after 30 frames, so one unit per 30 frames. Hover, left facing +y with
        /// a range of 1, must be gone by frame 32 with one explosion at (0, 1, 0).
        /// </summary>
        [Fact]
        public void AProjectileFliesAlongItsFacingAndEndsPastItsRangeOrTheBordersAHoverOneExploding()
        {
            ProjectileController straight = null;
            ProjectileController hover = null;
            Engine.Build(() =>
            {
                Make<BordersController>("Borders").maxProjectilePosition = new Vector3(3, 3, 0);
                straight = Make<ProjectileController>("Straight");
                straight.velocity = 2;
                straight.transform.rotation = Quaternion.Euler(0, 0, -90);
                hover = Make<ProjectileController>("Hover");
                hover.velocity = 2;
                hover.projectileType = ProjectileController.ProjectileType.Hover;
                hover.Range = 1;
                hover.explosion = Prefab("Explosion");
            });
            // At that rate Straight reaches about x = 3.07 by frame 92, past the border of 3, and
            // must be destroyed by then.
            Engine.Steps(30);
            Assert.Equal(1, straight.transform.position.x, 3);
            Engine.Steps(2);

            // Assert.False on a Unity object passes once the object is destroyed, because a
            // destroyed object converts to false.
            Assert.False(hover);
            Assert.Equal(1, CountAt(new Vector3(0, 1, 0), 0.1f));
            Engine.Steps(60);
            Assert.False(straight);
        }

        /// <summary>
        /// Shoot at x = 0.5 overlaps Target at 0 and, with damage 4, takes its HP from 10 to 6.
        /// Rocket at 5.5 overlaps the Base at 5 and, with damage 15, takes the super HP from 100 to
        /// 85. Both projectiles must be destroyed after their hit, all within one frame.
        /// </summary>
        [Fact]
        public void AShootProjectileHurtsTheHPItTouchesAndARocketTheSuperHP()
        {
            HPController target = null;
            ProjectileController shoot = null;
            ProjectileController rocket = null;
            Engine.Build(() =>
            {
                MissionHud();
                Make<BordersController>("Borders").maxProjectilePosition = new Vector3(9, 9, 0);
                target = Unit<HPController>("Target", 0);
                target.baseHP = 10;
                Unit<SuperHPController>("Base", 5);
                // Shoot keeps the default projectile type, and only Rocket is switched.
                shoot = Unit<ProjectileController>("Shoot", 0.5f);
                shoot.damage = 4;
                rocket = Unit<ProjectileController>("Rocket", 5.5f);
                rocket.projectileType = ProjectileController.ProjectileType.Rocket;
                rocket.damage = 15;
            });
            Engine.Step();

            Assert.Equal((6f, 85f), (target.CurrentHP, MissionController.SuperHP));
            Assert.False(shoot);
            Assert.False(rocket);
        }

        /// <summary>
        /// Each unit carries a different tag and is killed by AddHP(-100), which is more than any
        /// baseHP here. The score changes over the five tags must add up to 27, both in
        /// MissionController.MissionScore and in the ScoreText% label. The three listed units must
        /// also leave EnemyList and TargetList.
        /// </summary>
        [Fact]
        public void DeathsChangeTheScoreByTagLeaveTheirListsAndRescanTheGrid()
        {
            HPController[] units = null;
            MissionController mission = null;
            Engine.Build(() =>
            {
                mission = MissionHud();
                Make<AstarPath>("AStar");
                units = new[] { Unit<HPController>("E", 0, 0, "Enemy"), Unit<HPController>("A", 2, 0, "Allay"), Unit<HPController>("C", 4, 0, "Commando"),
                    Unit<HPController>("T", 6, 0, "Target"), Unit<HPController>("O", 8, 0, "Obstacle") };
                units[0].baseHP = 10;
                units[1].baseHP = 3;
                units[2].baseHP = 2;
                units[3].baseHP = units[4].baseHP = 1;
            });
            // The lists are filled by hand after the build, only for the units whose deaths must
            // remove them.
            SpawnerController.EnemyList.Add(units[0].gameObject);
            ObstaclesController.TargetList.AddRange(new[] { units[1].gameObject, units[3].gameObject });
            Engine.Step();
            // The first frame must not kill anyone, so every unit is still alive before the
            // damage.
            Assert.DoesNotContain(units, unit => !unit);

            foreach (HPController unit in units)
                unit.AddHP(-100);
            Engine.Step();

            Assert.Equal(27, MissionController.MissionScore);
            Assert.Equal("27", Find<Text>(mission, "ScoreText%").text);
            Assert.Empty(SpawnerController.EnemyList);
            Assert.Empty(ObstaclesController.TargetList);
            // AstarPath.active.ScanCount must be 3 once the deaths are processed, counting any
            // scan since AStar was built.
            Assert.Equal(3, AstarPath.active.ScanCount);
            Assert.DoesNotContain(units, unit => unit);
        }

        /// <summary>
        /// The bar is copied from the Bar template during the build and sits at the unit's position
        /// (-4, 4) before any frame runs. Losing 5 of 10 HP shows it at 0.5, and adding 10 brings
        /// the HP to full or beyond and hides it again.
        /// </summary>
        [Fact]
        public void TheHPBarShowsOnlyBelowFullHealth()
        {
            HPController unit = null;
            Engine.Build(() =>
            {
                unit = Unit<HPController>("Unit", -4, 4);
                unit.baseHP = 10;
                unit.gameObject.AddComponent<HPBarController>().hpBarPrefab = Prefab("Bar");
                // The Slider is a child of the template, so the copy under the unit carries it and
                // GetComponentInChildren finds it.
                Make<Slider>("Slider", unit.GetComponent<HPBarController>().hpBarPrefab.transform);
            });
            Slider bar = unit.GetComponentInChildren<Slider>();
            Assert.Equal(new Vector3(-4, 4, 0), bar.transform.position);
            Engine.Step();
            Assert.False(bar.gameObject.activeInHierarchy);

            unit.AddHP(-5);
            Engine.Step();
            Assert.True(bar.gameObject.activeInHierarchy);
            Assert.Equal(0.5f, bar.value);
            unit.AddHP(10);
            Engine.Step();
            Assert.False(bar.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// With minTime and maxTime both 1 the spawn interval is fixed: one enemy after the first
        /// frame and a second after 61 more.
        /// </summary>
        [Fact]
        public void TheSpawnerFillsTheEnemyListWithEnemiesAimedAtThePlayerAndResetTargetsAimsThemAgain()
        {
            SpawnerController spawner = null;
            Engine.Build(() =>
            {
                MissionController.PlayerController = Make<PlayerController>("Player");
                // The player object is inactive, but its transform is still what the enemies must
                // target.
                MissionController.PlayerController.gameObject.SetActive(false);
                spawner = Make<SpawnerController>("Spawner");
                spawner.minTime = spawner.maxTime = 1;
                GameObject enemy = Prefab("Enemy");
                enemy.AddComponent<AIDestinationSetter>();
                enemy.AddComponent<TargetSelectController>();
                enemy.AddComponent<GetExactObject>().exactObject = enemy;
                spawner.enemies = new[] { enemy };
            });
            Engine.Step();
            Assert.Single(SpawnerController.EnemyList);
            Engine.Steps(61);

            Assert.Equal(2, SpawnerController.EnemyList.Count);
            foreach (GameObject enemy in SpawnerController.EnemyList)
            {
                // Every spawned enemy must be parented under the spawner and aim its
                // AIDestinationSetter at the player's transform.
                Assert.Same(spawner.transform, enemy.transform.parent);
                Assert.Same(MissionController.PlayerController.transform, enemy.GetComponent<AIDestinationSetter>().target);
            }
            // After the player is replaced, ResetTargets must point every listed enemy at the new
            // player's transform.
            MissionController.PlayerController = Make<PlayerController>("Player2");
            SpawnerController.ResetTargets();
            Assert.All(SpawnerController.EnemyList, enemy => Assert.Same(MissionController.PlayerController.transform, enemy.GetComponent<AIDestinationSetter>().target));
        }

        /// <summary>
        /// The candidates are made before the build and listed by hand. The obstacles are Far at x
        /// = 5 and Near at x = 2. The enemies sit at (0, -6) and (0, 3), plus a third at (0, 1)
        /// that is destroyed. Object.Destroy is deferred, so the step lets the destruction take
        /// effect. The expected enemy target is then Enemy2 at distance 3, not the nearer destroyed
        /// one, and the obstacle target is Near at distance 2.
        /// </summary>
        [Fact]
        public void TargetsAreTheNearestObstacleOrEnemyRangeTurnsTowardThemAndEnemyBlendFollowsSpeed()
        {
            GameObject nearObstacle = Unit<RectTransform>("Near", 2).gameObject;
            ObstaclesController.TargetList.AddRange(new[] { Unit<RectTransform>("Far", 5).gameObject, nearObstacle });
            SpawnerController.EnemyList.AddRange(new[] { Unit<RectTransform>("Enemy1", 0, -6).gameObject, Unit<RectTransform>("Enemy2", 0, 3).gameObject, Unit<RectTransform>("Gone", 0, 1).gameObject });
            Object.Destroy(SpawnerController.EnemyList[2]);
            Engine.Step();
            AIDestinationSetter toObstacle = null;
            AIDestinationSetter toEnemy = null;
            RangeController range = null;
            EnemyController walker = null;
            Engine.Build(() =>
            {
                toObstacle = Make<AIDestinationSetter>("ToObstacle");
                toObstacle.gameObject.AddComponent<TargetSelectController>().targetType = TargetType.Obstacle;
                range = Make<RangeController>("Range", toObstacle);
                toEnemy = Make<AIDestinationSetter>("ToEnemy");
                toEnemy.gameObject.AddComponent<TargetSelectController>().targetType = TargetType.Enemy;
                walker = Make<EnemyController>("Walker");
                walker.walkSpeed = 6;
                walker.gameObject.AddComponent<Animator>();
            });
            // Targets are expected as soon as the build finishes, before any frame runs.
            Assert.Same(SpawnerController.EnemyList[1].transform, toEnemy.target);
            Assert.Same(nearObstacle.transform, toObstacle.target);

            // After one frame the obstacle seeker's target must become its own Range child, turned
            // to face +x toward Near at (2, 0).
            Engine.Step();
            Assert.Same(range.transform, toObstacle.target);
            Assert.Equal(1, range.transform.up.x, 3);
            // Near moves to (9, 0), and Walker moves 0.1 units before the next frame.
            nearObstacle.transform.position = new Vector3(9, 0, 0);
            walker.transform.position = new Vector3(0.1f, 0, 0);
            Engine.Step();
            Assert.Same(nearObstacle.transform, toObstacle.target);
            Assert.Equal(1, range.transform.up.y, 3);
            // After Walker covers 0.1 units in one frame with walkSpeed 6, the Animator's Blend
            // parameter is expected at 1.
            Assert.Equal(1, walker.GetComponent<Animator>().GetFloat("Blend"), 3);
        }

        /// <summary>
        /// Heal falls under a parachute beside the Base and must not heal while the parachute is
        /// attached. Ammo and EnemyHeal are on the ground from the start but away from anything
        /// they could feed.
        /// </summary>
        [Fact]
        public void ALandedDropHealsTheSuperHPAddsClampedAmmoOrHealsAnEnemyAndIsUsedUp()
        {
            DropItemController heal = null;
            DropItemController ammo = null;
            DropItemController enemyHeal = null;
            HPController enemy = null;
            Engine.Build(() =>
            {
                MissionHud();
                Unit<SuperHPController>("Base", 0);
                enemy = Unit<HPController>("Enemy", 10, 0, "Enemy");
                enemy.baseHP = 10;
                heal = Unit<DropItemController>("Heal", 0.5f);
                heal.hpGain = 20;
                Make<ParaController>("Para", heal);
                ammo = Unit<DropItemController>("Ammo", 20);
                ammo.ammoGain = 5;
                enemyHeal = Unit<DropItemController>("EnemyHeal", 30);
                enemyHeal.hpGain = 3;
                ammo.onGround = enemyHeal.onGround = true;
            });
            Engine.Step();
            // One frame with Heal touching the Base but still under its parachute leaves the super
            // HP at its starting 100.
            Assert.Equal(100f, MissionController.SuperHP);

            // Drop detaches the parachute, which must be gone after the next frame. Heal sits at x
            // = 50 for that frame, touching nothing while it lands.
            heal.GetComponentInChildren<ParaController>().Drop();
            heal.transform.position = new Vector3(50, 0, 0);
            // Ammo is set to 8 and the enemy brought to 5 of 10 HP, so both gains can be measured.
            MissionController.Ammo = 8;
            enemy.AddHP(-5);
            Engine.Step();
            Assert.Null(heal.GetComponentInChildren<ParaController>());
            heal.transform.position = ammo.transform.position = Vector3.zero;
            enemyHeal.transform.position = enemy.transform.position;
            Engine.Step();

            // Expected values: super HP 100 + 20 = 120, not capped at the start value; ammo 8 + 5
            // = 13, clamped to 10; enemy HP 5 + 3 = 8. All three drops must be destroyed once
            // used.
            Assert.Equal((120f, 10, 8f), (MissionController.SuperHP, MissionController.Ammo, enemy.CurrentHP));
            Assert.False(heal || ammo || enemyHeal);
        }
    }
}
