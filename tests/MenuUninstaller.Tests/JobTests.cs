/*
 * Runs the program's jobs end to end through ApplicationHost.Main, SystemHelper.controlUninstall,
 * frmMain and frmRate, then checks registry keys, shown texts, written files and log text.
 * LocalizedStrings turns every string number into "s" plus that number, so the expected values are
 * built from those placeholders. For example, string 8764 is expected as "s8764". Each dialog runs
 * its modal loop on its own STA thread and is driven through Invoke, with private fields and
 * handlers reached by name via TestBase helpers. WaitFor polls for results that other threads
 * produce later.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MenuUninstaller;
using Microsoft.Win32;
using Session;
using ShaperRater;
using Xunit;

namespace MenuUninstaller.Tests
{
    /// <summary>One test a job of shared/JOBS.md, through the program's own code.</summary>
    public class JobTests : TestBase
    {
        [Fact]
        public void StartRegistersBothContextMenuEntries()
        {
            // Removes keys left by earlier runs, so the checks below only pass if Main writes them
            // again. With false, a missing key is no error.
            Registry.ClassesRoot.DeleteSubKeyTree("s8764", false);
            Registry.ClassesRoot.DeleteSubKeyTree("s9006", false);

            // With no arguments, Main returns right after RunStartupTasks and starts no tray form
            // or lookup thread, so these keys come from the startup tasks alone.
            ApplicationHost.Main(new string[0]);

            // Each array holds the five string numbers of one menu entry. ids[3] names the key
            // whose default value is ids[0] and whose NewMenuOption is the start folder plus
            // ids[2]. ids[4] names a key whose default value is the start folder plus ids[1]. For
            // the first entry, key s8764 must hold s8654.
            foreach (int[] ids in new[] { new[] { 8654, 8676, 8726, 8764, 8822 }, new[] { 8896, 8918, 8968, 9006, 9092 } })
            {
                RegistryKey command = Registry.ClassesRoot.OpenSubKey("s" + ids[3]);
                Assert.Equal("s" + ids[0], command.GetValue(""));
                // Folder and placeholder are joined with no path separator between them.
                Assert.Equal(Application.StartupPath + "s" + ids[2], command.GetValue("NewMenuOption"));
                Assert.Equal(Application.StartupPath + "s" + ids[1], Registry.ClassesRoot.OpenSubKey("s" + ids[4]).GetValue(""));
            }
        }

        [Fact]
        public void ShortcutOpensTheDialogAndOkRunsTheUninstallCommand()
        {
            string ran = Path.Combine(WorkFolder, "ran");
            AddEntry("Foo App", WriteFileCommand(ran));
            string link = Path.Combine(WorkFolder, "Foo App.lnk");
            WriteShellLink(link, "/opt/foo/foo.exe", WorkFolder);
            // The log is read before the run, so the Substring checks below see only what this run
            // appends.
            string log = Log(11480);
            string shown = null;

            // A .lnk path makes Main choose the shell link mode, read the file and run the whole
            // path, including the tray form and lookup thread.
            RunDialog(() => ApplicationHost.Main(new[] { link }), dialog =>
            {
                shown = Field<Label>(dialog, "lblMessage").Text;
                Handler(dialog, "pcbOk_Click");
            });

            Assert.Equal("Remove Foo App", shown);
            // The command runs on the lookup thread, so the file is polled for instead of checked
            // at once.
            Assert.True(WaitFor(() => File.Exists(ran)), "the uninstall command did not run");
            Assert.True(WaitFor(() => Log(11480).Substring(log.Length).Contains("s12006dir of Foo Apps12012")));
            Assert.Contains("s11882dir of Foo App", Log(11480).Substring(log.Length));
            // Exactly one file starting with s13420 must appear in the work folder once OK has run
            // the command.
            Assert.True(WaitFor(() => Directory.GetFiles(WorkFolder, "s13420*").Length == 1), "no report was sent");
        }

        [Fact]
        public void CancelRunsNothing()
        {
            string ran = Path.Combine(WorkFolder, "ran");
            AddEntry("Foo App", WriteFileCommand(ran));
            // controlUninstall is called directly here, so shortcutPath must be set by hand as
            // Main would set it. Mode "s9886" is what Main passes for a .lnk file, since
            // GetString(9886) gives it.
            ApplicationHost.shortcutPath = Path.Combine(WorkFolder, "Foo App.lnk");
            WriteShellLink(ApplicationHost.shortcutPath, "/opt/foo/foo.exe", WorkFolder);
            string log = Log(11480);

            RunDialog(() => SystemHelper.controlUninstall("Foo App", "s9886"), dialog => Handler(dialog, "pcbCancel_Click"));

            Assert.Equal(DialogResult.Cancel, SystemHelper.LastDialogResult);
            // An unchanged log shows that nothing was run or logged after Cancel.
            Assert.Equal(log, Log(11480));
            Assert.False(File.Exists(ran));
        }

        [Fact]
        public void ClickOnceReferenceIsLookedUpByName()
        {
            AddEntry("Bar Tool", null);
            ApplicationHost.shortcutPath = Path.Combine(WorkFolder, "Bar Tool.appref-ms");
            // The content is not a shell link on purpose. Mode "s9862", Main's choice for a
            // non-.lnk file, looks the entry up by name and never reads the file as a link.
            File.WriteAllText(ApplicationHost.shortcutPath, "not a shell link");
            string shown = null;
            bool send = false;
            string rater = null;

            RunDialog(() => SystemHelper.controlUninstall("Bar Tool", "s9862"), dialog =>
            {
                shown = Field<Label>(dialog, "lblMessage").Text;
                send = Field<PictureBox>(dialog, "pcbSend").Visible;
                rater = dialog.rater1.LabelText;
                Handler(dialog, "pcbCancel_Click");
            });

            Assert.Equal("Remove Bar Tool", shown);
            Assert.True(send);
            // The feedback host (a placeholder name) can't be reached: the rater says so.
            Assert.Equal("s10478", rater);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MissingShortcutOrNoMatchingEntryOpensTheErrorDialog(bool shortcutExists)
        {
            string ran = Path.Combine(WorkFolder, "ran");
            AddEntry("Foo App", WriteFileCommand(ran));
            // "Quux" matches no added entry. The theory covers both a missing shortcut file and a
            // readable link whose program has no entry.
            ApplicationHost.shortcutPath = Path.Combine(WorkFolder, "Quux.lnk");
            if (shortcutExists)
            {
                WriteShellLink(ApplicationHost.shortcutPath, "/opt/quux/quux.exe", WorkFolder);
            }
            string shown = null;
            bool send = true;
            Color icon = Color.Empty;

            RunDialog(() => SystemHelper.controlUninstall("Quux", "s9886"), dialog =>
            {
                shown = Field<Label>(dialog, "lblMessage").Text;
                send = Field<PictureBox>(dialog, "pcbSend").Visible;
                // The icon is compared by its top-left pixel against the error image resource,
                // since the two bitmaps are not the same object.
                icon = ((Bitmap)dialog.picIcon.Image).GetPixel(0, 0);
                Handler(dialog, "pcbOk_Click");
            });

            // Each case shows its own message: s10834 when the link exists but no entry matches,
            // s10902 when the shortcut file is missing.
            Assert.Equal(shortcutExists ? "s10834" : "s10902", shown);
            Assert.False(send);
            Assert.Equal(MenuUninstaller.Properties.Resources.error.GetPixel(0, 0), icon);
            Assert.False(File.Exists(ran));
        }

        /// <summary>
        /// Shows frmRate modally on its own STA thread so the test thread stays free to drive it.
        /// The thread ends when the dialog closes, so joining it proves the dialog closed. The wait
        /// covers the form, its handle and its visibility, because Invoke needs the handle.
        /// </summary>
        private static frmRate ShowRate(out Thread thread)
        {
            frmRate rate = null;
            thread = new Thread(() =>
            {
                rate = new frmRate();
                rate.ShowDialog();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(WaitFor(() => rate != null && rate.IsHandleCreated && rate.Visible));
            return rate;
        }

        /// <summary>A click on the given star of frmRate's rater.</summary>
        private static void ClickStar(frmRate rate, int star)
        {
            // OnMouseClick is protected, so it is called by reflection; the rater must be Enabled
            // for the click to count.
            Rater stars = Field<Rater>(rate, "Rating1");
            // The offsets assume 22-pixel stars, the stub's StarWidth at RadiusOuter 10 (2 * 10 +
            // 2). Star 3 gives x = 55, and 55 / 22 = 2, plus one, picks star 3; y = 10 stays
            // within the star row.
            stars.GetType().GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(stars, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (star - 1) * 22 + 11, 10, 0) });
        }

        [Fact]
        public void RatingDialogNeedsStarsAndAReason()
        {
            Thread thread;
            frmRate rate = ShowRate(out thread);
            Rater stars = Field<Rater>(rate, "Rating1");
            ComboBox reasons = Field<ComboBox>(rate, "cboReasons");
            string caption = null;
            string error = null;
            bool open = false;

            // All steps run on the dialog's thread, since its controls and handlers belong to that
            // thread.
            rate.Invoke(new MethodInvoker(() =>
            {
                ClickStar(rate, 3);
                caption = stars.LabelText;
                // The first OK has stars but no reason, so the reason error is set and the dialog
                // stays open; the second OK, after reason 1, closes it.
                Handler(rate, "picOK_Click_1");
                error = Field<ErrorProvider>(rate, "errorProvider1").GetError(reasons);
                open = rate.Visible;
                reasons.SelectedIndex = 1;
                Handler(rate, "picOK_Click_1");
            }));

            Assert.True(thread.Join(10000));
            Assert.Equal(3, stars.CurrentRating);
            // Three stars are stored as 2, one below the star count; star 5 in the next test gives
            // 4.
            Assert.Equal(2, SystemHelper.RatingIndex);
            Assert.Equal("Average", caption);
            Assert.Equal(Strings.frmRate_picOK_Click_RateResultError, error);
            Assert.True(open);
            Assert.Equal(1, SystemHelper.ReasonIndex);
            Assert.Equal(Strings.frmRate_cboReasons_Items_1, SystemHelper.ReasonText);
            Assert.Equal(DialogResult.OK, SystemHelper.LastDialogResult);

            // Cancel closes with OK as well, and keeps the reason.
            SystemHelper.LastDialogResult = DialogResult.None;
            rate = ShowRate(out thread);
            // picCancel's OnClick is raised so that the click handler the form wired runs, as a
            // real click would.
            rate.Invoke(new MethodInvoker(() => Raise(Field<PictureBox>(rate, "picCancel"), "OnClick", EventArgs.Empty)));
            Assert.True(thread.Join(10000));
            Assert.Equal(DialogResult.OK, SystemHelper.LastDialogResult);
            Assert.Equal(1, SystemHelper.ReasonIndex);
        }

        [Fact]
        public void FreeCommentReasonSendsTheComment()
        {
            Thread thread;
            frmRate rate = ShowRate(out thread);
            rate.Invoke(new MethodInvoker(() => ClickStar(rate, 5)));
            // BeginInvoke and not Invoke, because choosing entry 5 opens a modal input box, and
            // Invoke would not return until that box closed.
            rate.BeginInvoke(new MethodInvoker(() => Field<ComboBox>(rate, "cboReasons").SelectedIndex = 5));
            // The input box is found by its title, the reason list's "Other reason" text.
            Form input = WaitForForm(Strings.frmRate_cboReasons_SelectedIndexChanged_InputBox_0);

            input.Invoke(new MethodInvoker(() =>
            {
                input.Controls.OfType<TextBox>().Single().Text = "too many ads";
                ((Button)input.AcceptButton).PerformClick();
            }));
            // The input box hands its text on once its modal loop has ended.
            Assert.True(WaitFor(() => Field<string>(rate, "m_Comment") == "too many ads"));
            rate.Invoke(new MethodInvoker(() => Handler(rate, "picOK_Click_1")));

            Assert.True(thread.Join(10000));
            Assert.Equal(4, SystemHelper.RatingIndex);
            Assert.Equal(5, SystemHelper.ReasonIndex);
            Assert.Equal("too many ads", SystemHelper.ReasonText);
        }

        [Fact]
        public void RatingAndFeedbackShowInTheDialog()
        {
            // SystemHelper reaches the dialog through ApplicationHost.frmmain, so a fresh frmMain
            // is put there before filling it.
            ApplicationHost.frmmain = new frmMain();
            DataTable feedback = new DataTable();
            feedback.Columns.Add("s11214");
            feedback.Columns.Add("s11226");
            feedback.Columns.Add("s11250");
            // Columns are date, comment and rating. The spaces around the comment check trimming,
            // and "-1" checks the lowest image.
            feedback.Rows.Add("2024-03-05", " works well ", "2");
            feedback.Rows.Add("2024-04-01", "slow", "-1");

            SystemHelper.FillFeedbackList(feedback);
            SystemHelper.SetRating(3, 10);

            var items = ApplicationHost.frmmain.lstUserFeedback.Items;
            Assert.Equal(2, items.Count);
            Assert.Equal(new DateTime(2024, 3, 5).ToShortDateString(), items[0].Text);
            Assert.Equal("works well", items[0].SubItems[0]);
            // A stored "2" shows the three-star image and "-1" the zero-star one, a step of one up
            // from the stored value.
            Assert.Equal(MenuUninstaller.Properties.Resources._3_stars.GetPixel(0, 0), ((Bitmap)items[0].SubItems[1]).GetPixel(0, 0));
            Assert.Equal(MenuUninstaller.Properties.Resources._0_stars.GetPixel(0, 0), ((Bitmap)items[1].SubItems[1]).GetPixel(0, 0));
            Assert.Equal("", ApplicationHost.frmmain.rater1.LabelText);
            // SetRating(3, 10) leaves the label empty and shows 4 stars, again one up from the
            // stored value.
            Assert.Equal(4, ApplicationHost.frmmain.rater1.CurrentRating);

            SystemHelper.IsOnline = true;
            // After a failure, the rating is cleared, the rater shows s11276, and IsOnline is set
            // back to false.
            SystemHelper.ResetRatingOnFailure();

            Assert.Equal(0, ApplicationHost.frmmain.rater1.CurrentRating);
            Assert.Equal("s11276", ApplicationHost.frmmain.rater1.LabelText);
            Assert.False(SystemHelper.IsOnline);
        }

        /// <summary>
        /// The date "20240305" is sent as year 2024, then month 3 after s13104 and day 5 after
        /// s13110, without leading zeros. An empty date and size send s13136 and s13156 in their
        /// places.
        /// </summary>
        [Theory]
        [InlineData("20240305", "2048", "s13356" + "2024s131043s131105" + "s13386" + "2048")]
        [InlineData("", "", "s13356" + "s13136" + "s13386" + "s13156")]
        public void UninstallReportCarriesTheEntrysFields(string installDate, string size, string tail)
        {
            SystemHelper.RatingIndex = 2;
            SystemHelper.ReasonIndex = 1;
            SystemHelper.ReasonText = "slow";

            // Reads the rating, reason and text just set on SystemHelper and writes the report to
            // a file starting with s13420.
            SystemHelper.SendUninstallReport("Foo App", "Foo Inc", "1.2", installDate, size);

            string sent = File.ReadAllText(Directory.GetFiles(WorkFolder, "s13420*").Single());
            // Spaces in the name and publisher are sent as %20, and the fields follow one another
            // in a fixed order, each after its placeholder.
            Assert.Equal("s13162" + SystemHelper.GetMacAddress() + "s13188Foo%20Apps13220Foo%20Incs132461.2s132682s132981s13328slow" + tail, sent);
        }

        [Fact]
        public void NewerVersionIsOfferedWhileTheDialogIsOpen()
        {
            // An update document with version 99.1 is written to the current folder under the name
            // the program reads it from.
            File.WriteAllText("s13850", "<s13938><s13964>99.1</s13964><s13982>https://example.invalid/setup.exe</s13982></s13938>");
            AddEntry("Foo App", null);
            ApplicationHost.shortcutPath = Path.Combine(WorkFolder, "Foo App.appref-ms");
            File.WriteAllText(ApplicationHost.shortcutPath, "");
            Thread thread = new Thread(() => SystemHelper.controlUninstall("Foo App", "s9862"));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // The update prompt is found by its title while controlUninstall still waits on its
            // own thread.
            Form prompt = WaitForForm("s98");
            string text = null;
            bool dialogShown = false;
            Form owner = null;

            prompt.Invoke(new MethodInvoker(() =>
            {
                text = Field<string>(prompt, "msgbox_text");
                owner = prompt.Owner;
                dialogShown = ApplicationHost.frmmain.Visible;
                // Declining with No installs nothing. The uninstall dialog is then closed with
                // Cancel so that controlUninstall returns and the thread can be joined.
                prompt.DialogResult = DialogResult.No;
            }));
            ApplicationHost.frmmain.Invoke(new MethodInvoker(() => Handler(ApplicationHost.frmmain, "pcbCancel_Click")));

            Assert.True(thread.Join(10000), "the dialog did not close");
            // The prompt text is s146, then the offered version, then s202.
            Assert.Equal("s14699.1s202", text);
            // The prompt must be owned by the open uninstall dialog, as
            // ApplicationHost.sUninstaller gives, so it shows above the TopMost dialog.
            Assert.Same(ApplicationHost.frmmain, owner);
            Assert.True(dialogShown);

            // Without a version, the document offers nothing.
            string version, url;
            // With the version element removed, CheckForUpdate gives false and an empty version.
            File.WriteAllText("s13850", "<s13938><s13982>https://example.invalid/setup.exe</s13982></s13938>");
            Assert.False(SystemHelper.CheckForUpdate(out version, out url));
            Assert.Equal("", version);
        }

        /// <summary>Raises a control's event, so that the handler the form wired runs.</summary>
        private static void Raise(Control control, string method, EventArgs e)
        {
            // On* methods are protected, so reflection is the only way to raise the event from
            // outside the control.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        [Fact]
        public void LinksOpenTheirAddresses()
        {
            string opened = Path.Combine(WorkFolder, "opened");
            // A program named s12958 is written to the work folder; it appends each call's
            // arguments to the "opened" file.
            string program = WriteProgram("s12958", "echo \"$@\" >> '" + opened + "'\n");
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting the work folder first on PATH makes the program use the test's program when
            // it opens an address.
            Environment.SetEnvironmentVariable("PATH", WorkFolder + ":" + path);
            try
            {
                frmMain dialog = new frmMain();
                LinkLabel upgrade = Field<LinkLabel>(dialog, "lnkUpgrade");
                LinkLabel review = Field<LinkLabel>(new frmRate(), "linkRate");
                Action[] clicks =
                {
                    () => Raise(upgrade, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(upgrade.Links[0])),
                    () => Raise(dialog.picIcon, "OnClick", EventArgs.Empty),
                    () => Raise(review, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(review.Links[0])),
                };
                for (int i = 0; i < clicks.Length; i++)
                {
                    clicks[i]();
                    // Each click must add exactly one line, so a click that opens nothing or opens
                    // twice fails at its own index.
                    Assert.True(WaitFor(() => File.Exists(opened) && File.ReadAllLines(opened).Length == i + 1), "link " + i + " opened nothing");
                }

                // The addresses must come in click order: the upgrade link's, the icon's, then the
                // review link's.
                Assert.Equal(new[] { "s290", "http://www.vendor.example/download/program_setup.exe", Strings.frmRate_linkRate_LinkClicked_https___www_ghacks_net_ }, File.ReadAllLines(opened));

                // Without the program the next open fails, and the failure must be logged with
                // OpenPath.
                File.Delete(program);
                string log = Log(9194);
                clicks[0]();
                Assert.Contains("OpenPath", Log(9194).Substring(log.Length));
            }
            finally
            {
                // PATH is put back even when an assertion fails, so later tests run with the usual
                // search path.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void LogExceptionWritesTheMessage()
        {
            // A fresh Guid makes the message unique, so an older log entry can't satisfy the
            // check.
            string message = "failure " + Guid.NewGuid();
            try
            {
                throw new InvalidOperationException(message);
            }
            catch (InvalidOperationException ex)
            {
                SystemHelper.LogException(ex);
            }

            // The log holds the exception's message right after the s9252 placeholder.
            Assert.Contains("s9252" + message, Log(9194));
        }
    }
}
