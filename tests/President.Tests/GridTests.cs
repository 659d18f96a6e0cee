using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using President.App;
using President.Assets;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Views;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The views the player touches: a tap on the city picks the building under the finger (GridInput
	// casts a ray from the grid camera through the point onto the buildings' colliders), else the cell
	// under it; and a panel opened by name (Resources "Panels/<name>") closes by its own button.
	[Collection("GridTests")]
	public class GridTests : IDisposable
	{
		readonly List<GameObject> m_roots = new List<GameObject>();

		GameObject Root(string name, bool active = true)
		{
			var go = new GameObject(name);
			go.SetActive(active);
			m_roots.Add(go);
			return go;
		}

		public void Dispose()
		{
			foreach (var go in m_roots) UnityEngine.Object.Destroy(go);
			PlayerLoop.Frame();
		}

		static string Data()
		{
			for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "data", "defs"))) return Path.Combine(d.FullName, "data");
			throw new DirectoryNotFoundException("data");
		}

		// Every master from data/defs, read as DefManager reads what the server sends (empty without a file).
		static void LoadMasters()
		{
			var load = typeof(DefManager).GetMethod("LoadFromMsgPack", BindingFlags.NonPublic | BindingFlags.Static);
			foreach (var e in DefTypes.GetRemoteMasters())
			{
				var file = Path.Combine(Data(), "defs", e.GetType().GetField("url").GetValue(e) + ".json");
				var records = File.Exists(file) ? MiniJSON.Json.Deserialize(File.ReadAllText(file)) : new List<object>();
				var list = load.Invoke(null, new object[] { e.listType, MsgPack.Serialize(records) });
				typeof(Def<>).MakeGenericType(e.type).GetMethod("Load").Invoke(null, new[] { list });
			}
		}

		// What the scene sets on a component.
		static void Set(object o, string field, object value)
		{
			for (var t = o.GetType(); t != null; t = t.BaseType)
				t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(o, value);
		}

		// An asset as the loader hands it over.
		class Loaded : AssetHolder
		{
			public Loaded(UnityEngine.Object a) { asset = a; }
			public override IEnumerator Load(AssetLocation location, AssetLoadingContext context) { yield break; }
		}

		static void Tap(Vector2 screen)
		{
			Input.SetTouches(new UnityEngine.Touch { position = screen, phase = TouchPhase.Began });
			PlayerLoop.Frame();
			Input.SetTouches(new UnityEngine.Touch { position = screen, phase = TouchPhase.Ended });
			PlayerLoop.Frame();
		}

		[Fact]
		public void TapOnTheCityPicksTheBuildingUnderTheFingerElseTheCell()
		{
			LoadMasters();
			if (TimeProvider.defaultProvider == null)
				new GameObject("TimeProvider").AddComponent<TimeProvider>();
			TimeProvider.defaultProvider.SetAuthorizedTime(new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc));
			foreach (var type in new[] { typeof(FramerateController), typeof(MobController), typeof(PrefabCache), typeof(RendererHookManager), typeof(LanguageManager), typeof(ConstantBuildingImages) })
				Root(type.Name).AddComponent(type);
			MobController.Instance.enabled = false; // its mobs play no part

			// the grid, and the building prefab with the parts the code reaches for
			var facade = Root("GridFacade").AddComponent<GridFacade>();
			var prefab = Root("Building", false);
			prefab.AddComponent<RendererHook>();
			prefab.AddComponent<SpriteController>();
			prefab.AddComponent<Building>();
			prefab.SetActive(true);
			Set(facade, "m_buildingPrefab", prefab.GetComponent<Building>());

			// the grid camera as the scene holds it: in front of every layer, its ray cast onto the
			// layers the buildings' colliders stand on
			var cam = Root("GridCamera", false);
			cam.transform.position = new Vector3(0, 0, -10000);
			var camera = cam.AddComponent<Camera>();
			camera.orthographic = true;
			var gridCamera = cam.AddComponent<GridCamera>();
			Set(gridCamera, "m_pinchMin", 100f);
			Set(gridCamera, "m_pinchMax", 400f);
			var input = cam.AddComponent<GridInput>();
			Set(cam.AddComponent<LayerManager>(), "m_mask", (LayerMask)(1 << 0 | 1 << LayerManager.Grid | 1 << LayerManager.GridBG));
			cam.SetActive(true);

			// a house at cell (3, 2), made as InitBuildings makes it, with the collider its art gives:
			// the tile, a diamond 100 x 50 around the cell
			var buildings = new Buildings();
			var house = new BuildingModel(new Def<BuildingDef>.Ref(2), 1, 3, 2);
			buildings.Add(house);
			facade.session = new Session(new UserModel(1, "hash"), buildings);
			var building = facade.CreateBuilding(house, BuildingConfig.GetNormal(house));
			facade.AddBuilding(building);
			var art = ScriptableObject.CreateInstance<BuildingBaseAsset>();
			art.prefab = Root("model").transform;
			art.baseMesh = new Mesh { vertices = new[] { new Vector3(-50, 0, -10), new Vector3(0, 25, -10), new Vector3(50, 0, 10), new Vector3(0, -25, 10) }, triangles = new[] { 0, 1, 2, 0, 2, 3 } };
			art.baseMesh.RecalculateBounds();
			building.sprite.Present(new Loaded(art), new Loaded(null));

			// the city's normal mode (GridViewer), the camera over the house
			input.SetMode(true, true, true, true, false);
			gridCamera.ZoomTo(200f);
			gridCamera.MoveToGrid(new Vector2(3, 2));
			var center = new Vector2(Screen.width / 2f, Screen.height / 2f);

			Tap(center);
			Assert.Same(building, input.selectedBuilding);

			// an eighth of the screen up is 50 world units (the view is 400 high): the cell (3+1, 2-1)
			Tap(center + new Vector2(0, Screen.height / 8f));
			Assert.Null(input.selectedBuilding);
			Assert.Equal((4, 1), (input.selectedField.X, input.selectedField.Y));
		}

		[Fact]
		public void AlertOpenedByNameShowsItsMessageAndItsOkButtonClosesIt()
		{
			Application.SetFolders(Path.Combine(Path.GetTempPath(), "president-tests"), Data());
			var ui = Root("UICamera");
			ui.AddComponent<DisplayManager>().UICamera = ui.AddComponent<Camera>();
			var manager = Root("PanelManager").AddComponent<PanelManager>();

			// as a state shows an error (MainStates.Base.ProcessAlert); its show reaches what the caller
			// subscribes once Show has returned
			var alert = new Panels().Show<PanelGeneralAlert>("GeneralAlertPanel");
			var ok = 0;
			var showing = 0;
			alert.OnOk += () => ok++;
			alert.PanelShowing += () => showing++;
			alert.message = "E42";
			PlayerLoop.Frame();
			Assert.Equal(1, showing);
			Assert.Equal("E42", alert.transform.Find("Window/Message").GetComponent<TextMesh>().text);

			// a touch on OK as the panel hands it to its button: pressed, released, clicked with the panel as sender
			var button = alert.transform.Find("Window/OkButton").GetComponent<Button>();
			button.OnPressed(Vector2.zero);
			button.OnRelease(Vector2.zero);
			button.OnClick(alert.gameObject);
			PlayerLoop.Frame();
			Assert.Equal(1, ok);
			Assert.False(manager.HasPanel("GeneralAlertPanel"));
		}
	}

	// The engine stand-in's loop is one for the process: these run when no other test does.
	[CollectionDefinition("GridTests", DisableParallelization = true)]
	public class GridTestsCollection { }
}
