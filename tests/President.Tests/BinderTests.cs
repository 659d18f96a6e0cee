using President.Binders;
using President.ViewModels;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// A view binds to its view model through a BindingContext: a binder shows the value at its
	// path, and a change the view model tells (SetDirty) reaches the view at the end of the frame.
	public class BinderTests
	{
		class TitleViewModel : ViewModel
		{
			public string title { get; set; }
		}

		// A label under a panel's BindingContext, inactive until its binder is set up.
		static TextMesh InactiveLabel(out BindingContext context)
		{
			var root = new GameObject("panel");
			context = root.AddComponent<BindingContext>();
			var label = new GameObject("label");
			label.SetActive(false);
			label.transform.parent = root.transform;
			return label.AddComponent<TextMesh>();
		}

		[Fact]
		public void TextBinderShowsTheViewModelsChangedProperty()
		{
			var text = InactiveLabel(out var context);
			text.gameObject.AddComponent<TextBinder>().Set("title", "<{0}>");
			text.gameObject.SetActive(true);

			var vm = new TitleViewModel { title = "first" };
			context.SetViewModel(vm);
			Assert.Equal("<first>", text.text);

			vm.title = "second";
			Assert.Equal("<first>", text.text);
			vm.SetDirty();
			PlayerLoop.Frame();
			Assert.Equal("<second>", text.text);
		}

		class PassiveViewModel : ViewModel
		{
			public string description { get; set; }
			public string icon { get; set; }
		}

		[Fact]
		public void PassiveTextBinderShowsItsTextPath()
		{
			var text = InactiveLabel(out var context);
			text.font = new Font();
			var binder = text.gameObject.AddComponent<TextBinderPassive>();
			// what the prefab sets on the binder: its text path and its icon path
			typeof(TextBinderPassive).GetField("m_targetTextPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.SetValue(binder, "description");
			typeof(TextBinderPassive).GetField("m_targetIconPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.SetValue(binder, "icon");
			text.gameObject.SetActive(true);

			context.SetViewModel(new PassiveViewModel { description = "Coin +10%", icon = "" });
			Assert.Equal("Coin +10%", text.text);
		}

		// A left-anchored tk2d label wider than twice its LineMove's maxTextWidth moves left by the excess, 10 per character.
		[Fact]
		public void LineMoveMovesATk2dLabelWiderThanItsLimit()
		{
			var label = new GameObject("label");
			label.AddComponent<tk2dTextMesh>().text = "Mayor2";
			label.AddComponent<President.UI.LineMove>().maxTextWidth = 20f;
			PlayerLoop.Frame();
			Assert.Equal(new Vector3(-20f, 0f, 0f), label.transform.localPosition);
		}
	
		class VolumeViewModel : ViewModel
		{
			public float volume;
			public CommandWithArg OnVolume;

			public VolumeViewModel()
			{
				OnVolume = x => volume = (float)x;
			}
		}

		[Fact]
		public void CommandBoundToASliderRunsWhenSlidAndNotWhenDisabled()
		{
			var root = new GameObject("panel");
			var context = root.AddComponent<BindingContext>();
			var knob = new GameObject("slider");
			knob.transform.parent = root.transform;
			var slider = knob.AddComponent<HorizontalSlider>();
			var commander = knob.AddComponent<HorizontalSliderCommander>();
			// what the prefab sets on the commander: the name of the view model's command
			typeof(Commander).GetField("m_command", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.SetValue(commander, "OnVolume");
			var vm = new VolumeViewModel();
			context.SetViewModel(vm);

			slider.OnPressed(Vector2.zero);
			slider.OnMove(Vector2.zero, new Vector2(150f, 0f));
			Assert.Equal(0.5f, vm.volume, 3);

			slider.SetEnable(false);
			slider.OnPressed(Vector2.zero);
			slider.OnMove(Vector2.zero, new Vector2(300f, 0f));
			Assert.Equal(0.5f, vm.volume, 3);
		}
	}
}
