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

		[Fact]
		public void TextBinderShowsTheViewModelsChangedProperty()
		{
			var root = new GameObject("panel");
			var context = root.AddComponent<BindingContext>();
			var label = new GameObject("label");
			label.SetActive(false);
			label.transform.parent = root.transform;
			var text = label.AddComponent<TextMesh>();
			label.AddComponent<TextBinder>().Set("title", "<{0}>");
			label.SetActive(true);

			var vm = new TitleViewModel { title = "first" };
			context.SetViewModel(vm);
			Assert.Equal("<first>", text.text);

			vm.title = "second";
			Assert.Equal("<first>", text.text);
			vm.SetDirty();
			PlayerLoop.Frame();
			Assert.Equal("<second>", text.text);
		}
	}
}
