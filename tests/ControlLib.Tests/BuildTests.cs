/*
 * Exercises three controls through what they expose: the text KsButton paints, how SingleSelecter
 * splits, breaks and sizes a message, and the modal edit AutoSearcherEditor makes of a
 * SearcherPropertyCollector. Parallel test runs are turned off for the whole assembly, so the
 * tests here and in the other files, which create forms and run the message loop, run one at a
 * time. Painting is checked by counting exact ARGB matches in a DrawToBitmap snapshot. The editor
 * is driven by a fake service that fills in the dialog and presses its button, so no user is
 * needed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ControlLib;
using ControlLib.com;
using ControlLib.inh;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ControlLib.Tests
{
    public class KsButtonTests
    {
        /// <summary>
        /// Paints the control into a bitmap of its own size and counts the pixels whose ARGB equals
        /// the colour exactly. Blended edge pixels of glyphs do not match, so callers test against
        /// a threshold and not an exact count.
        /// </summary>
        static int CountPixels(Control c, Color color)
        {
            // A control with zero width or height would make the Bitmap constructor throw; the
            // using block disposes the bitmap after counting.
            using (Bitmap bmp = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
                int n = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        if (bmp.GetPixel(x, y).ToArgb() == color.ToArgb()) n++;
                return n;
            }
        }

        [Fact]
        public void DrawsTextInForeColorAndDimGrayWhenDisabled()
        {
            using (KsButton btn = new KsButton())
            {
                // A large bold font with wide glyphs gives far more than 20 solid pixels, so the
                // threshold holds on any font the machine substitutes.
                btn.Font = new Font(FontFamily.GenericSansSerif, 24F, FontStyle.Bold);
                btn.ForeColor = Color.Yellow;
                btn.ButtonText = "WWW";
                Assert.True(CountPixels(btn, Color.Yellow) > 20);
                Assert.Equal(0, CountPixels(btn, Color.DimGray));

                // Once the button is disabled no yellow pixel may remain, so the disabled look
                // draws the text only in DimGray and not on top of the ForeColor text.
                btn.Enabled = false;
                Assert.Equal(0, CountPixels(btn, Color.Yellow));
                Assert.True(CountPixels(btn, Color.DimGray) > 20);
            }
        }
    }

    public class SingleSelecterTests
    {
        [Fact]
        public void SplitsAtHashAndNoneMeansNoModule()
        {
            SingleSelecter s = new SingleSelecter();
            // SetInfo splits at '#': the part before it becomes the label text and the part after
            // it becomes DllName. A named module also turns the label red.
            s.SetInfo(7, "请审核单据#Purchase.dll");
            Assert.Equal(7, s.MessageId);
            Assert.Equal("Purchase.dll", s.DllName);
            Assert.Equal("请审核单据", s.LblInfo.Text);
            Assert.Equal(Color.Red.ToArgb(), s.LblInfo.ForeColor.ToArgb());

            SingleSelecter none = new SingleSelecter();
            // When the part after the hash is 无, DllName is empty and the label keeps its default
            // colour.
            none.SetInfo(8, "请审核单据#无");
            Assert.Equal("", none.DllName);
            Assert.NotEqual(Color.Red.ToArgb(), none.LblInfo.ForeColor.ToArgb());
        }

        [Fact]
        public void BreaksLineBeforeSquareAndAfterShortPrefix()
        {
            SingleSelecter s = new SingleSelecter();
            // A ■ inside the text gets a newline inserted before it.
            s.SetInfo(1, "库存不足■请补货");
            Assert.Equal("库存不足\n■请补货", s.LblInfo.Text);

            // When the text starts with ■ and the colon is near the start (index 3 here), the
            // break goes after the colon instead.
            s.SetInfo(1, "■通知:明天盘点");
            Assert.Equal("■通知:\n明天盘点", s.LblInfo.Text);

            // With the colon at index 10 no break is added at all, so the cutoff lies between
            // those two positions.
            s.SetInfo(1, "■这是一条很长的通知:明天盘点");
            Assert.Equal("■这是一条很长的通知:明天盘点", s.LblInfo.Text);
        }

        [Fact]
        public void HeightFollowsTextLength()
        {
            SingleSelecter s = new SingleSelecter();
            // Three characters fit one line and give height 20.
            s.SetInfo(1, "短消息");
            Assert.Equal(20, s.Height);

            // Twenty-seven characters wrap onto a second line and give 40.
            s.SetInfo(1, new string('长', 27));
            Assert.Equal(40, s.Height);

            // The break before ■ forces two lines even for 2 + 21 characters, which gives 40. With
            // 2 + 31 characters the text wraps again and reaches 55.
            s.SetInfo(1, "前缀■" + new string('长', 20));
            Assert.Equal(40, s.Height);

            s.SetInfo(1, "前缀■" + new string('长', 30));
            Assert.Equal(55, s.Height);
        }
    }

    public class FrmPropertySetTests
    {
        /// <summary>
        /// One object plays all three roles EditValue needs: service provider, descriptor context
        /// whose Instance is an AutoSearcher, and the editor service that shows the dialog.
        /// GetService hands back itself only for IWindowsFormsEditorService and null for anything
        /// else.
        /// </summary>
        class EditorService : IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public AutoSearcher Searcher = new AutoSearcher();
            public DialogResult Answer;
            public Form Shown;

            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public IContainer Container { get { return null; } }
            public object Instance { get { return Searcher; } }
            /// <summary>
            /// Looks the property up by name through TypeDescriptor. A name that matches nothing
            /// yields null.
            /// </summary>
            public PropertyDescriptor PropertyDescriptor { get { return TypeDescriptor.GetProperties(Searcher)["searcherPropertyCollector"]; } }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }

            /// <summary>
            /// Instead of running a modal loop, shows the dialog modelessly and edits the object in
            /// its only PropertyGrid as a user would. It then presses OK or Cancel according to
            /// Answer and returns the DialogResult that button set. Single() throws unless the
            /// dialog holds exactly one PropertyGrid.
            /// </summary>
            public DialogResult ShowDialog(Form dialog)
            {
                Shown = dialog;
                dialog.Show();
                PropertyGrid grid = dialog.Controls.OfType<PropertyGrid>().Single();
                SearcherPropertyCollector edited = (SearcherPropertyCollector)grid.SelectedObject;
                edited.SQL = "select * from goods";
                edited.FieldPropertyList[0].FieldCaption = "名称";
                // Assigns a new, longer array through the property setter, so the result gains a
                // second field, lsj.
                edited.FieldPropertyList = edited.FieldPropertyList.Concat(new[] { new TFieldPropertyData { FieldName = "lsj" } }).ToArray();
                (Answer == DialogResult.OK ? dialog.AcceptButton : dialog.CancelButton).PerformClick();
                return dialog.DialogResult;
            }
        }

        /// <summary>
        /// Builds the value before editing: one SQL text and a single field with a caption. Both
        /// tests check these values afterwards.
        /// </summary>
        static SearcherPropertyCollector Original()
        {
            SearcherPropertyCollector c = new SearcherPropertyCollector();
            c.SQL = "select * from t";
            c.FieldPropertyList = new[] { new TFieldPropertyData { FieldName = "FName", FieldCaption = "品名" } };
            return c;
        }

        [Fact]
        public void OkReturnsTheEdits()
        {
            EditorService service = new EditorService { Answer = DialogResult.OK };
            SearcherPropertyCollector old = Original();
            service.Searcher.searcherPropertyCollector = old;
            // The fake is passed both as the descriptor context and as the service provider.
            SearcherPropertyCollector result = (SearcherPropertyCollector)new AutoSearcherEditor().EditValue(service, service, old);

            Assert.Equal(DialogResult.OK, service.Shown.DialogResult);
            Assert.Equal("select * from goods", result.SQL);
            Assert.Equal(new[] { "FName", "lsj" }, result.FieldPropertyList.Select(f => f.FieldName));
            Assert.Equal("名称", result.FieldPropertyList[0].FieldCaption);
            // The edits appear on the returned object while old keeps its SQL, so the editor works
            // on a separate object and not on the one passed in.
            Assert.Equal("select * from t", old.SQL);
        }

        [Fact]
        public void CancelKeepsTheOldCollector()
        {
            EditorService service = new EditorService { Answer = DialogResult.Cancel };
            SearcherPropertyCollector old = Original();
            service.Searcher.searcherPropertyCollector = old;
            object result = new AutoSearcherEditor().EditValue(service, service, old);

            // Cancel returns the very instance that was passed in, with its SQL and caption
            // untouched.
            Assert.Same(old, result);
            Assert.Equal("select * from t", old.SQL);
            Assert.Equal("品名", old.FieldPropertyList.Single().FieldCaption);
        }
    }
}
