// Stand-in for the Unity player: the scenes "main" and "game", which are not written; this is the code that creates their root objects.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityPlayer
{
	static class Scenes
	{
		// The scene objects, by root object and the game's component types on it (by name, so that a type not yet
		// in the build is only reported); a root may also come from a prefab (see Prefab). Objects are made inactive, filled, then activated together, so each
		// one's Awake finds the others as Unity's scene load would.
		// From reading the callers: each type the code finds as a singleton (SingletonBehaviour<T>.Instance, i.e.
		// FindObjectOfType, or Singleton<T>.Instance, set in the object's Awake) and that no code creates, with what
		// finds itself on the same object (GetComponent).
		// Fade, GachaManager and SelectCompanyBackground are left out: the code makes them from Resources.
		// GameUI (the city's HUD, which sets its static Instance in Awake and stays inactive until the grid is activated, with the
		// InAppNotificationController among its children, whose Update reads the login's settings), UICamera with DisplayManager (whose
		// UICamera is the UI camera's own camera), GridCamera with its screen effect (GridInput and LayerManager sit on it: they use its camera), and GridFacade with the effects,
		// decorators and event handlers that it finds on itself (GetComponent(s)), OverlookController with its
		// OverlookCamera, and each root whose [SerializeField] references the code reaches come from their prefabs.
		static readonly (string root, string[] components)[] Main =
		{
			// Singleton<T> (the global one) sets its instance in Awake, so these wake before Main, which uses them in its own.
			("SoundManager", new[] { "SoundManager" }),
			("HttpManager", new[] { "HttpManager" }),
			("AssetVersionManager", new[] { "President.AssetVersionManager" }),
			("PrefabCache", new[] { "President.PrefabCache" }),
			("GameString", new[] { "GameString" }),
			("LanguageManager", new[] { "President.LanguageManager" }),
			("LocalNotificationManager", new[] { "President.LocalNotificationManager" }),
			("CookieManager", new[] { "CookieManager" }),
			("AlertLog", new[] { "AlertLog" }),
			("LODManager", new[] { "President.LODManager" }),
			("PurchaseListManager", new[] { "President.PurchaseListManager" }),
			("SceneTransitionManager", new[] { "President.SceneTransitionManager" }),
			("GameModel", new[] { "President.GameModel" }),
			("ConstantBuildingImages", new[] { "President.Models.ConstantBuildingImages" }),
			("AlreadyReadsController", new[] { "AlreadyReadsController" }),
			("Main", new[] { "President.App.Main" }),
			("Credentials", new[] { "Credentials" }),
			("ApiRequester", new[] { "President.Networking.ApiRequester" }),
			("ApiRegionManager", new[] { "ApiRegionManager" }),
			("AssetDownloader", new[] { "AssetDownloader" }),
			("AssetLoader", new[] { "AssetLoader" }),
			("DefManager", new[] { "DefManager" }),
			("FramerateController", new[] { "FramerateController" }),
			("GUIEventQueue", new[] { "GUIEventQueue" }),
			("HTTP", new[] { "HTTP" }),
			("MultiPlayManager", new[] { "MultiPlayManager" }),
			("MultiPlayLogManager", new[] { "MultiPlayLogManager" }),
			("FriendSocialManager", new[] { "FriendSocialManager" }),
			("NativeReceiver", new[] { "NativeReceiver" }),
			("PanelManager", new[] { "PanelManager" }),
			("PollingController", new[] { "PollingController" }),
			("PresidentDialogManager", new[] { "PresidentDialogManager" }),
			("TimeProvider", new[] { "TimeProvider" }),
			("TutorialController", new[] { "TutorialController" }),
			("TalkCharaManager", new[] { "President.TalkChara.TalkCharaManager" }),
			("PanelTimeMachine", new[] { "President.Tutorial.PanelTimeMachine" }),
			("UICamera", new[] { "President.Views.UICamera", "DisplayManager" }),
			("ActionSender", new[] { "ActionSender" }),
			("GameUI", new[] { "GameUI" }),
			("RendererHookManager", new[] { "RendererHookManager" }),
			("SlabPacker", new[] { "SlabPacker" }),
			("SlabCapture", new[] { "SlabCapture" }),
		};

		static readonly (string root, string[] components)[] Game =
		{
			("MobController", new[] { "MobController" }),
			("AttackerController", new[] { "AttackerController" }),
			("ExpStarController", new[] { "ExpStarController" }),
			("CollectCoinEffect", new[] { "CollectCoinEffect" }),
			("SmokeEffectController", new[] { "SmokeEffectController" }),
			("GridFacade", new[] { "President.Grid.GridFacade" }),
			("GridCamera", new[] { "President.Grid.GridCamera", "President.Grid.GridInput", "President.Grid.LayerManager" }),
			("GridRotator", new[] { "GridRotator" }),
			("GridSelector", new[] { "GridSelector" }),
			("BGManager", new[] { "BGManager" }),
			("LayeredBatchingManager", new[] { "LayeredBatchingManager" }),
			("BackBuildingViewManager", new[] { "BackBuildingViewManager" }),
			("BuildingSpriteLoader", new[] { "BuildingSpriteLoader" }),
			("OverlookController", new[] { "OverlookController" }),
			("OutOfBounds", new[] { "OutOfBounds" }),
			("PopulationVisualizationController", new[] { "PopulationVisualizationController" }),
			("HuntEventHandler", new[] { "HuntEventHandler" }),
			("EventPanelEffectController", new[] { "EventPanelEffectController" }),
		};

		public static void Register(string serverHost)
		{
			// This player is no Android device: the build setting that picks the game's native bridge points it at
			// the game's own PseudoNative.
			Type("Property").GetField("useNative").SetValue(null, false);
			UnityEngine.SceneManagement.SceneManager.Register("main", () => Create(Main, serverHost));
			UnityEngine.SceneManagement.SceneManager.Register("game", () => Create(Game, serverHost));
		}

		static void Create((string root, string[] components)[] objects, string serverHost)
		{
			var made = objects.Select(o =>
			{
				var go = Prefab(o.root) ?? new GameObject(o.root);
				go.SetActive(false);
				foreach (var name in o.components)
				{
					var type = Type(name);
					if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { Console.WriteLine("scene: no component " + name + " in the build yet"); continue; }
					var c = go.GetComponent(type) ?? go.AddComponent(type);
					if (type.Name == "Credentials") SetHosts(c, serverHost);
				}
				return go;
			}).ToList();
			foreach (var go in made) go.SetActive(true);
		}

		// A root object may be given as a prefab, Resources/Scenes/<root>.prefab.json under the data folder; its copy
		// comes inactive, to be woken with the others.
		static GameObject Prefab(string root)
		{
			if (!File.Exists(Path.Combine(Application.dataPath, "Resources", "Scenes", root + ".prefab.json"))) return null;
			GameObject prefab;
			// A prefab naming a type not yet in the build is reported, and the root made plain.
			try { prefab = Resources.Load<GameObject>("Scenes/" + root); }
			catch (InvalidDataException e) { Console.WriteLine("scene: prefab " + root + ": " + e.Message); return null; }
			bool active = prefab.activeSelf;
			prefab.SetActive(false);
			var go = UnityEngine.Object.Instantiate(prefab);
			prefab.SetActive(active);
			go.name = root;
			return go;
		}

		// Credentials' hosts point at the server stand-in (every host name resolves to its address, see PlayerNetwork);
		// the cookie domain is its address without the port.
		static void SetHosts(Component credentials, string serverHost)
		{
			int colon = serverHost.LastIndexOf(':');
			Set(credentials, "apiHost", serverHost);
			Set(credentials, "assetHost", serverHost);
			Set(credentials, "domain", colon < 0 ? serverHost : serverHost.Substring(0, colon));
		}

		static void Set(Component c, string name, string value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			var p = c.GetType().GetProperty(name, flags);
			if (p != null && p.CanWrite) p.SetValue(c, value);
			else c.GetType().GetField(name, flags)?.SetValue(c, value);
		}

		static Type[] s_types;

		internal static Type Type(string name)
		{
			var types = s_types ?? (s_types = Assembly.Load(new AssemblyName("President")).GetTypes());
			return types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
		}
	}
}
