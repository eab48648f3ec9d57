/*
 * Shows a fixed-size launcher window with one custom-drawn button per entry in the apps table.
 * Clicking a button starts the executable path for that entry through the shell. The constructor
 * loads paths first, either from an optional ini file beside the executable or from the defaults,
 * then lays out the labels and buttons and starts a timer. Each timer tick advances animPhase and
 * invalidates the form, so Form_Paint redraws the animated background. Hover events flip
 * SciFiButton.IsHovered and repaint that button through Button_Paint. Each button's Tag holds its
 * index, which ties it to its entries in apps and paths.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Diagnostics;

public class RA2Panel : Form
{
    /// <summary>
    /// One button per apps entry, created in the constructor; buttons[i] matches apps[i] and
    /// paths[i].
    /// </summary>
    private SciFiButton[] buttons;
    /// <summary>
    /// Launch targets parallel to apps, filled by LoadPaths; an ini value overrides the DefaultPath
    /// at the same index.
    /// </summary>
    private string[] paths;
    /// <summary>
    /// Order here decides button placement, two per row, and the ini key number, so reordering
    /// entries changes which PathN key applies to which button.
    /// </summary>
    private AppConfig[] apps = new AppConfig[]
    {
        new AppConfig() { Name = "红警2 注册", DefaultPath = @"ra2\RegSetup.exe",
            Color = Color.FromArgb(220, 30, 30), HoverColor = Color.FromArgb(255, 60, 60),
            GlowColor = Color.FromArgb(255, 100, 80) },
        new AppConfig() { Name = "红警2 特殊配置", DefaultPath = @"ra2\cnc-ddraw config.exe",
            Color = Color.FromArgb(200, 40, 40), HoverColor = Color.FromArgb(255, 70, 70),
            GlowColor = Color.FromArgb(255, 110, 90) },
        new AppConfig() { Name = "尤里复仇 注册", DefaultPath = @"yuri\RegSetMD.exe",
            Color = Color.FromArgb(150, 30, 150), HoverColor = Color.FromArgb(200, 60, 200),
            GlowColor = Color.FromArgb(180, 100, 255) },
        new AppConfig() { Name = "尤里复仇 特殊配置", DefaultPath = @"yuri\cnc-ddraw config.exe",
            Color = Color.FromArgb(170, 40, 170), HoverColor = Color.FromArgb(220, 80, 220),
            GlowColor = Color.FromArgb(200, 120, 255) },
        new AppConfig() { Name = "共和国之辉 注册", DefaultPath = @"GHra2\RegSetup.exe",
            Color = Color.FromArgb(30, 160, 30), HoverColor = Color.FromArgb(60, 220, 60),
            GlowColor = Color.FromArgb(80, 255, 100) },
        new AppConfig() { Name = "共和国之辉 特殊配置", DefaultPath = @"GHra2\cnc-ddraw config.exe",
            Color = Color.FromArgb(40, 180, 40), HoverColor = Color.FromArgb(80, 240, 80),
            GlowColor = Color.FromArgb(100, 255, 120) },
    };
    private Timer animTimer;
    /// <summary>
    /// Grows by 0.03 per timer tick and is never wrapped; Form_Paint derives the beam position and
    /// star twinkle from it.
    /// </summary>
    private float animPhase = 0f;

    /// <summary>
    /// Per-launcher settings: Color is the idle border, HoverColor the hovered border and GlowColor
    /// the hover halo.
    /// </summary>
    private class AppConfig
    {
        public string Name;
        public string DefaultPath;
        public Color Color;
        public Color HoverColor;
        public Color GlowColor;
    }

    public RA2Panel()
    {
        Text = "红警2 - 控制面板 @Zorvan";
        Size = new Size(660, 540);
        StartPosition = FormStartPosition.CenterScreen;
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        BackColor = Color.FromArgb(5, 8, 26);
        DoubleBuffered = true;

        // Fills paths before any button exists, so a click never sees a null paths array.
        LoadPaths();

        // Title
        var title = new Label();
        title.Text = "◆ RED ALERT 2 ◆ 控制面板 @Zorvan";
        title.Font = new Font("Consolas", 22, FontStyle.Bold);
        title.ForeColor = Color.FromArgb(0, 200, 255);
        title.BackColor = Color.Transparent;
        title.AutoSize = true;
        title.Location = new Point((ClientSize.Width - 520) / 2, 25);
        Controls.Add(title);

        // Subtitle
        var subtitle = new Label();
        subtitle.Text = "由Zorvan的AI编写";
        subtitle.Font = new Font("Consolas", 10, FontStyle.Regular);
        subtitle.ForeColor = Color.FromArgb(100, 160, 200);
        subtitle.BackColor = Color.Transparent;
        subtitle.AutoSize = true;
        subtitle.Location = new Point((ClientSize.Width - 550) / 2, 75);
        Controls.Add(subtitle);

        // Version line
        var verLine = new Label();
        verLine.Text = "科幻风格界面 by Zorvan AI";
        verLine.Font = new Font("Consolas", 9, FontStyle.Regular);
        verLine.ForeColor = Color.FromArgb(60, 100, 140);
        verLine.BackColor = Color.Transparent;
        verLine.AutoSize = true;
        verLine.Location = new Point((ClientSize.Width - 520) / 2, ClientSize.Height - 45);
        Controls.Add(verLine);

        // Buttons
        buttons = new SciFiButton[apps.Length];
        // Grid math: index 3 gives col 1 and row 1, so x = 45 + 1 * 300 = 345 and y = 130 + 1 * 74
        // = 204; the six entries fill three rows ending at y = 278 + 52 = 330.
        int cols = 2;
        int btnWidth = 270;
        int btnHeight = 52;
        int startX = 45;
        int startY = 130;
        int hGap = 30;
        int vGap = 22;

        for (int i = 0; i < apps.Length; i++)
        {
            int col = i % cols;
            int row = i / cols;
            int x = startX + col * (btnWidth + hGap);
            int y = startY + row * (btnHeight + vGap);

            buttons[i] = new SciFiButton();
            buttons[i].Text = apps[i].Name;
            buttons[i].Location = new Point(x, y);
            buttons[i].Size = new Size(btnWidth, btnHeight);
            // Boxed index, read back by Button_Click and Button_Paint to pick the matching apps
            // and paths entries.
            buttons[i].Tag = i;
            buttons[i].Font = new Font("Microsoft YaHei", 11, FontStyle.Bold);
            buttons[i].FlatStyle = FlatStyle.Flat;
            buttons[i].BackColor = Color.FromArgb(8, 14, 40);
            buttons[i].ForeColor = Color.FromArgb(200, 230, 255);
            buttons[i].FlatAppearance.BorderSize = 0;

            buttons[i].Click += new EventHandler(Button_Click);
            buttons[i].MouseEnter += new EventHandler(Button_MouseEnter);
            buttons[i].MouseLeave += new EventHandler(Button_MouseLeave);
            buttons[i].Paint += new PaintEventHandler(Button_Paint);

            Controls.Add(buttons[i]);
        }

        // Animation timer
        animTimer = new Timer();
        // At 40 ms per tick, animPhase rises about 0.75 per second, which moves the beam in
        // Form_Paint by 6 px per tick.
        animTimer.Interval = 40;
        animTimer.Tick += delegate
        {
            animPhase += 0.03f;
            // Invalidates only the form surface, so Form_Paint reruns every tick while buttons
            // repaint on their own hover events.
            Invalidate();
        };
        animTimer.Start();

        Paint += new PaintEventHandler(Form_Paint);
    }

    /// <summary>
    /// Looks up keys Path0 upward, one per apps entry, in section Paths of ra2_panel.ini in the
    /// startup folder; a missing file, a missing key or an empty value leaves the DefaultPath for
    /// that index.
    /// </summary>
    private void LoadPaths()
    {
        paths = new string[apps.Length];
        string iniPath = Path.Combine(Application.StartupPath, "ra2_panel.ini");

        for (int i = 0; i < apps.Length; i++)
        {
            string key = "Path" + i;
            string val = ReadIniValue(iniPath, "Paths", key);
            if (string.IsNullOrEmpty(val)) val = apps[i].DefaultPath;
            paths[i] = val;
        }
    }

    /// <summary>
    /// Scans the whole file on each call while tracking the latest [section] header. Within a
    /// matching section, where names are compared ignoring case, the first line whose text before
    /// '=' equals key returns the trimmed rest. Lines without '=' are skipped, and null means there
    /// is no file or no such key.
    /// </summary>
    private string ReadIniValue(string file, string section, string key)
    {
        if (!File.Exists(file)) return null;

        string currentSection = "";
        string[] lines = File.ReadAllLines(file);
        foreach (string rawLine in lines)
        {
            string line = rawLine.Trim();
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                currentSection = line.Substring(1, line.Length - 2);
                continue;
            }
            if (currentSection.Equals(section, StringComparison.OrdinalIgnoreCase) && line.Contains("="))
            {
                // A limit of two parts keeps any further '=' inside the value, so "Path0 =
                // a=b.exe" yields key Path0 and value a=b.exe.
                string[] parts = line.Split(new char[] { '=' }, 2);
                string k = parts[0].Trim();
                string v = parts[1].Trim();
                if (k.Equals(key, StringComparison.OrdinalIgnoreCase))
                    return v;
            }
        }
        return null;
    }

    private void Button_Click(object sender, EventArgs e)
    {
        int idx = (int)((Button)sender).Tag;
        try
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = paths[idx];
            // Shell execution opens the path as the shell would; any start failure, such as a
            // missing file, lands in the catch below.
            psi.UseShellExecute = true;
            Process.Start(psi);
        }
        catch (Exception ex)
        {
            // Shows both the path tried and DefaultPath, so a user can tell whether an ini
            // override was in effect.
            string msg = "无法启动程序:\n" + paths[idx] + "\n\n" + ex.Message + "\n\n默认路径: " + apps[idx].DefaultPath;
            MessageBox.Show(msg, "启动失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// The hover flag is a plain field, so Invalidate must follow it for Button_Paint to pick up
    /// the new colors.
    /// </summary>
    private void Button_MouseEnter(object sender, EventArgs e)
    {
        ((SciFiButton)sender).IsHovered = true;
        ((SciFiButton)sender).Invalidate();
    }

    private void Button_MouseLeave(object sender, EventArgs e)
    {
        ((SciFiButton)sender).IsHovered = false;
        ((SciFiButton)sender).Invalidate();
    }

    /// <summary>
    /// Draws the whole button from scratch on each paint. It first fills the full client area, then
    /// layers the hover glow, an octagonal border, side dashes, a corner marker and centered text.
    /// Hover state chooses the border, marker and text colors.
    /// </summary>
    private void Button_Paint(object sender, PaintEventArgs e)
    {
        SciFiButton btn = (SciFiButton)sender;
        int idx = (int)btn.Tag;
        AppConfig cfg = apps[idx];
        Graphics g = e.Graphics;
        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

        int w = btn.Width;
        int h = btn.Height;
        Color borderColor = btn.IsHovered ? cfg.HoverColor : cfg.Color;
        Color bgColor = Color.FromArgb(8, 14, 40);
        Color glowColor = cfg.GlowColor;

        // Background
        using (SolidBrush bgBrush = new SolidBrush(bgColor))
            g.FillRectangle(bgBrush, 0, 0, w, h);

        // Glow behind when hovered
        if (btn.IsHovered)
        {
            // Draws inset rectangles from 4 px in out to the edge. Alpha = 25 - 5i gives 5 at i =
            // 4, rising to 25 at i = 0, so the halo is brightest at the border and fades inward.
            for (int i = 4; i >= 0; i--)
            {
                int alpha = 25 - i * 5;
                using (Pen glowPen = new Pen(Color.FromArgb(alpha, glowColor), 2f))
                    g.DrawRectangle(glowPen, i, i, w - i * 2, h - i * 2);
            }

            // Outer glow
            using (Pen outerGlow = new Pen(Color.FromArgb(40, glowColor), 6f))
                g.DrawRectangle(outerGlow, -2, -2, w + 4, h + 4);
        }

        // Top accent line
        using (Pen topAccent = new Pen(Color.FromArgb(30, 50, 80)))
            g.DrawLine(topAccent, 8, 1, w - 8, 1);

        // Outer border with cut corners
        Point[] border = new Point[]
        {
            new Point(10, 0), new Point(w - 10, 0),
            new Point(w - 1, 10), new Point(w - 1, h - 10),
            new Point(w - 10, h - 1), new Point(10, h - 1),
            new Point(0, h - 10), new Point(0, 10)
        };
        // The eight points cut each corner by 10 px; the right and bottom edges use w - 1 and h -
        // 1 so they lie on the last pixel column and row.
        using (Pen borderPen = new Pen(borderColor, 2f))
            g.DrawPolygon(borderPen, border);

        // Side accent lines
        Color accentColor = Color.FromArgb(borderColor.R / 3, borderColor.G / 3, borderColor.B / 3);
        // Each channel of borderColor is divided by 3, so (220, 30, 30) becomes (73, 10, 10); this
        // accent follows the hover state because borderColor does.
        using (Pen accentPen = new Pen(accentColor, 1f))
        {
            g.DrawLine(accentPen, 14, h / 2, 32, h / 2);
            g.DrawLine(accentPen, w - 14, h / 2, w - 32, h / 2);
        }

        // Corner dot (top right)
        int dotColor = btn.IsHovered ? 0xFF64 : 0x6428;
        // dotColor packs three channels into one int, and the shifts pull them apart: 0xFF64 gives
        // (0, 255, 100) when hovered and 0x6428 gives (0, 100, 40) otherwise.
        using (SolidBrush dotBrush = new SolidBrush(Color.FromArgb(dotColor >> 16, (dotColor >> 8) & 0xFF, dotColor & 0xFF)))
        {
            g.FillRectangle(dotBrush, w - 24, 8, 10, 8);
            using (Pen dotGlow = new Pen(Color.FromArgb(60, dotColor >> 16, (dotColor >> 8) & 0xFF, dotColor & 0xFF), 3f))
                g.DrawRectangle(dotGlow, w - 25, 7, 12, 10);
        }

        // Text
        Color textColor = btn.IsHovered ? Color.FromArgb(0, 255, 255) : Color.FromArgb(200, 230, 255);
        using (SolidBrush textBrush = new SolidBrush(textColor))
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            // Laying out over the full rectangle with center alignment on both axes keeps the
            // label centered at any button size.
            g.DrawString(btn.Text, btn.Font, textBrush, new RectangleF(0, 0, w, h), sf);
        }
    }

    /// <summary>
    /// Paints the form back to front on every tick: gradient, 40 px grid, hexagon mesh, scan lines,
    /// moving beam, corner brackets, two separators, then stars. Later layers draw over earlier
    /// ones, so reordering changes what stays visible.
    /// </summary>
    private void Form_Paint(object sender, PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.SmoothingMode = SmoothingMode.AntiAlias;

        int w = ClientSize.Width;
        int h = ClientSize.Height;

        // Background gradient
        using (LinearGradientBrush bgBrush = new LinearGradientBrush(
            new Point(0, 0), new Point(0, h),
            Color.FromArgb(5, 8, 26), Color.FromArgb(12, 20, 55)))
        {
            g.FillRectangle(bgBrush, 0, 0, w, h);
        }

        // Subtle grid pattern
        using (Pen gridPen = new Pen(Color.FromArgb(0, 40, 80), 1f))
        {
            for (int x = 0; x < w; x += 40)
                g.DrawLine(gridPen, x, 0, x, h);
            for (int y = 0; y < h; y += 40)
                g.DrawLine(gridPen, 0, y, w, y);
        }

        // Hexagonal pattern in background (subtle)
        using (Pen hexPen = new Pen(Color.FromArgb(0, 70, 120), 1f))
        {
            float hexSize = 24f;
            // The width across the flats of a pointy-top hexagon is its radius times about 1.732.
            // The steps add 5 percent so neighbors leave a small gap: with radius 24, stepX is
            // about 43.6 and stepY is 37.8.
            float hexW = hexSize * 1.732f;
            float hexH = hexSize * 1.5f;
            float stepX = hexW * 1.05f;
            float stepY = hexH * 1.05f;

            // Starting at -1 and running two steps past the divided size covers the partial
            // hexagons along every edge.
            for (int row = -1; row < h / stepY + 2; row++)
            {
                for (int col = -1; col < w / stepX + 2; col++)
                {
                    // Alternate rows shift by half a step so the hexagons interlock.
                    float cx = col * stepX + (row % 2) * (stepX / 2f);
                    float cy = row * stepY;
                    PointF[] pts = new PointF[7];
                    for (int i = 0; i < 6; i++)
                    {
                        // Starting at -30 degrees and stepping by 60 puts vertices at the top and
                        // bottom; pts[6] repeats pts[0] to close the outline for DrawLines.
                        double angle = Math.PI / 3 * i - Math.PI / 6;
                        pts[i] = new PointF(
                            cx + (float)(hexSize * Math.Cos(angle)),
                            cy + (float)(hexSize * Math.Sin(angle)));
                    }
                    pts[6] = pts[0];
                    g.DrawLines(hexPen, pts);
                }
            }
        }

        // Horizontal scan lines
        using (Pen scanPen = new Pen(Color.FromArgb(0, 50, 80), 1f))
        {
            for (int y = 20; y < h; y += 120)
                g.DrawLine(scanPen, 0, y, w, y);
        }

        // Moving neon beam
        float beamY = (animPhase * 200 % (h + 200)) - 100;
        // beamY cycles from -100 to h + 100, so the beam enters and leaves fully off screen. With
        // h = 500 the period is 700 px, about 117 ticks.
        using (Pen beamPen = new Pen(Color.FromArgb(30, 0, 200, 255), 2f))
            g.DrawLine(beamPen, 0, beamY, w, beamY);

        // Corner brackets
        using (Pen brkPen = new Pen(Color.FromArgb(0, 180, 220), 2f))
        {
            // Each corner is paired with an inward direction, so one drawing routine makes all
            // four brackets: a 25 px L shape plus an 8 by 15 px notch.
            int[,] corners = new int[,] { { 10, 10 }, { w - 10, 10 }, { 10, h - 10 }, { w - 10, h - 10 } };
            int[,] dirs = new int[,] { { 1, 1 }, { -1, 1 }, { 1, -1 }, { -1, -1 } };
            for (int i = 0; i < 4; i++)
            {
                int cx = corners[i, 0];
                int cy = corners[i, 1];
                int dx = dirs[i, 0];
                int dy = dirs[i, 1];
                g.DrawLine(brkPen, cx, cy + dy * 25, cx, cy);
                g.DrawLine(brkPen, cx, cy, cx + dx * 25, cy);
                g.DrawLine(brkPen, cx + dx * 8, cy + dy * 15, cx, cy + dy * 15);
                g.DrawLine(brkPen, cx + dx * 8, cy, cx + dx * 8, cy + dy * 15);
            }
        }

        // Glow line under title
        // Separator glow lines
        DrawSeparator(g, 60, 110, w - 60);
        // The top separator sits at y = 110, between the title area and the buttons; the bottom
        // one at h - 55 sits just above the footer label at h - 45.
        DrawSeparator(g, 120, h - 55, w - 120);

        // Tiny pixel stars
        Random rng = new Random(42);
        // The fixed seed puts the 30 stars in identical positions on every repaint. Only alpha
        // changes, from 40 to 120, driven by a sine of animPhase offset by 0.7 per star so they
        // twinkle out of step.
        using (SolidBrush starBrush = new SolidBrush(Color.FromArgb(0, 180, 220)))
        {
            for (int i = 0; i < 30; i++)
            {
                float sx = rng.Next(10000) / 10000f * w;
                float sy = rng.Next(10000) / 10000f * h;
                float twinkle = (float)(Math.Sin(animPhase * 3 + i * 0.7) * 0.5 + 0.5);
                int alpha = (int)(40 + twinkle * 80);
                starBrush.Color = Color.FromArgb(alpha, 0, 180, 220);
                g.FillEllipse(starBrush, sx - 1, sy - 1, 2f, 2f);
            }
        }
    }

    /// <summary>
    /// Draws a horizontal rule from x1 to x2, with a filled 6 px dot at its midpoint and a faint 10
    /// px ring around the dot.
    /// </summary>
    private void DrawSeparator(Graphics g, int x1, int y, int x2)
    {
        using (Pen pen = new Pen(Color.FromArgb(0, 80, 130)))
            g.DrawLine(pen, x1, y, x2, y);
        // Dot in center
        int cx = (x1 + x2) / 2;
        using (SolidBrush dotBrush = new SolidBrush(Color.FromArgb(0, 200, 255)))
        {
            g.FillEllipse(dotBrush, cx - 3, y - 3, 6, 6);
            using (Pen glow = new Pen(Color.FromArgb(40, 0, 180, 220), 4f))
                g.DrawEllipse(glow, cx - 5, y - 5, 10, 10);
        }
    }
}

/// <summary>
/// Button subclass that only adds the hover flag and the paint styles; its look comes from the
/// form's Button_Paint handler.
/// </summary>
class SciFiButton : Button
{
    public bool IsHovered = false;

    public SciFiButton()
    {
        // User painting with double buffering inside WM_PAINT keeps hover repaints from
        // flickering, and ResizeRedraw repaints the whole face on resize.
        SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                 ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
    }
}

class Program
{
    /// <summary>
    /// Windows Forms requires a single-threaded apartment on its UI thread.
    /// </summary>
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        // Must run before any window is created; it selects GDI-based text rendering as the
        // default for controls.
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new RA2Panel());
    }
}
