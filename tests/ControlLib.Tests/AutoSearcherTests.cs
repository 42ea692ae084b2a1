/*
 * xUnit tests that drive a real AutoSearcher in a shown WinForms form against the PostgreSQL table
 * t_goods. GoodsTable builds the table and runs SQL for the tests. SearchForm hosts the box,
 * records each GetReturnValue as "value text", and finds the popup FrmAutoSearch among its own
 * child controls. It turns each search into the comma-joined names of the popup's list. The facts
 * cover typing Chinese text or pinyin initials, changing the match way on the live collector,
 * picking rows by click or Enter, messages for bad queries, silent value setting and the add
 * module; the theory checks the WHERE clause that GetQuerySql builds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLib;
using ControlLib.inh;
using Npgsql;
using Xunit;

namespace ControlLib.Tests
{
    /// <summary>The goods table t_goods, made anew for each test; its rows go in with parameters.</summary>
    public class GoodsTable
    {
        public static object Exec(string sql, params object[] values)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(SqlHelper.ConnectionString))
            {
                conn.Open();
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("p" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }

        public GoodsTable()
        {
            // Dropping the table first lets a rerun start from the same six rows.
            Exec("drop table if exists t_goods; create table t_goods (uid integer primary key, fname text, fnumber text, lsj numeric)");
            string[] names = { "北京烤鸭", "北冰洋汽水", "可乐", "烤红薯", "猪肉", "Jbj's" };
            for (int i = 0; i < names.Length; i++)
                Exec("insert into t_goods values (@p0, @p1, @p2, @p3)", i + 1, names[i], "N" + (i + 1), i + 2.5m);
        }
    }

    /// <summary>
    /// xUnit builds one GoodsTable for this whole class, so row 7 added by the add test stays in
    /// place for tests that run after it.
    /// </summary>
    public class AutoSearcherTests : IClassFixture<GoodsTable>
    {
        static SearcherPropertyCollector Collector(string sql = "select * from t_goods order by uid")
        {
            // ReturnValueField is uid, so ReturnValue reads 3 after picking 可乐.
            SearcherPropertyCollector c = new SearcherPropertyCollector { SQL = sql, KeyField = "uid", QueryField = "fname", ReturnValueField = "uid", ConvertToChineseSpell = true };
            c.FieldPropertyList = new[] { "uid", "fname", "lsj" }.Select(f => new TFieldPropertyData { FieldName = f, FieldCaption = f, FieldWidth = 60 }).ToArray();
            return c;
        }

        class SearchForm : Form
        {
            public AutoSearcher Box = new AutoSearcher { Location = new Point(10, 10), Width = 200 };
            /// <summary>
            /// Each GetReturnValue adds "ReturnValue Text", for example "3 可乐".
            /// </summary>
            public List<string> Returned = new List<string>();

            public SearchForm(SearcherPropertyCollector collector, bool inPanel = false)
            {
                ClientSize = new Size(600, 400);
                Box.searcherPropertyCollector = collector;
                Box.GetReturnValue += (s, e) => Returned.Add(Box.ReturnValue + " " + Box.Text);
                Controls.Add(new Button { Location = new Point(300, 10) });
                // With inPanel set, the box sits inside a Panel instead of directly on the form.
                Controls.Add(inPanel ? new Panel { Size = new Size(250, 40), Controls = { Box } } : (Control)Box);
                Show();
                Activate();
                Application.DoEvents();
            }

            /// <summary>
            /// The result is null until the first search, and SingleOrDefault throws if two popups
            /// were present.
            /// </summary>
            public FrmAutoSearch Popup { get { return Controls.OfType<FrmAutoSearch>().SingleOrDefault(); } }

            /// <summary>
            /// SubItems[2] holds the name, because one list column comes ahead of the uid, fname
            /// and lsj columns.
            /// </summary>
            public string Rows { get { return string.Join(",", Popup.ListV.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text)); } }

            /// <summary>Runs act, then waits until the list is filled with the box still focused.</summary>
            public string Search(Action act)
            {
                // Clearing the title keeps the check below from passing on the finished title of
                // the previous search.
                if (Popup != null) Popup.Text = "";
                act();
                // The popup's title reads 查询完毕，请选择。 (query done, please choose) once the list is
                // filled.
                Assert.True(Ui.Pump(() => Popup != null && Popup.Text == "查询完毕，请选择。" && Box.Focused));
                return Rows;
            }

            /// <summary>
            /// Setting Text alone starts a new search.
            /// </summary>
            public string Type(string text) { return Search(() => Box.Text = text); }

            /// <summary>
            /// Focusing the box starts a search with empty text, which lists rows up to
            /// ReturnMaxCount.
            /// </summary>
            public void FocusBox() { Search(() => Ui.Pump(() => Box.Focus(), 2000)); }

            /// <summary>
            /// A left mouse-down inside the box searches again, which brings the list back after a
            /// pick has hidden it.
            /// </summary>
            public void ClickIn() { Search(() => Ui.Call(Box, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0))); }

            /// <summary>Enter in the box moves to the list, Enter there picks its first row.</summary>
            public void PickWithEnter()
            {
                Ui.Call(Box, "OnKeyUp", new KeyEventArgs(Keys.Enter));
                Assert.True(Ui.Pump(() => Popup.ListV.Focused));
                Ui.Call(Popup.ListV, "OnKeyUp", new KeyEventArgs(Keys.Enter));
            }
        }

        [Fact]
        public void TypingSearchesByChineseTextOrPinyinInitials()
        {
            // pg_sleep(0.3) keeps the query running long enough for the 正在读取数据 (reading data)
            // title to appear. ReturnMaxCount 3 cuts the six rows to the first three.
            SearcherPropertyCollector c = Collector("select * from t_goods, pg_sleep(0.3) order by uid");
            c.ReturnMaxCount = 3;
            using (SearchForm form = new SearchForm(c))
            {
                // With no add module named, the popup's add panel stays hidden, as the assertion
                // below checks.
                form.Box.addDllName = null;
                HashSet<string> titles = new HashSet<string>();
                Ui.Pump(() => form.Box.Focus(), 2000);
                Ui.Pump(() => { if (form.Popup != null) titles.Add(form.Popup.Text); return titles.Contains("查询完毕，请选择。"); });
                Assert.Contains(titles, t => t.StartsWith("正在读取数据....."));
                Assert.True(form.Popup.Visible);
                Assert.False(form.Popup.Controls.OfType<Panel>().Single().Visible);
                // The popup opens directly under the box.
                Assert.Equal(form.Box.Bottom, form.Popup.Top);
                Assert.Equal("北京烤鸭,北冰洋汽水,可乐", form.Rows);

                // Chinese text matches the names themselves, and two of them contain 北.
                Assert.Equal("北京烤鸭,北冰洋汽水", form.Type("北"));
                // Latin letters match through pinyin initials: bj is found in bjky for 北京烤鸭, and
                // in Jbj's itself.
                Assert.Equal("北京烤鸭,Jbj's", form.Type("bj"));
                // A lone apostrophe is doubled in the generated SQL, so it matches Jbj's instead
                // of breaking the query.
                Assert.Equal("Jbj's", form.Type("'"));
            }
        }

        [Fact]
        public void TheMatchWayPlacesTheText()
        {
            SearcherPropertyCollector c = Collector();
            using (SearchForm form = new SearchForm(c))
            {
                form.FocusBox();
                // The match way is changed on the collector the box already holds, and the next
                // search uses it. Left fuzzy means the value ends with the text: bbyqs, khs and
                // Jbj's end with s.
                c.SearchMatchWay = TSearchMatchWay.swLeftFuzzy;
                Assert.Equal("北冰洋汽水,烤红薯,Jbj's", form.Type("s"));
                // Right fuzzy means the value starts with the text: kl and khs start with k.
                c.SearchMatchWay = TSearchMatchWay.swRightFuzzy;
                Assert.Equal("可乐,烤红薯", form.Type("k"));
                // Full equal needs the whole value to match, so only kl matches.
                c.SearchMatchWay = TSearchMatchWay.swFullEqual;
                Assert.Equal("可乐", form.Type("kl"));
            }
        }

        [Fact]
        public void AClickOrEnterPicksTheRowAndEscHidesTheList()
        {
            using (SearchForm form = new SearchForm(Collector()))
            {
                form.FocusBox();
                form.Type("kl");
                // Clicking the list picks its row, which here is the only one.
                Ui.Click(form.Popup.ListV);
                Assert.Equal("可乐", form.Box.Text);
                Assert.Equal("3", form.Box.ReturnValue);
                Assert.False(form.Popup.Visible);

                form.ClickIn();
                form.Type("bj");
                form.PickWithEnter();
                Assert.Equal("北京烤鸭", form.Box.Text);
                Assert.Equal("1", form.Box.ReturnValue);
                Assert.False(form.Popup.Visible);
                // Distinct drops any repeats, so the check covers only the two picks in order: 可乐,
                // then 北京烤鸭.
                Assert.Equal(new[] { "3 可乐", "1 北京烤鸭" }, form.Returned.Distinct());

                form.Popup.Show();
                // Esc on the list hides the popup again.
                Ui.Call(form.Popup.ListV, "OnKeyUp", new KeyEventArgs(Keys.Escape));
                Assert.False(form.Popup.Visible);
            }
            using (SearchForm form = new SearchForm(Collector(), true))
            {
                form.FocusBox();
                form.Type("bj");
                form.PickWithEnter();
                // No Distinct here: inside a Panel, the pick must be reported exactly once.
                Assert.Equal(new[] { "1 北京烤鸭" }, form.Returned);
            }
        }

        [Fact]
        public void AnEmptySqlOrAFailedQuerySaysSo()
        {
            // An empty SQL gives a message and no popup at all.
            using (SearchForm form = new SearchForm(Collector("")))
            {
                List<string> messages = Ui.MessageBoxes("Error", () =>
                {
                    Ui.Pump(() => form.Box.Focused || form.Box.Focus(), 2000);
                    form.Box.Text = "bj";
                });
                // Focusing and typing together give the message 没有配置有查询语句！ (no query statement
                // configured) twice.
                Assert.Equal(new[] { "没有配置有查询语句！", "没有配置有查询语句！" }, messages);
                Assert.Null(form.Popup);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is FrmAutoSearch && f.Visible);
            }
            SearcherPropertyCollector c = Collector();
            using (SearchForm form = new SearchForm(c))
            {
                form.FocusBox();
                // The live collector now names a column the query doesn't return. The search still
                // finishes, with a single message that names the column.
                c.FieldPropertyList[2].FieldName = "nosuch";
                form.Popup.Text = "";
                List<string> messages = Ui.MessageBoxes("", () => { form.Box.Text = "kl"; Ui.Pump(() => form.Popup.Text == "查询完毕，请选择。"); });
                Assert.Contains("nosuch", Assert.Single(messages));
                // The list is not left frozen between BeginUpdate and EndUpdate (Mono's ListView keeps that in "updating").
                Assert.False((bool)typeof(ListView).GetField("updating", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form.Popup.ListV));
            }
        }

        [Fact]
        public void SetValueSilentShowsTheRowByKeyOrByText()
        {
            using (SearchForm form = new SearchForm(Collector()))
            {
                form.FocusBox();
                form.Popup.Text = "";
                // Setting by key: uid 4 gives 烤红薯.
                form.Box.SetValueSilent("4", "");
                Assert.Equal("烤红薯", form.Box.Text);
                Assert.Equal("4", form.Box.ReturnValue);
                // Setting by text with an empty key: 可乐 gives its uid 3.
                form.Box.SetValueSilent("", "可乐");
                Assert.Equal("可乐", form.Box.Text);
                Assert.Equal("3", form.Box.ReturnValue);
                // The popup title, cleared above, never changes, so neither call ran a search in
                // the popup.
                Assert.False(Ui.Pump(() => form.Popup.Text != "", 500));
            }
        }

        [Fact]
        public void AddOpensTheModuleFormAndShowsTheNewRecord()
        {
            using (SearchForm form = new SearchForm(Collector()))
            {
                // The add module is loaded from this test assembly, whose IForm is AddGoodsModule.
                // The caption 新品 reaches that module and names the new row.
                form.Box.addDllName = "ControlLib.Tests.dll";
                form.Box.addModuleCaption = "新品";
                form.FocusBox();
                Panel add = form.Popup.Controls.OfType<Panel>().Single();
                Assert.True(add.Visible);
                // The add panel's first control opens the module. Its returned 7 is taken as the
                // key, which gives 新品7.
                Ui.Click(add.Controls[0]);
                Assert.Equal("新品7", form.Box.Text);
                Assert.Equal("7", form.Box.ReturnValue);
                Assert.False(form.Popup.Visible);

                GoodsTable.Exec("update t_goods set fname = '新品8' where uid = 7");
                // {value} is replaced by the module's returned value, so this query looks up N7
                // and gets uid 7, whose name is now 新品8.
                form.Box.addResultValue = "select uid from t_goods where fnumber = 'N{value}'";
                form.ClickIn();
                Ui.Click(add.Controls[0]);
                Assert.Equal("新品8", form.Box.Text);
                Assert.Equal("7", form.Box.ReturnValue);
            }
        }

        [Theory]
        [InlineData(TSearchMatchWay.swFuzzy, "北", "(uid like '%北%' or fname like '%北%')")]
        [InlineData(TSearchMatchWay.swFuzzy, "bj", "(dbo.p_getpy(uid) like '%bj%' or dbo.p_getpy(fname) like '%bj%')")]
        [InlineData(TSearchMatchWay.swFuzzy, "北1", "(uid like '%北1%' or fname like '%北1%')")]
        [InlineData(TSearchMatchWay.swFuzzy, null, "(dbo.p_getpy(uid) like '%%' or dbo.p_getpy(fname) like '%%')")]
        [InlineData(TSearchMatchWay.swLeftFuzzy, "北", "(uid like '%北' or fname like '%北')")]
        [InlineData(TSearchMatchWay.swLeftFuzzy, "bj", "(dbo.p_getpy(uid) like '%bj' or dbo.p_getpy(fname) like '%bj')")]
        [InlineData(TSearchMatchWay.swRightFuzzy, "北", "(uid like '北%' or fname like '北%')")]
        [InlineData(TSearchMatchWay.swRightFuzzy, "bj", "(dbo.p_getpy(uid) like 'bj%' or dbo.p_getpy(fname) like 'bj%')")]
        [InlineData(TSearchMatchWay.swFullEqual, "'北", "(uid = '''北' or fname = '''北')")]
        [InlineData(TSearchMatchWay.swFullEqual, "b'j", "(dbo.p_getpy(uid) = 'b''j' or dbo.p_getpy(fname) = 'b''j')")]
        public void GetQuerySqlWrapsTheFieldsByMatchWay(TSearchMatchWay way, string text, string where)
        {
            // #kind# and #shop# each become " 1=1 ", and the whole SQL is wrapped as a subquery
            // named tab.
            SearcherPropertyCollector c = Collector("select * from t_goods where #kind# and #shop#");
            // Keeping only uid and fname means each clause tests those two fields, joined by or.
            c.FieldPropertyList = c.FieldPropertyList.Take(2).ToArray();
            c.SearchMatchWay = way;
            // Text containing a Chinese character compares the raw fields. Latin text or null
            // wraps the fields in dbo.p_getpy, and null matches as an empty string. Quotes are
            // doubled, so '北 becomes '''北'.
            Assert.Equal("select * from (select * from t_goods where  1=1  and  1=1 )  tab where " + where, c.GetQuerySql(text, text));
        }
    }

    /// <summary>The add module of the program: on Tag "1" it adds goods row 7 (number N7), named by its caption, and returns its number.</summary>
    public class AddGoodsModule : CommonLib.utils.IForm
    {
        Form form = new Form();

        public AddGoodsModule(string[] args)
        {
            form.Shown += (s, e) =>
            {
                // Only a Tag equal to the string "1" triggers the insert; any other Tag leaves the
                // form as it is.
                if ((string)form.Tag == "1")
                {
                    // @p0 || 7 appends 7 to the caption, so 新品 gives 新品7. On conflict nothing
                    // changes, so a second add keeps the renamed 新品8.
                    GoodsTable.Exec("insert into t_goods values (7, @p0 || 7, 'N7', 1) on conflict do nothing", args[0]);
                    // The new uid is put back in Tag, and the add test sees it as ReturnValue 7.
                    form.Tag = 7;
                    form.DialogResult = DialogResult.OK;
                }
            };
        }

        public Form SubForm { get { return form; } }
    }
}
