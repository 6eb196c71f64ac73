// Scene "Main": the run's world (managers, runner, friend, camera, track and the "Default" pool) and
// the root objects of the UI; the canvases are in Lobby.cs, GameUI.cs and Popups.cs.
using PathologicalGames;
using tangent.tomrun.ui;
using tangent.tomrun.ui.game;
using tangent.tomrun.ui.lobby;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Set in BuildMain before BuildPopups runs, because BuildStore passes s_ui for the asset
        /// tab's refund button.
        /// </summary>
        static UIManager s_ui;
        /// <summary>
        /// Assigned inside the BuildPopups call's argument list, and read afterwards by BuildLobby
        /// and BuildGameUI to reach the PopupManager and the popups.
        /// </summary>
        static Transform s_popup;

        /// <summary>
        /// The order of calls matters: pools first, then the world, then the UI roots. Popups come
        /// before the lobby, and the lobby before the game UI.
        /// </summary>
        static void BuildMain()
        {
            // The pools wake first, so that PlatformPoolRegister finds "Default" and the effects have theirs.
            B.Go("Pool_Default", null).AddComponent<SpawnPool>().poolName = "Default";
            // The Effect pool gets one prefab pool for the gold-pocket coin explosion and is
            // handed to EffectManager as its effectPool.
            SpawnPool effects = B.Go("Pool_Effect", null).AddComponent<SpawnPool>();
            effects.poolName = "Effect";
            effects.CreatePrefabPool(new PrefabPool(Engine.NewPrefab("FX_GoldPocket_Coin_Explosion").transform));
            B.Go("EffectManager", null).AddComponent<EffectManager>().effectPool = effects;

            GameObject world = B.Go("InGame", null);
            TomInGameManager manager = B.Go("TomInGameManager", world).AddComponent<TomInGameManager>();
            B.Add<Animator>("Animator", manager);
            manager.m_runner = B.Add<TomRunnerController>("Runner", world);
            // The input manager sits on the runner's object. Its i_eventTrigger is filled only at
            // the end, with the touch panel returned by BuildGameUI.
            TomInGameInputManager input = manager.m_runner.gameObject.AddComponent<TomInGameInputManager>();
            manager.m_friend = B.Add<TomFriendController>("Friend", world);
            manager.m_friend.m_toyAnimator = B.Add<Animator>("Toy", manager.m_friend);
            manager.i_objToyHolder = B.Go("ToyHolder", manager.m_friend.m_toyAnimator);
            GoldPocketController pocket = manager.m_runner.m_GoldPocketController = B.Add<GoldPocketController>("GoldPocket", manager.m_runner);
            var curve = new GoldPocketController.Bezier { points = new Transform[4] };
            // The four control points, Point0 to Point3, form a single curve, and they keep that
            // index order in points.
            for (int i = 0; i < 4; i++) curve.points[i] = B.Go("Point" + i, pocket).transform;
            pocket.controlPoints = new System.Collections.Generic.List<GoldPocketController.Bezier> { curve };
            TomInGameCamera camera = B.Add<TomInGameCamera>("CameraBase", world);
            camera.m_target = manager.m_runner;
            manager.m_cameraShaker = B.Go("Shaker", camera).transform;
            // Main Camera is a child of the Shaker transform, so any movement applied to
            // m_cameraShaker also moves the camera.
            manager.m_mainCamera = B.Add<Camera>("Main Camera", manager.m_cameraShaker);
            manager.skyboxCamera = B.Add<SkyboxCamera>("SkyboxCamera", camera);
            manager.m_adDiamond = B.Add<Animator>("AdDiamond", world);
            DynamicPlatform track = B.Add<DynamicPlatform>("DynamicPlatform", world);
            track.m_builder = track.gameObject.AddComponent<PlatformBuilder>();
            PoolPrefabs(B.Add<PlatformPoolRegister>("PlatformPoolRegister", world).transform);

            GameObject ui = B.Go("UI", null, true, typeof(EventSystem));
            // s_ui is set here, before BuildPopups, because BuildStore reads it.
            UIManager uiManager = s_ui = ui.AddComponent<UIManager>();
            uiManager.i_tfmTom = B.Add<Animator>("Tom", world).transform;
            LobbyUIManager lobby = ui.AddComponent<LobbyUIManager>();
            GameUIManager game = ui.AddComponent<GameUIManager>();
            GameObject popups = uiManager.i_cvsPopup = B.Go("Canvas_Popup", null);
            BuildPopups(s_popup = popups.transform, lobby);
            BuildLobby(lobby);
            // BuildGameUI runs last because it reads s_character and the store that the earlier
            // calls set.
            input.i_eventTrigger = BuildGameUI(game);
        }
    }
}
