/*
 * Each test gets a new UpdateListForm, filled with three titles and shown without blocking, then
 * works it through controls found by name. Dispose releases the form after every test. List order
 * comes from the form, so tests refer to items by index or through _List.Items.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Xunit;

namespace VelsaTo.QualityControl.UpdateManager.Tests
{
	/// <summary>
	/// UpdateListForm as a caller fills and drives it.
	/// </summary>
	public class UpdateListFormTests : IDisposable
	{
		private readonly NativeResourceReader _Strings = new NativeResourceReader(@"Resources\UpdateManagerRes.dll");
		private readonly UpdateListForm _Form;
		private readonly CheckedListBox _List;
		private readonly Button _Update;

		public UpdateListFormTests()
		{
			Hashtable updates = new Hashtable();
			// The description uses both tags: <br> becomes one line break and <p> becomes two.
			updates["Alpha"] = "First line<br>second line<p>next paragraph";
			updates["Beta"] = "Beta fixes";
			updates["Gamma"] = "Gamma adds";
			_Form = new UpdateListForm(_Strings);
			_Form.SetListBox(updates);
			_Form.Show();
			_List = (CheckedListBox) _Form.Controls["_UpdateListBox"];
			_Update = (Button) _Form.Controls["_ButtonUpdate"];
		}

		public void Dispose()
		{
			_Form.Dispose();
		}

		[Fact]
		public void ShowsTheSelectedUpdatesDescriptionWithLineBreaks()
		{
			_List.SelectedItem = "Alpha";
			Assert.Equal("First line\nsecond line\n\nnext paragraph", _Form.Controls["_UpdateDescriptionRichTextBox"].Text);
		}

		[Fact]
		public void UpdateIsEnabledByACheckAndDisabledWhenTheLastCheckIsCleared()
		{
			Assert.False(_Update.Enabled);
			// Update stays enabled while any item is checked: clearing item 0 leaves item 1
			// checked, and only clearing item 1 disables Update.
			_List.SetItemChecked(0, true);
			_List.SetItemChecked(1, true);
			Assert.True(_Update.Enabled);
			_List.SetItemChecked(0, false);
			Assert.True(_Update.Enabled);
			_List.SetItemChecked(1, false);
			Assert.False(_Update.Enabled);
		}

		[Fact]
		public void UpdateHandsOnTheCheckedTitlesInListOrder()
		{
			Queue handedOn = null;
			_Form.UpdateClicked += updateQueue => handedOn = updateQueue;
			// Items are checked as 2 then 0 but handed on as 0 then 2, so the queue follows list
			// order, not the order of the clicks.
			_List.SetItemChecked(2, true);
			_List.SetItemChecked(0, true);
			_Update.PerformClick();
			Assert.Equal(new object[] { _List.Items[0], _List.Items[2] }, handedOn.ToArray());
			// Once Update is clicked, Update and Close are both disabled.
			Assert.False(_Update.Enabled);
			Assert.False(_Form.Controls["_ButtonClose"].Enabled);
		}

		[Fact]
		public void SaveForLocalHandsOnItsState()
		{
			bool? saveForLocal = null;
			_Form.SaveForLocalChanged += booleanValue => saveForLocal = booleanValue;
			((CheckBox) _Form.Controls["_CheckBoxSaveForLocal"]).Checked = true;
			Assert.True(saveForLocal);
		}

		[Fact]
		public void CancelUpdatesUnchecksAllAndDisablesUpdate()
		{
			_List.SetItemChecked(0, true);
			_List.SetItemChecked(1, true);
			_Form.CancelUpdates();
			Assert.Empty(_List.CheckedIndices);
			Assert.False(_Update.Enabled);
		}

		[Fact]
		public void CloseClosesTheForm()
		{
			DialogAnswers.Click(_Form, "_ButtonClose");
			// The form was opened with Show rather than ShowDialog, so closing it also disposes
			// it.
			Assert.True(_Form.IsDisposed);
		}
	}
}
