using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Forms share one display and message loop, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CYTETEC.Tests
{
    /// <summary>
    /// Test helpers: answers the modal dialogs and message boxes that the forms open, so that no
    /// test waits on one, pumps the message loop, and reaches the private members of a form.
    /// </summary>
    internal sealed class DialogAnswerer : IDisposable
    {
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 50 };

        /// <summary>Captions of the modal windows answered, in order.</summary>
        public List<string> Captions { get; } = new List<string>();

        public DialogAnswerer(Action<Form> answer)
        {
            _timer.Tick += (sender, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    Captions.Add(form.Text);
                    answer(form);
                }
            };
            _timer.Start();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }

    internal static class TestUi
    {
        public static void PumpUntil(Func<bool> done, int timeoutMs = 30000)
        {
            var stopwatch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(stopwatch.ElapsedMilliseconds < timeoutMs, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Control<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Single(m => m.Name == name && m.GetParameters().Select(p => p.ParameterType)
                    .SequenceEqual(args.Select(a => a.GetType())));
            try
            {
                return method.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }
}
