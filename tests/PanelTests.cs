/*
 * Tests for the RA2Panel form. They check the six-button grid, the drawn corner brackets and the
 * hover look, and they click buttons to launch tools or raise the 启动失败 dialog. They also reach the
 * private INI reader through reflection. The launch tests share one piece of state: InGameFolder
 * sets the process-wide working folder, which the panel resolves tool paths against.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// These are the expected captions in the order the Controls collection holds the buttons;
    /// tests index buttons by this same order.
    /// </summary>
    static readonly string[] Names =
    {
        "红警2 注册", "红警2 特殊配置", "尤里复仇 注册", "尤里复仇 特殊配置", "共和国之辉 注册", "共和国之辉 特殊配置"
    };

    static Button[] Buttons(Form panel)
    {
        // OfType keeps the Controls order and skips other controls, so index i matches Names[i]
        // only if the panel adds the buttons in that order.
        return panel.Controls.OfType<Button>().ToArray();
    }

    // Runs the body with a new empty temporary folder as the working folder, as the panel is
    // started from its game folder.
    static void InGameFolder(Action<string> body)
    {
        string old = Environment.CurrentDirectory;
        // The "N" format gives 32 hex digits with no hyphens, so each call gets a fresh folder.
        string dir = Path.Combine(Path.GetTempPath(), "ra2panel-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            Environment.CurrentDirectory = dir;
            body(dir);
        }
        finally
        {
            // The working folder is restored before the folder is deleted, even if an assertion
            // threw; the recursive delete also removes the copied tool and its log.
            Environment.CurrentDirectory = old;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void StartShowsSixButtonsInGridAndInwardBrackets()
    {
        using (RA2Panel panel = new RA2Panel())
        {
            Button[] buttons = Buttons(panel);
            Assert.Equal(Names, buttons.Select(b => b.Text).ToArray());
            // Even indexes sit at x=45 and odd indexes at x=345; rows step by 74 from y=130, so
            // button 5 lands at (345, 278).
            for (int i = 0; i < 6; i++)
                Assert.Equal(new Point(i % 2 == 0 ? 45 : 345, 130 + i / 2 * 74), buttons[i].Location);

            // Each corner bracket's arms run 25 pixels inward from (10, 10).
            using (Bitmap bmp = new Bitmap(panel.ClientSize.Width, panel.ClientSize.Height))
            {
                panel.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                // (10,30) and (30,10) are 20 pixels along each arm from the (10,10) corner, inside
                // the 25-pixel arms.
                Assert.Equal(Color.FromArgb(0, 180, 220).ToArgb(), bmp.GetPixel(10, 30).ToArgb());
                Assert.Equal(Color.FromArgb(0, 180, 220).ToArgb(), bmp.GetPixel(30, 10).ToArgb());
            }
        }
    }

    // Shows the panel and clicks a button. MessageBox.Show is modal, so a timer that ticks inside
    // its loop closes a 启动失败 dialog; returns whether one was shown.
    static bool ClickShowsFailure(int index)
    {
        // Only the Tick delegate sets this, when it finds a form titled 启动失败.
        bool failed = false;
        using (RA2Panel panel = new RA2Panel())
        using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer())
        {
            // A Windows Forms timer ticks only while a message loop pumps, such as a modal
            // dialog's loop. If no dialog opens, the click returns and the timer is disposed
            // before it fires, so the result stays false.
            closer.Interval = 100;
            closer.Tick += new EventHandler(delegate
            {
                // ToArray takes a snapshot, because closing a form removes it from OpenForms
                // during the loop.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (open.Text == "启动失败")
                    {
                        failed = true;
                        open.Close();
                    }
                }
            });
            closer.Start();
            // The panel is shown first because PerformClick does nothing unless the button can be
            // selected, which needs it to be visible.
            panel.Show();
            Buttons(panel)[index].PerformClick();
        }
        return failed;
    }

    [Fact]
    public void LaunchClickStartsToolFromWorkingFolder()
    {
        InGameFolder(delegate(string dir)
        {
            // Button 0 is expected to start ra2\RegSetup.exe relative to the working folder.
            Directory.CreateDirectory(Path.Combine(dir, "ra2"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameTool.exe"),
                Path.Combine(dir, "ra2", "RegSetup.exe"));
            string log = Path.Combine(dir, "launched.log");
            Assert.False(ClickShowsFailure(0));
            // The tool runs on its own; wait a bounded time for its line.
            string text = "";
            // The loop polls every 100 ms for up to 30000 ms and stops early once the log names
            // RegSetup.exe.
            for (int waited = 0; waited < 30000 && !text.Contains("RegSetup.exe"); waited += 100)
            {
                Thread.Sleep(100);
                if (File.Exists(log))
                    text = File.ReadAllText(log);
            }
            Assert.Contains("RegSetup.exe", text);
        });
    }

    [Fact]
    public void FailureMissingToolShowsDialog()
    {
        InGameFolder(delegate(string dir)
        {
            // The folder is empty, so button 1 finds no tool and must show the failure dialog.
            Assert.True(ClickShowsFailure(1));
        });
    }

    [Fact]
    public void OverrideReadIniValueRules()
    {
        MethodInfo read = typeof(RA2Panel).GetMethod("ReadIniValue", BindingFlags.NonPublic | BindingFlags.Instance);
        string ini = Path.GetTempFileName();
        using (RA2Panel panel = new RA2Panel())
        {
            Func<string, object> value = delegate(string key)
            {
                return read.Invoke(panel, new object[] { ini, "Paths", key });
            };
            try
            {
                // Path0 before any header and Path1 under [Other] must be ignored. [PATHS] matches
                // Paths regardless of case. The key and value are trimmed and split at the first
                // '=' only. The first Path0 is kept over "second". Path1 comes from the later
                // [Paths] section. An empty value yields "", and an absent key yields null.
                File.WriteAllText(ini, "Path0=before any header\n[Other]\nPath1=other section\n" +
                    "[PATHS]\n path0 = tools\\a=b.exe \nPath0=second\n[Paths]\nPath1=later section\nPath2=\n");
                Assert.Equal(@"tools\a=b.exe", value("Path0"));
                Assert.Equal("later section", value("Path1"));
                Assert.Equal("", value("Path2"));
                Assert.Null(value("Path3"));
            }
            finally
            {
                File.Delete(ini);
            }
            // After the file is deleted, ReadIniValue must return null rather than throw.
            Assert.Null(value("Path0"));
        }
    }

    [Fact]
    public void HoverEnterAndLeaveSwitchHoverLook()
    {
        using (RA2Panel panel = new RA2Panel())
        {
            Button button = Buttons(panel)[0];
            FieldInfo hovered = button.GetType().GetField("IsHovered");
            string[] raise = { "OnMouseEnter", "OnMouseLeave" };
            // The corner dot is bright green while hovered and dim green otherwise.
            Color[] dot = { Color.FromArgb(0, 255, 100), Color.FromArgb(0, 100, 40) };
            for (int i = 0; i < 2; i++)
            {
                // The protected OnMouseEnter and OnMouseLeave are invoked to act as the pointer
                // entering and leaving; step 0 enters and step 1 leaves.
                typeof(Control).GetMethod(raise[i], BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(button, new object[] { EventArgs.Empty });
                Assert.Equal(i == 0, (bool)hovered.GetValue(button));
                using (Bitmap bmp = new Bitmap(button.Width, button.Height))
                {
                    button.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                    // The dot is sampled 20 pixels in from the right edge and 12 pixels down.
                    Assert.Equal(dot[i].ToArgb(), bmp.GetPixel(button.Width - 20, 12).ToArgb());
                }
            }
        }
    }
}
