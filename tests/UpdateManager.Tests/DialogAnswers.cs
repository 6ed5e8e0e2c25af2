using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The dialogs are modal and share one display, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelsaTo.QualityControl.UpdateManager.Tests
{
	/// <summary>
	/// Answers the modal dialogs that the code under test opens, in the order they show, from a
	/// timer that runs in the dialogs' own message loop. Each answer is posted to the dialog rather
	/// than run inside the tick, so a dialog that it opens in turn is answered too. A dialog beyond
	/// the answers given is closed.
	/// </summary>
	internal sealed class DialogAnswers : IDisposable
	{
		private readonly Queue<Action<Form>> _Answers;
		private readonly Timer _Timer = new Timer();

		/// <summary>
		/// Every dialog that showed, in order.
		/// </summary>
		public readonly List<Form> Shown = new List<Form>();

		public DialogAnswers(params Action<Form>[] answers)
		{
			_Answers = new Queue<Action<Form>>(answers);
			_Timer.Interval = 50;
			_Timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !Shown.Contains(f)).ToList())
				{
					Shown.Add(form);
					Action<Form> answer = (_Answers.Count > 0) ? _Answers.Dequeue() : (Action<Form>) (f => f.Close());
					form.BeginInvoke((MethodInvoker) (() => answer(form)));
				}
			};
			_Timer.Start();
		}

		public void Dispose()
		{
			_Timer.Dispose();
		}

		public static void Click(Form form, string buttonName)
		{
			((Button) form.Controls[buttonName]).PerformClick();
		}
	}
}
