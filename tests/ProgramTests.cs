/*
 * Runs the application's private Main on its own thread by reflection, then watches
 * Application.OpenForms for the windows it opens. One test checks that Main returns when the main
 * window closes. The other checks that an error thrown in the window brings up a "Shut Down" box,
 * after which Main also returns. Parallel runs are turned off so that forms from other tests
 * cannot be mistaken for these.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LightBridgeMax.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Forms that were already open are excluded, so WaitForNewForm finds only windows opened
        /// by Main.
        /// </summary>
        private Form[] before = Application.OpenForms.Cast<Form>().ToArray();

        private static Thread StartMain()
        {
            MethodInfo main = typeof(FormMain).Assembly.GetType("LightBridgeMax.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            Thread thread = new Thread(() => main.Invoke(null, null));
            // Windows Forms needs a single-threaded apartment on the thread that runs its message
            // loop.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        private Form WaitForNewForm(Func<Form, bool> match)
        {
            // 100 polls at 100 ms each give up after about ten seconds.
            for (int i = 0; i < 100; i++)
            {
                Form form = Application.OpenForms.Cast<Form>().ToArray().Except(before).FirstOrDefault(match);
                if (form != null)
                    return form;
                Thread.Sleep(100);
            }
            throw new TimeoutException("no such window opened");
        }

        [Fact]
        public void Main_OpensMainWindowAndReturnsWhenItCloses()
        {
            Thread thread = StartMain();
            Form main = WaitForNewForm(f => f is FormMain);

            // A form must be closed on the thread that owns it, hence Invoke.
            main.Invoke(new Action(main.Close));

            Assert.True(thread.Join(5000));
        }

        [Fact]
        public void Main_ShowsShutDownBoxForAnErrorInTheWindow()
        {
            Thread thread = StartMain();
            Form main = WaitForNewForm(f => f is FormMain);

            main.Invoke(new Action(() =>
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                // The tick runs on Main's UI thread, so the exception comes out of its message
                // loop.
                timer.Tick += (sender, e) => { timer.Stop(); throw new InvalidOperationException("boom"); };
                timer.Start();
            }));
            Form box = WaitForNewForm(f => f.Text == "Shut Down");
            box.Invoke(new Action(box.Close));

            Assert.True(thread.Join(5000));
        }
    }
}
