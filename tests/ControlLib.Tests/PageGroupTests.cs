/*
 * Drives ksPageGroup in the modes chosen by Flag: category buttons in a grid, small-type buttons
 * in one column, and goods tiles with prices and pictures. Each test builds the group over a
 * generated goods table, hosts it in a shown ShopForm and calls the Bind or Create methods. It
 * then reads the buttons back from the group's first child container. Paging is checked at both
 * ends, where a further step keeps the current page. Clicks are checked both for the selected
 * background and for the key and flag the form receives. Picture tests write real PNG files beside
 * the program and delete them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ControlLib.Tests
{
    public class PageGroupTests
    {
        /// <summary>
        /// Colours sampled from the buttons' background images: B1 marks an unselected category
        /// button and Btn the selected one. BoxBg and BoxBgOn play the same roles for goods tiles,
        /// and GoodsImg is the grey shown when imgType 1 finds no picture.
        /// </summary>
        static readonly Color B1 = Color.FromArgb(60, 110, 180), Btn = Color.FromArgb(230, 130, 40);
        static readonly Color BoxBg = Color.FromArgb(235, 235, 235), BoxBgOn = Color.FromArgb(250, 200, 120);
        static readonly Color GoodsImg = Color.FromArgb(180, 180, 180);

        static ksPageGroup Group(int flag, int rows, Size size, Size child)
        {
            return new ksPageGroup { Flag = flag, Size = size, childBtnSize = child, DataSource = Ui.Goods(rows) };
        }

        static List<KsButton> Buttons(Control group)
        {
            // The buttons sit inside the group's first child control, not in the group itself.
            return group.Controls[0].Controls.OfType<KsButton>().ToList();
        }

        static string Shown(ksPageGroup pg)
        {
            // Lists the non-tile buttons as "text=tag" in Controls order. Tags are the row keys.
            return string.Join(",", Buttons(pg).Where(b => !(b is KsGoodsButton)).Select(b => b.ButtonText + "=" + b.Tag));
        }

        static string Tiles(Control pg)
        {
            // Only visible tiles count, ordered by the key in lbName.Tag, each as "name price".
            return string.Join(",", Buttons(pg).OfType<KsGoodsButton>().Where(b => b.Visible).OrderBy(b => b.lbName.Tag)
                .Select(b => b.lbName.Text + " " + b.lbPrice.Text));
        }

        [Fact]
        public void CategoriesFillOneGridPageAndPageAtBothEnds()
        {
            // Grid cells: 330 / 100 gives 3 columns and 210 / 80 gives 2 rows, so 6 per page and
            // 14 rows split into 6 + 6 + 2.
            ksPageGroup pg = Group(1, 14, new Size(330, 210), new Size(100, 80));
            using (new ShopForm(pg))
            {
                pg.BindBigTypeItem();
                Assert.Equal("商品0=0,商品1=1,商品2=2,商品3=3,商品4=4,商品5=5", Shown(pg));
                Assert.Equal(3, Buttons(pg).Select(b => b.Left).Distinct().Count());
                Assert.Equal(2, Buttons(pg).Select(b => b.Top).Distinct().Count());

                // Going back from the first page keeps it.
                pg.PreBigTypePage();
                Assert.Equal("商品0=0,商品1=1,商品2=2,商品3=3,商品4=4,商品5=5", Shown(pg));
                pg.NextBigTypePage();
                pg.NextBigTypePage();
                Assert.Equal("商品12=12,商品13=13", Shown(pg));
                pg.NextBigTypePage();
                Assert.Equal("商品12=12,商品13=13", Shown(pg));
                pg.PreBigTypePage();
                Assert.Equal("商品6=6,商品7=7,商品8=8,商品9=9,商品10=10,商品11=11", Shown(pg));
                pg.PreBigTypePage();
                Assert.StartsWith("商品0=0,", Shown(pg));
            }
        }

        [Fact]
        public void SmallTypesFillOneColumnPagedByRows()
        {
            // At this size one column holds three buttons, so five rows page as 3 + 2.
            ksPageGroup pg = Group(5, 5, new Size(100, 240), new Size(100, 60));
            using (new ShopForm(pg))
            {
                pg.BindSmallTypeItem();
                Assert.Equal("商品0=0,商品1=1,商品2=2", Shown(pg));
                Assert.Single(Buttons(pg).Select(b => b.Left).Distinct());
                pg.NextPageType();
                Assert.Equal("商品3=3,商品4=4", Shown(pg));
                pg.NextPageType();
                Assert.Equal("商品3=3,商品4=4", Shown(pg));
                pg.PrePageType();
                Assert.Equal("商品0=0,商品1=1,商品2=2", Shown(pg));
                pg.PrePageType();
                Assert.Equal("商品0=0,商品1=1,商品2=2", Shown(pg));
            }
        }

        [Fact]
        public void AnEmptyTableClearsTheButtonsAndTiles()
        {
            ksPageGroup pg = Group(2, 3, new Size(330, 210), new Size(150, 80));
            using (new ShopForm(pg))
            {
                pg.BindBigTypeItem();
                pg.BindSmallTypeItem();
                pg.CreateGoodsItem(0, 0);
                pg.BindItem(0, 0);
                Assert.NotEmpty(Tiles(pg));
                // Clone copies the columns without rows. Binding again must then remove every
                // category button and leave no tile visible.
                pg.DataSource = pg.DataSource.Clone();
                pg.BindBigTypeItem();
                pg.BindSmallTypeItem();
                pg.BindItem(0, 0);
                Assert.Equal("", Shown(pg));
                Assert.Equal("", Tiles(pg));
            }
        }

        [Fact]
        public void GoodsTilesAreBuiltOnceThenFilledAndPaged()
        {
            // 320 / 150 gives 2 columns and 220 / 80 gives 2 rows, so CreateGoodsItem builds four
            // tiles, all hidden until BindItem fills them.
            ksPageGroup pg = Group(2, 5, new Size(320, 220), new Size(150, 80));
            using (new ShopForm(pg))
            {
                pg.CreateGoodsItem(0, 0);
                Assert.Equal(4, Buttons(pg).OfType<KsGoodsButton>().Count());
                Assert.Equal("", Tiles(pg));

                pg.BindItem(0, 0);
                // Prices are shown with two decimals and the unit, for example 12.5 per kg as
                // "12.50/kg".
                Assert.Equal("商品0 12.50/kg,商品1 13.50/kg,商品2 14.50/kg,商品3 15.50/kg", Tiles(pg));
                KsGoodsButton tile = Buttons(pg).OfType<KsGoodsButton>().First();
                Assert.Equal("0", tile.Tag);
                Assert.True(tile.lbPrice.Top > tile.lbName.Top);
                pg.NextGoodsPage();
                Assert.Equal("商品4 16.50/kg", Tiles(pg));
                pg.NextGoodsPage();
                Assert.Equal("商品4 16.50/kg", Tiles(pg));
                pg.PreGoodsPage();
                Assert.StartsWith("商品0 12.50/kg,", Tiles(pg));
                pg.PreGoodsPage();
                Assert.StartsWith("商品0 12.50/kg,", Tiles(pg));
                // Paging refills the same four tiles and never adds more.
                Assert.Equal(4, Buttons(pg).OfType<KsGoodsButton>().Count());
            }
        }

        [Fact]
        public void GoodsTilesStayHiddenWhenFlagIsNot2()
        {
            // With Flag 1 the tiles are built but stay hidden even after BindItem.
            ksPageGroup pg = Group(1, 5, new Size(320, 220), new Size(150, 80));
            using (new ShopForm(pg))
            {
                pg.CreateGoodsItem(0, 0);
                pg.BindItem(0, 0);
                Assert.Equal("", Tiles(pg));
            }
        }

        [Fact]
        public void BindItemPriceSetsThePriceOfTheTileWithThatKey()
        {
            ksPageGroup pg = Group(2, 4, new Size(320, 220), new Size(150, 80));
            using (new ShopForm(pg))
            {
                pg.CreateGoodsItem(0, 0);
                pg.BindItem(0, 0);
                // Goods(0) gives an empty table with the same columns. The added row targets key
                // "2" with unit 斤 and price 8, shown as "8.00/斤", while the other tiles keep their
                // prices.
                DataTable prices = Ui.Goods(0);
                prices.Rows.Add("2", "", "", "斤", null, null, 8m);
                pg.BindItemPrice(prices);
                Assert.Equal("商品0 12.50/kg,商品1 13.50/kg,商品2 8.00/斤,商品3 15.50/kg", Tiles(pg));
            }
        }

        [Fact]
        public void ClicksSelectTheButtonAndPassKeyAndFlagToTheForm()
        {
            ksPageGroup types = Group(1, 3, new Size(330, 210), new Size(100, 80));
            ksPageGroup goods = Group(2, 3, new Size(320, 220), new Size(150, 80));
            // Placed below the 210-high category group so the two do not overlap.
            goods.Top = 250;
            using (ShopForm form = new ShopForm(types))
            {
                form.Controls.Add(goods);
                types.BindBigTypeItem();
                goods.CreateGoodsItem(0, 0);
                goods.BindItem(0, 0);

                // Clicking the second category button makes its background Btn while the others
                // stay B1, and reports "1/1" to the form.
                Ui.Click(Buttons(types)[1]);
                Assert.Equal(new[] { B1, Btn, B1 }.Select(c => c.ToArgb()), Buttons(types).Select(b => Ui.PixelOf(b.BackgroundImage).ToArgb()));
                List<KsGoodsButton> tiles = Buttons(goods).OfType<KsGoodsButton>().ToList();
                // Clicking the price label and then the picture of the third tile both count as
                // clicks on that tile. Each reports "2/2" and turns only that tile's background to
                // BoxBgOn.
                Ui.Click(tiles[2].lbPrice);
                Ui.Click(tiles[2].picGoods);
                Assert.Equal(new[] { BoxBg, BoxBg, BoxBgOn, BoxBg }.Select(c => c.ToArgb()), tiles.Select(b => Ui.PixelOf(b.BackgroundImage).ToArgb()));
                Assert.Equal(new[] { "1/1", "2/2", "2/2" }, form.Clicks);
            }
        }

        /// <summary>Pictures under the program's folder: a.png in GoodsImg, b.png in LocaleImg, named in the rows by Windows paths.</summary>
        internal static void WithPictures(Action<DataTable> test, bool icons = false)
        {
            // Creates GoodsImg and LocaleImg under the program's folder. The rows name files by
            // paths on other drives, yet the tests expect the pictures found there, so only the
            // file name is used. The finally block deletes both folders with all their contents,
            // even when the test fails.
            string root = Application.StartupPath;
            string goodsDir = Path.Combine(root, "GoodsImg"), localeDir = Path.Combine(root, "LocaleImg");
            Directory.CreateDirectory(goodsDir);
            Directory.CreateDirectory(localeDir);
            try
            {
                Ui.SavePng(Path.Combine(goodsDir, "a.png"), Color.Red);
                Ui.SavePng(Path.Combine(localeDir, "b.png"), Color.Lime);
                if (icons)
                {
                    // With an icons folder holding a blue a.png, the tests expect blue for row 0,
                    // so that file wins over GoodsImg/a.png.
                    Directory.CreateDirectory(Path.Combine(goodsDir, "icons"));
                    Ui.SavePng(Path.Combine(goodsDir, "icons", "a.png"), Color.Blue);
                }
                DataTable dt = Ui.Goods(4);
                dt.Rows[0]["FProImage"] = @"D:\pics\a.png";
                dt.Rows[1]["FGoodsImg"] = @"E:\img\b.png";
                // Row 2 names a file that exists nowhere, and row 3 names no picture at all.
                dt.Rows[2]["FProImage"] = "missing.png";
                test(dt);
            }
            finally
            {
                Directory.Delete(goodsDir, true);
                Directory.Delete(localeDir, true);
            }
        }

        static string Pictures(int imgType, DataTable dt)
        {
            // Starts with no rows, then swaps in the prepared table before the tiles are built.
            ksPageGroup pg = Group(2, 0, new Size(320, 220), new Size(150, 80));
            pg.DataSource = dt;
            using (new ShopForm(pg))
            {
                pg.CreateGoodsItem(0, imgType);
                pg.BindItem(0, imgType);
                List<KsGoodsButton> tiles = Buttons(pg).OfType<KsGoodsButton>().OrderBy(b => b.lbName.Tag).ToList();
                // Each tile reads as "none" when its picture is hidden, "empty" when no image is
                // set yet, and otherwise as the colour name of the sampled pixel, for example
                // ffff0000 for red.
                Func<string> state = () => string.Join(",", tiles.Select(t => !t.picGoods.Visible ? "none"
                    : t.picGoods.BackgroundImage == null ? "empty" : Ui.PixelOf(t.picGoods.BackgroundImage).Name));
                // Waits up to five seconds until no tile reads "empty", so pictures that arrive
                // after BindItem returns are counted.
                Ui.Pump(() => !state().Contains("empty"));
                return state();
            }
        }

        [Fact]
        public void GoodsPicturesFallBackByImageType()
        {
            WithPictures(dt =>
            {
                string grey = GoodsImg.Name;
                // imgType 1 falls back to the grey for both the missing file and the row without a
                // name. imgType 2 hides those pictures instead, and imgType 0 hides every picture.
                Assert.Equal("ffff0000,ff00ff00," + grey + "," + grey, Pictures(1, dt));
                Assert.Equal("ffff0000,ff00ff00,none,none", Pictures(2, dt));
                Assert.Equal("none,none,none,none", Pictures(0, dt));
            });
            WithPictures(dt =>
            {
                Assert.StartsWith("ff0000ff,ff00ff00,", Pictures(1, dt));
            }, icons: true);
        }
    }
}
