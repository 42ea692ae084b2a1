/*
 * Shared scaffolding for the UI tests. ShopForm, a BaseForm, records each ItemClick its child
 * controls raise. The static Ui class raises protected control events by reflection, runs the
 * Windows Forms message loop, closes message boxes by itself, samples pixel colours, writes plain
 * PNGs and builds a goods table. Tests hand a control to ShopForm, which shows it at once, then
 * drive it through Ui and read back Clicks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BaseLib;

namespace ControlLib.Tests
{
    /// <summary>A program's form: it records each ItemClick as "key/flag".</summary>
    class ShopForm : BaseForm
    {
        /// <summary>
        /// Entries in call order, for example "2/2" for key "2" with flag 2.
        /// </summary>
        public List<string> Clicks = new List<string>();

        /// <summary>
        /// Showing the form and handling pending messages once lets the child create its handle and
        /// lay itself out before a test touches it.
        /// </summary>
        public ShopForm(Control child)
        {
            ClientSize = new Size(800, 600);
            Controls.Add(child);
            Show();
            Application.DoEvents();
        }

        public override void ItemClick(string key, int flag)
        {
            Clicks.Add(key + "/" + flag);
        }
    }

    static class Ui
    {
        /// <summary>Raises an event of the control as Windows would, through its protected On... method.</summary>
        public static void Call(Control c, string method, EventArgs e)
        {
            // Looks the method up on Control with non-public instance binding; Invoke dispatches
            // virtually, so a derived control's override runs. An unknown name makes GetMethod
            // return null, and the call then throws.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        public static void Click(Control c)
        {
            Call(c, "OnClick", EventArgs.Empty);
        }

        /// <summary>Runs the message loop until done() or the time is up.</summary>
        public static bool Pump(Func<bool> done, int milliseconds = 5000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Sleeping between passes keeps the loop from spinning. done is checked once more
            // after the loop, so a condition met on the last pass still counts.
            while (!done() && sw.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>Runs act, closing each MessageBox with this caption that it shows; returns their texts.</summary>
        public static List<string> MessageBoxes(string caption, Action act)
        {
            List<string> messages = new List<string>();
            // A Windows Forms timer ticks through the message loop, so it keeps firing while
            // MessageBox.Show runs its own modal loop inside act.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 };
            closer.Tick += (s, e) =>
            {
                // Copies OpenForms before closing, because closing a box changes that collection.
                // Each box's text is read from its private field by reflection.
                foreach (Form box in new List<Form>(Application.OpenForms.Cast<Form>()).Where(f => f.Text == caption && f.GetType().Name == "MessageBoxForm"))
                {
                    messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            closer.Start();
            act();
            closer.Stop();
            return messages;
        }

        public static Color PixelOf(Image image)
        {
            // null maps to Color.Empty. Otherwise the pixel at (1, 1) is sampled, so the image
            // must be a Bitmap at least 2×2; the one-colour PNGs below are 8×8.
            return image == null ? Color.Empty : ((Bitmap)image).GetPixel(1, 1);
        }

        public static void SavePng(string path, Color color)
        {
            using (Bitmap bmp = new Bitmap(8, 8))
            {
                using (Graphics g = Graphics.FromImage(bmp)) g.Clear(color);
                bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        /// <summary>Goods rows: key i, name 商品i, number Ni, price i + 12.5 per kg, no pictures.</summary>
        public static DataTable Goods(int count)
        {
            DataTable dt = new DataTable();
            // Columns added without a type hold strings; only lsj is decimal. For example, row 2
            // is key "2", name 商品2, number N2 and price 14.5.
            foreach (string col in new[] { "UID", "FName", "FNumber", "UnitName", "FProImage", "FGoodsImg" }) dt.Columns.Add(col);
            dt.Columns.Add("lsj", typeof(decimal));
            for (int i = 0; i < count; i++)
                dt.Rows.Add(i.ToString(), "商品" + i, "N" + i, "kg", DBNull.Value, DBNull.Value, i + 12.5m);
            return dt;
        }
    }
}
