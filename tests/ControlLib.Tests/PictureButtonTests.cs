/*
 * Tests FormTitleBar, whose picture boxes minimize, maximize, restore and close the form it is
 * given, and two image buttons, ImageButton and ModuleButton, that switch among images loaded from
 * files as the mouse state changes. Events are raised through Ui.Call, so no real input is needed.
 * Image tests save one-colour PNGs in the temp folder and tell which image is showing from a
 * single sampled pixel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ControlLib.com;
using ControlLib.inh;
using Xunit;

namespace ControlLib.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets a fresh form and bar, and
    /// Dispose runs after it.
    /// </summary>
    public class FormTitleBarTests : IDisposable
    {
        // Under Xvfb no window manager minimizes or maximizes a shown window, so the form here is not shown:
        // its WindowState then keeps what the bar sets. The bar itself is created, which loads it.
        Form form = new Form { FormBorderStyle = FormBorderStyle.None, Text = "收银台", Width = 500 };
        FormTitleBar bar;

        public FormTitleBarTests()
        {
            bar = new FormTitleBar(form);
            bar.CreateControl();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        Control Part(string name)
        {
            // Find searches nested children by Name; indexing throws when no control has that
            // name.
            return bar.Controls.Find(name, true)[0];
        }

        [Fact]
        public void TheBarShowsTheFormText()
        {
            Assert.Equal("收银台", Part("lblTitle").Text);
            Assert.NotNull(((PictureBox)Part("btnClose")).Image);
        }

        [Fact]
        public void TheButtonsMinimizeMaximizeRestoreAndClose()
        {
            Ui.Click(Part("btnMin"));
            Assert.Equal(FormWindowState.Minimized, form.WindowState);
            Ui.Click(Part("btnMax"));
            Assert.Equal(FormWindowState.Maximized, form.WindowState);
            // While maximized, the restore button replaces the maximize button, and restoring
            // swaps them back.
            Assert.True(Part("btnRestore").Visible);
            Assert.False(Part("btnMax").Visible);
            Ui.Click(Part("btnRestore"));
            Assert.Equal(FormWindowState.Normal, form.WindowState);
            Assert.False(Part("btnRestore").Visible);
            Assert.True(Part("btnMax").Visible);
            Ui.Click(Part("btnClose"));
            // Closing through the bar leaves the form disposed.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ADoubleClickSwitchesBetweenMaxAndRestore()
        {
            Ui.Call(Part("picBg"), "OnDoubleClick", EventArgs.Empty);
            Assert.Equal(FormWindowState.Maximized, form.WindowState);
            Ui.Call(Part("picBg"), "OnDoubleClick", EventArgs.Empty);
            Assert.Equal(FormWindowState.Normal, form.WindowState);
        }

        [Fact]
        public void TheButtonsFollowTheFormWidth()
        {
            // At width 640 the close, maximize/restore and minimize buttons sit 30, 57 and 87
            // pixels from the right edge.
            form.Width = 640;
            Assert.Equal(610, Part("btnClose").Left);
            Assert.Equal(583, Part("btnMax").Left);
            Assert.Equal(583, Part("btnRestore").Left);
            Assert.Equal(553, Part("btnMin").Left);
        }

        [Fact]
        public void APressOnTheBarRunsWithoutAnError()
        {
            // Only checks that a left press inside the bar throws nothing.
            Ui.Call(Part("picBg"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 200, 5, 0));
        }
    }

    public class PictureButtonTests
    {
        /// <summary>
        /// Up is a colour that is not grey, so its grey copy differs from it.
        /// </summary>
        static readonly Color Up = Color.FromArgb(200, 100, 50), Over = Color.Lime, Down = Color.Blue, Off = Color.Black;

        static string Png(string name, Color color)
        {
            // Fixed file names in the temp folder, overwritten on every call.
            string path = Path.Combine(Path.GetTempPath(), "controllib-" + name + ".png");
            Ui.SavePng(path, color);
            return path;
        }

        static ImageButton Button(bool disabledImage)
        {
            ImageButton b = new ImageButton();
            // An empty path means the button gets no disabled image.
            b.Init(Png("up", Up), Png("over", Over), Png("down", Down), disabledImage ? Png("off", Off) : string.Empty);
            return b;
        }

        static int Shown(PictureBox b)
        {
            return Ui.PixelOf(b.Image).ToArgb();
        }

        [Fact]
        public void ImageButtonShowsOverOnHoverUpOnLeaveAndDownOnPress()
        {
            ImageButton b = Button(true);
            Assert.Equal(Up.ToArgb(), Shown(b));
            Ui.Call(b, "OnMouseEnter", EventArgs.Empty);
            Assert.Equal(Over.ToArgb(), Shown(b));
            Ui.Call(b, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Assert.Equal(Down.ToArgb(), Shown(b));
            // Leaving brings back Up even though the button was still pressed.
            Ui.Call(b, "OnMouseLeave", EventArgs.Empty);
            Assert.Equal(Up.ToArgb(), Shown(b));
        }

        [Fact]
        public void LockStateHoldsTheImageUntilReleaseLock()
        {
            ImageButton b = Button(true);
            // With these arguments the button holds its Over image through leave, press and
            // disabling, until ReleaseLock brings back Up.
            b.LockState(false, true);
            Ui.Call(b, "OnMouseLeave", EventArgs.Empty);
            Ui.Call(b, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            b.Enabled = false;
            Assert.Equal(Over.ToArgb(), Shown(b));
            b.ReleaseLock();
            Assert.Equal(Up.ToArgb(), Shown(b));
        }

        [Fact]
        public void DisabledShowsTheDisabledImageOrAGreyCopyOfUp()
        {
            ImageButton b = Button(true);
            b.Enabled = false;
            Assert.Equal(Off.ToArgb(), Shown(b));
            b.Enabled = true;
            Assert.Equal(Up.ToArgb(), Shown(b));

            ImageButton grey = Button(false);
            grey.Enabled = false;
            // The expected grey uses the same truncated luminance weights: 59 + 58 + 5 = 122 per
            // channel.
            int g = (int)(0.299 * 200) + (int)(0.587 * 100) + (int)(0.114 * 50);
            Assert.Equal(Color.FromArgb(g, g, g).ToArgb(), Shown(grey));
        }

        [Fact]
        public void ModuleButtonShowsUpAndOverWhileTheMouseIsOnItsPicture()
        {
            // Events are raised on the inner Button, and the result is read from m.Image.
            ModuleButton m = new ModuleButton(80, 70);
            m.Init(Png("up", Up), Png("over", Over));
            Assert.Equal(Up.ToArgb(), Ui.PixelOf(m.Image).ToArgb());
            Ui.Call(m.Button, "OnMouseEnter", EventArgs.Empty);
            Assert.Equal(Over.ToArgb(), Ui.PixelOf(m.Image).ToArgb());
            Ui.Call(m.Button, "OnMouseLeave", EventArgs.Empty);
            Assert.Equal(Up.ToArgb(), Ui.PixelOf(m.Image).ToArgb());
        }

        [Fact]
        public void ModuleButtonShowsAMissingFileAndLeavesTheImageEmpty()
        {
            ModuleButton m = new ModuleButton(80, 70);
            string missing = Path.Combine(Path.GetTempPath(), "controllib-missing.png");
            // Both paths are missing, yet only one box captioned 提示 appears, and its text is the
            // path. The image then stays null.
            Assert.Equal(new[] { missing }, Ui.MessageBoxes("提示", () => m.Init(missing, missing)));
            Assert.Null(m.Image);
        }
    }
}
