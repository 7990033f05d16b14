/*
 * Tests the Windows Forms login dialog by running it modally and driving it from timers. One timer
 * plays the steps, one per tick. The other reads and closes any "Login failed" box and closes the
 * dialog after 30 seconds if nothing else does. Field and Button reach into the UserControlLogin
 * inside the form. A successful login must connect the company and save a favourite without the
 * password. A login without a server must be refused while the window stays open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SBO.DI;
using SBO.DI.External;
using Xunit;

namespace SBO.Tests
{
    /// <summary>The login window the tools outside the client (013, 043) open before they reach a company.</summary>
    [Collection("host")]
    public class LoginWindowTests
    {
        /// <summary>
        /// Server and company are read from the open connection when the test starts, so the first
        /// test can type them in and reconnect afterwards.
        /// </summary>
        private readonly string _server = Connection.SboCompany.Server;
        private readonly string _company = Connection.SboCompany.CompanyDB;

        private static TextBox Field(LoginForm login, int column, int row)
        {
            // The first control of the UserControlLogin is expected to be a TableLayoutPanel. The
            // cast at the given cell fails if that cell does not hold a TextBox.
            var layout = (TableLayoutPanel)login.Controls.OfType<UserControlLogin>().Single().Controls[0];
            return (TextBox)layout.GetControlFromPosition(column, row);
        }

        private static Button Button(LoginForm login, bool ok)
        {
            var control = login.Controls.OfType<UserControlLogin>().Single();
            return ok ? control.buttonOK : control.buttonCancel;
        }

        /// <summary>
        /// Shows the window as the tools do (a modal dialog) and plays the steps on it, one per tick;
        /// a message box it opens is read and closed on a timer of its own (a step waits in it).
        /// </summary>
        private static DialogResult Show(LoginForm login, List<string> messages, params Action<LoginForm>[] steps)
        {
            // Each step runs once, on its own 100 ms tick and in order. Later ticks do nothing
            // once all steps have run.
            var next = 0;
            var wait = System.Diagnostics.Stopwatch.StartNew();
            var stepTimer = new Timer { Interval = 100 };
            var boxTimer = new Timer { Interval = 100 };
            stepTimer.Tick += (s, e) =>
            {
                if (next < steps.Length) steps[next++](login);
            };
            boxTimer.Tick += (s, e) =>
            {
                // The box is found by its title "Login failed". Its text is read from the private
                // field msgbox_text through reflection before the box is closed.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != login && f.Text == "Login failed");
                if (box != null)
                {
                    messages.Add((string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
                else if (wait.Elapsed.TotalSeconds > 30)
                {
                    // After 30 seconds without a box the dialog is closed, so ShowDialog returns
                    // even if no step closes it.
                    login.Close();
                }
            };
            stepTimer.Start();
            boxTimer.Start();
            try
            {
                // ShowDialog blocks while the timers run on this thread's message loop. The
                // finally block disposes both timers, so none of them reaches a later dialog.
                return login.ShowDialog();
            }
            finally
            {
                stepTimer.Dispose();
                boxTimer.Dispose();
            }
        }

        /// <summary>
        /// The cells receive, in order, the server (1,1), the company (1,2), the user (1,3), the
        /// password (3,3) and the name the login is remembered under (3,0).
        /// </summary>
        private void Type(LoginForm login, string server)
        {
            Field(login, 1, 1).Text = server;
            Field(login, 1, 2).Text = _company;
            Field(login, 1, 3).Text = "manager";
            Field(login, 3, 3).Text = "Secret-9";
            Field(login, 3, 0).Text = "Stand-in company";
        }

        [Fact]
        public void TheLoginConnectsToTheCompanyAndIsRememberedWithoutThePassword()
        {
            var messages = new List<string>();
            // Disconnecting first makes the Connected check prove that the dialog itself
            // connected. The finally block reconnects if it did not, so later tests still have a
            // company.
            Connection.Disconnect();
            try
            {
                var result = Show(new LoginForm(null), messages, l => Type(l, _server), l => Button(l, true).PerformClick());

                Assert.Equal(DialogResult.OK, result);
                Assert.Empty(messages);
                Assert.True(Connection.SboCompany.Connected);
            }
            finally
            {
                if (!Connection.SboCompany.Connected) Connection.Connect(_server, "manager", "", _company, "", SAPbobsCOM.BoSuppLangs.ln_English, SAPbobsCOM.BoDataServerTypes.dst_MSSQL2012);
            }
            // The favourites file under ApplicationData\SBO must hold the login name but not the
            // typed password.
            var favorites = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SBO", "LoginFavorites.xml"));
            Assert.Contains("Stand-in company", favorites);
            Assert.DoesNotContain("Secret-9", favorites);

            // Opened again under its name, the window fills in the remembered login.
            string server = null;
            // The first step reads the server that the window filled in from the favourite, and
            // the second cancels, so the result is Cancel.
            Assert.Equal(DialogResult.Cancel, Show(new LoginForm("Stand-in company"), messages, l => server = Field(l, 1, 1).Text, l => Button(l, false).PerformClick()));
            Assert.Equal(_server, server);
        }

        [Fact]
        public void ALoginWithoutServerIsRefusedAndTheWindowStaysOpen()
        {
            var messages = new List<string>();
            var stillOpen = false;

            // With an empty server, OK raises the box that the box timer reads. The third step
            // records that the window is still visible, and the fourth cancels it.
            var result = Show(new LoginForm(null), messages, l => Type(l, ""), l => Button(l, true).PerformClick(), l => stillOpen = l.Visible, l => Button(l, false).PerformClick());

            Assert.Equal(new[] { "No server defined" }, messages);
            Assert.True(stillOpen);
            Assert.Equal(DialogResult.Cancel, result);
        }
    }
}
